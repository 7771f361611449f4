/*
 * Bridges callers to a session provider object that lives inside AutoCAD. Each method obtains the
 * AutoCAD application, asks it for the COM object registered under ProgID, casts that object to
 * SelvaRel.ISelvatroToCivil3DConnectSession and makes one call on it. No interface object is kept
 * between calls, so the only shared state is the integer session handle that Session_Open returns
 * and the other methods pass back. Every method catches all exceptions and writes them to Trace,
 * so failures never reach the caller.
 */
using System;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AECC.Interop.UiLand;
using WelneNix;

//***************************************************************************************
namespace PellaNex
{
  public static class CSelvatroCivil3DSessionWrapper
  {
    /// <summary>
    /// GetInterfaceObject resolves this ProgID; it must match the name the provider is registered
    /// under, or every method below fails and only writes a trace line.
    /// </summary>
    private const string ProgID = "SelvaRel.CSelvatroToCivil3dConnectSessionImpl";
    //----------------------------------------------------------------------
    public static int Session_Open()
    {
      // Int32.MinValue is the failure result: it is returned when no application is obtained, when
      // the interface object is null, or when any step throws.
      int nSession = Int32.MinValue;

      try
      {
        AcadApplication app = Services.GetOrCreateAcadInstance(true);

        if (app != null)
        {
          // A fresh object is fetched on each call rather than cached, so any session state must
          // be held by the provider, keyed by the handle.
          object val = app.GetInterfaceObject(ProgID);

          if (val != null)
          {
            // If the object does not implement the interface, the cast throws
            // InvalidCastException, and the catch below leaves the sentinel in place.
            SelvaRel.ISelvatroToCivil3DConnectSession ds = (SelvaRel.ISelvatroToCivil3DConnectSession)val;

            nSession = ds.OpenSession();
          }
        }
      }
      catch (Exception ex)
      {
        string message = "Session_Open failed: " + ex.Message;
        System.Diagnostics.Trace.WriteLine(message);
      }

      return nSession;
    }
    //----------------------------------------------------------------------
    public static void Session_Close(int hSession)
    {
      try
      {
        AcadApplication app = Services.GetOrCreateAcadInstance(true);

        if (app != null)
        {
          object val = app.GetInterfaceObject(ProgID);

          if (val != null)
          {
            SelvaRel.ISelvatroToCivil3DConnectSession ds = (SelvaRel.ISelvatroToCivil3DConnectSession)val;

            ds.CloseSession(hSession);
          }
        }
      }
      catch (Exception ex)
      {
        // In every void method here the trace line is the only sign of failure; the caller gets no
        // error and no status.
        string message = "Session_Close failed: " + ex.Message;
        System.Diagnostics.Trace.WriteLine(message);
      }
    }
    //----------------------------------------------------------------------
    public static void Session_OpenDocumentLock(int hSession)
    {
      try
      {
        AcadApplication app = Services.GetOrCreateAcadInstance(true);

        if (app != null)
        {
          object val = app.GetInterfaceObject(ProgID);

          if (val != null)
          {
            SelvaRel.ISelvatroToCivil3DConnectSession ds = (SelvaRel.ISelvatroToCivil3DConnectSession)val;

            // The wrapper checks no order between the session, lock and transaction calls; the
            // handle is forwarded exactly as given.
            ds.OpenDocumentLock(hSession);
          }
        }
      }
      catch (Exception ex)
      {
        string message = "Session_OpenDocumentLock failed: " + ex.Message;
        System.Diagnostics.Trace.WriteLine(message);
      }
    }
    //----------------------------------------------------------------------
    public static void Session_CloseDocumentLock(int hSession)
    {
      try
      {
        AcadApplication app = Services.GetOrCreateAcadInstance(true);

        if (app != null)
        {
          object val = app.GetInterfaceObject(ProgID);

          if (val != null)
          {
            SelvaRel.ISelvatroToCivil3DConnectSession ds = (SelvaRel.ISelvatroToCivil3DConnectSession)val;

            ds.CloseDocumentLock(hSession);
          }
        }
      }
      catch (Exception ex)
      {
        string message = "Session_CloseDocumentLock failed: " + ex.Message;
        System.Diagnostics.Trace.WriteLine(message);
      }
    }
    //----------------------------------------------------------------------
    public static void Session_OpenTransaction(int hSession)
    {
      try
      {
        AcadApplication app = Services.GetOrCreateAcadInstance(true);

        if (app != null)
        {
          object val = app.GetInterfaceObject(ProgID);

          if (val != null)
          {
            SelvaRel.ISelvatroToCivil3DConnectSession ds = (SelvaRel.ISelvatroToCivil3DConnectSession)val;

            ds.OpenTransaction(hSession);
          }
        }
      }
      catch (Exception ex)
      {
        string message = "Session_OpenTransaction failed: " + ex.Message;
        System.Diagnostics.Trace.WriteLine(message);
      }
    }
    //----------------------------------------------------------------------
    public static void Session_CloseTransaction(int hSession)
    {
      try
      {
        AcadApplication app = Services.GetOrCreateAcadInstance(true);

        if (app != null)
        {
          object val = app.GetInterfaceObject(ProgID);

          if (val != null)
          {
            SelvaRel.ISelvatroToCivil3DConnectSession ds = (SelvaRel.ISelvatroToCivil3DConnectSession)val;

            ds.CloseTransaction(hSession);
          }
        }
      }
      catch (Exception ex)
      {
        string message = "Session_CloseTransaction failed: " + ex.Message;
        System.Diagnostics.Trace.WriteLine(message);
      }
    }
  }
}
