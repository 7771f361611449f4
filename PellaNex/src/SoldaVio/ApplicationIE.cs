/*
 * Obtains the AutoCAD application through Services and the Civil 3D application object from it,
 * then uses them either to zoom to extents or to make AutoCAD visible with a drawing open.
 */
using System;
using Autodesk.AECC.Interop.Land;
using Autodesk.AECC.Interop.UiLand;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using WelneNix;

//***************************************************************************************
namespace SoldaVio
{
  public static class ApplicationIE
  {
    //----------------------------------------------------------------------
    public static void ZoomExtents()
    {
      AcadApplication applAcad = Services.GetOrCreateAcadInstance(true);
      
      // Unlike Initialize, this has no try block, so a failed lookup or cast throws to the caller.
      AeccApplication ap_aecc = (AeccApplication)applAcad.GetInterfaceObject(Services.GetAeccApplicationString());
      if (ap_aecc != null)
      {
        ap_aecc.ZoomExtents();
      }
    }
    //----------------------------------------------------------------------
    public static bool Initialize(Boolean bCreate)
    {
      try
      {
        AcadApplication applAcad = Services.GetOrCreateAcadInstance(bCreate);

        AeccApplication ap_aecc = (AeccApplication)applAcad.GetInterfaceObject(Services.GetAeccApplicationString());
        if (applAcad != null)
        {
          applAcad.Visible = true;

          // Opening a new drawing when none is open gives later calls a document to work in.
          if (applAcad.Documents.Count == 0)
          {
            applAcad.Documents.Add("");
          }

          return true;
        }
      }
      catch (Exception ex)
      {
        string message = "Initialize failed: " + ex.Message;
        System.Diagnostics.Trace.WriteLine(message);
      }

      // Reached after a caught exception or when no application was obtained.
      return false;
    }
  }
}
