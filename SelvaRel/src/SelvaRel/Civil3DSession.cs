/*
 * Keeps per-session Civil 3D state: the working database, its document, an optional document lock
 * and transaction, the COM application objects and a GlobalSettings instance. Civil3DSessions
 * stores these sessions in a static list and uses list indexes as the int handles given to COM
 * callers. A session is built and initialized by OpenSession. The lock and the transaction each
 * need a matching close call on the same handle.
 */
using System.Diagnostics;
using System.Collections.Generic;

// OTHER NAMESPACES
using nsACADDB = Autodesk.AutoCAD.DatabaseServices;
using nsACADAP = Autodesk.AutoCAD.ApplicationServices;
using nsACADINT = Autodesk.AutoCAD.Interop;
using nsTCU = WelneNix;

using nsAECCUILAND = Autodesk.AECC.Interop.UiLand;

using nsTCIP = AlnoTro;


namespace SelvaRel
{
  /// <summary>
  /// Holds the AutoCAD objects one handle works on; the lock and transaction fields stay null until
  /// their open methods run.
  /// </summary>
  public class Civil3DSession
  {
#region PRIVATE MEMBERS

    private nsACADDB.Database CurDatabase;
    private nsACADAP.Document CurDocument;
    private nsACADAP.DocumentLock CurDocumentLock;
    private nsACADDB.Transaction CurTransaction;

    private nsACADINT.AcadApplication CurApplication;
    private nsAECCUILAND.AeccApplication CurAeccApplication;

    private GlobalSettings CurGlobalSettings;

#endregion // PRIVATE MEMBERS

#region CONSTRUCTORS

    public Civil3DSession()
    {
      // Each session gets its own settings object, created before Initialize.
      CurGlobalSettings = new GlobalSettings();
    }

#endregion // CONSTRUCTORS

    /// <summary>
    /// Must run before any lock or transaction call, because those read CurrentDocument and
    /// CurrentDatabase.
    /// </summary>
    public void Initialize()
    {
      // get the current database, document and application
      if (nsACADAP.Application.DocumentManager.Count == 0)
      {
        // Opens a new document when none is open, so the working database and GetDocument below
        // have a document to resolve.
        nsACADAP.Application.DocumentManager.MdiActiveDocument = nsACADAP.Application.DocumentManager.Add("");
      }

      CurrentDatabase = nsACADDB.HostApplicationServices.WorkingDatabase;
      CurrentDocument = nsACADAP.Application.DocumentManager.GetDocument(CurrentDatabase);
      CurrentApplication = nsTCU.Services.GetOrCreateAcadInstance(true);
      CurrentAeccApplication = nsTCU.Services.GetAeccApplication(CurrentApplication);
    }

    /// <summary>
    /// Only clears the references set by Initialize; any open lock or transaction is left as it is.
    /// </summary>
    public void Uninitialize()
    {
      CurrentApplication = null;
      CurrentAeccApplication = null;
      CurrentDocument = null;
      CurrentDatabase = null;
    }

    public nsACADAP.DocumentLock OpenDocumentLock()
    {
      // ExclusiveWrite keeps other writers out of the document until CloseDocumentLock disposes
      // this lock.
      CurrentDocumentLock = CurrentDocument.LockDocument(nsACADAP.DocumentLockMode.ExclusiveWrite, "Selvatro_DirectExport", "DirectExport", true);
      return CurrentDocumentLock;
    }

    public bool CloseDocumentLock()
    {
      // Needs a prior OpenDocumentLock; with no lock stored this dereferences null.
      CurrentDocumentLock.Dispose();
      CurrentDocumentLock = null;
      return true;
    }

    public nsACADDB.Transaction OpenTransaction()
    {

      // The transaction belongs to this session's database and stays open until CloseTransaction.
      CurrentTransaction = CurrentDatabase.TransactionManager.StartTransaction();
      return CurrentTransaction;
    }

    public bool CloseTransaction()
    {
      // Always commits before disposing; there is no path here that aborts the transaction.
      CurrentTransaction.Commit();
      CurrentTransaction.Dispose();
      CurrentTransaction = null;
      return true;
    }

#region PUBLIC PROPERTIES

    public nsACADDB.Database CurrentDatabase
    {
      get { return CurDatabase; }
      private set { CurDatabase = value; }
    }

    public nsACADAP.Document CurrentDocument
    {
      get { return CurDocument; }
      private set { CurDocument = value; }
    }

    public nsACADAP.DocumentLock CurrentDocumentLock
    {
      get { return CurDocumentLock; }
      set { CurDocumentLock = value; }
    }

    public nsACADDB.Transaction CurrentTransaction
    {
      get { return CurTransaction; }
      set { CurTransaction = value; }
    }

    public nsACADINT.AcadApplication CurrentApplication
    {
      get { return CurApplication; }
      private set { CurApplication = value; }
    }

    public nsAECCUILAND.AeccApplication CurrentAeccApplication
    {
      get { return CurAeccApplication; }
      private set { CurAeccApplication = value; }
    }

    public GlobalSettings CurrentGlobalSettings
    {
      get { return CurGlobalSettings; }
      private set { CurGlobalSettings = value; }
    }

#endregion // PUBLIC PROPERTIES 


  }

  public class Civil3DSessions
  {

#region PRIVATE MEMBERS

    /// <summary>
    /// A handle is simply an index into this list.
    /// </summary>
    static List<Civil3DSession> Sessions = new List<Civil3DSession>();    

#endregion // PRIVATE MEMBERS

    public static Civil3DSession GetSession(int handle) 
    {
      // A handle outside the list range throws ArgumentOutOfRangeException, which the COM wrapper
      // traces.
      return Sessions[handle];
    }

    public static int OpenSession()
    {
      Civil3DSession session = new Civil3DSession();
      session.Initialize();
      Sessions.Add(session);
      // The new session is appended, so its handle is the last index: with two sessions open, the
      // third gets handle 2.
      return (Sessions.Count - 1);
    }

    public static void CloseSession(int handle) 
    {
      string s = "CloseSession: " + handle.ToString();
      Trace.WriteLine(s);

      Civil3DSession session = GetSession(handle);
      session.Uninitialize();

      // RemoveAt shifts later entries down: with handles 0, 1 and 2 open, closing 0 makes the
      // session that was 2 reachable only as 1.
      Sessions.RemoveAt(handle);
    }

    public static void OpenDocumentLock(int handle)
    {
      string s = "OpenDocumentLock: " + handle.ToString();
      Trace.WriteLine(s);

      Civil3DSession session = GetSession(handle);
      session.OpenDocumentLock();
    }

    public static void CloseDocumentLock(int handle)
    {
      string s = "CloseDocumentLock: " + handle.ToString();
      Trace.WriteLine(s);

      Civil3DSession session = GetSession(handle);
      session.CloseDocumentLock();
    }

    public static void OpenTransaction(int handle)
    {
      string s = "OpenTransaction: " + handle.ToString();
      Trace.WriteLine(s);

      Civil3DSession session = GetSession(handle);
      session.OpenTransaction();
    }
    
    public static void CloseTransaction(int handle)
    {
      string s = "CloseTransaction: " + handle.ToString();
      Trace.WriteLine(s);

      Civil3DSession session = GetSession(handle);
      session.CloseTransaction();
    }
  }
}
