/*
 * COM-visible serviced component that lets an external caller drive Civil 3D sessions through int
 * handles. Each method forwards to the static Civil3DSessions registry and catches every
 * exception, tracing it instead of letting it cross the COM boundary. Callers must call
 * OpenSession first and pass its handle to the lock, transaction and close calls.
 */
using System;
using System.EnterpriseServices;
using System.Runtime.InteropServices;

// OTHER NAMESPACES
using nsTCIE = AlnoTro;
using nsTCU = WelneNix;


namespace SelvaRel
{
  [GuidAttribute("2AEEBB7E-0B12-4e60-9FA7-5951A80701EB"),
  ProgId("SelvaRel.CSelvatroToCivil3DConnectSessionImpl")]
  public class CSelvatroToCivil3DConnectSessionImpl :
  System.EnterpriseServices.ServicedComponent,
  ISelvatroToCivil3DConnectSession
  {
    public int OpenSession()
    {
      // Stays int.MinValue when opening throws, so a caller can tell a failed open from a real
      // handle, which starts at 0.
      int ret = int.MinValue;

      try
      {
        ret = Civil3DSessions.OpenSession();
      }
      catch (Exception ex)
      {
        nsTCIE.Utility.TraceExceptionMessage(ex);
      }
      return ret;
    }

    public void CloseSession(int hSession)
    {
      try
      {
        Civil3DSessions.CloseSession(hSession);
      }
      catch (Exception ex)
      {
        // As in each void method here, a failure is only traced, so the caller gets no sign that
        // the call did nothing.
        nsTCIE.Utility.TraceExceptionMessage(ex);
      }
    }

    public void OpenDocumentLock(int hSession)
    {
      try
      {
        Civil3DSessions.OpenDocumentLock(hSession);
      }
      catch (Exception ex)
      {
        nsTCIE.Utility.TraceExceptionMessage(ex);
      }
    }

    public void CloseDocumentLock(int hSession)
    {
      try 
      {
        Civil3DSessions.CloseDocumentLock(hSession);
      }
      catch (Exception ex)
      {
        nsTCIE.Utility.TraceExceptionMessage(ex);
      }
    }

    public void OpenTransaction(int hSession)
    {
      try
      {
        Civil3DSessions.OpenTransaction(hSession);
      }
      catch (Exception ex)
      {
        nsTCIE.Utility.TraceExceptionMessage(ex);
      }
    }

    public void CloseTransaction(int hSession)
    {
      try
      {
        Civil3DSessions.CloseTransaction(hSession);
      }
      catch (Exception ex)
      {
        nsTCIE.Utility.TraceExceptionMessage(ex);
      }
    }

  }
}
