using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AECC.Interop.UiLand;
using WelneNix;

//***************************************************************************************
namespace PellaNex
{
  /// <summary>
  /// Static forwarders to SoldaVio.ApplicationIE. They add no handling, so results and exceptions
  /// pass through unchanged.
  /// </summary>
  public static class CSoldaVioWrapper
  {
    //----------------------------------------------------------------------
    public static void Application_ZoomExtents()
    {
      SoldaVio.ApplicationIE.ZoomExtents();
    }
    //----------------------------------------------------------------------
    public static bool Application_Initialize(bool bCreate)
    {
      return SoldaVio.ApplicationIE.Initialize(bCreate);
    }
  }
}
