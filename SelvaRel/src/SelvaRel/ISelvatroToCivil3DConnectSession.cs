/*
 * COM interface with a fixed GUID: OpenSession returns the int handle that every other method
 * takes.
 */
using System.Runtime.InteropServices;

namespace SelvaRel
{
  [GuidAttribute("F0195752-DA87-4989-8325-BD66736C1678")]
  public interface ISelvatroToCivil3DConnectSession
  {
    int OpenSession();

    void CloseSession(int hSession);

    void OpenDocumentLock(int hSession);

    void CloseDocumentLock(int hSession);

    void OpenTransaction(int hSession);

    void CloseTransaction(int hSession);

  }
  
}
