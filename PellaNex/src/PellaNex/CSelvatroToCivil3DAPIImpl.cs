/*
 * Exposes the SelvaRel ISelvatroToCivil3DAPI interface as a COM class, so outside callers can
 * drive Civil 3D through one object. Every method is a one-line forwarder. Application calls go to
 * SoldaVio.ApplicationIE, session calls to CSelvatroCivil3DSessionWrapper, settings calls to
 * CSelvatroCivil3DSettingsWrapper and drawing calls to CSelvatroCivil3DExportWrapper. The class
 * holds no fields, so all state travels in the session handle and in the strings that methods
 * return and take back. Error handling is whatever the target method does; nothing is added here.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using SelvaRel;

//***************************************************************************************
namespace PellaNex
{
  /// <summary>
  /// The Guid and ProgId are the identity COM clients bind to; changing either breaks clients that
  /// create this class by that name or class id.
  /// </summary>
  [Guid("F77D0FB0-AA60-4e98-A89C-2BC44E73B84B")]
  [ProgId("PellaNex.CSelvatroToCivil3DAPIImpl")]
  public class CSelvatroToCivil3DAPIImpl : ISelvatroToCivil3DAPI
  {
    //----------------------------------------------------------------------
    public bool Application_Initialize(bool bCreate)
    {
      // This calls ApplicationIE directly, not through CSoldaVioWrapper; bCreate is passed on
      // unchanged, and false comes back when initialization throws.
      return SoldaVio.ApplicationIE.Initialize(bCreate);
    }
    //----------------------------------------------------------------------
    public void Application_ZoomExtents()
    {
      // ApplicationIE.ZoomExtents has no catch, so any COM failure propagates to the COM caller of
      // this method.
      SoldaVio.ApplicationIE.ZoomExtents();
    }
    //----------------------------------------------------------------------

    #region ISelvatroToCivil3DConnectSession メンバ

    public int Session_Open()
    {
      // Returns Int32.MinValue when the session could not be opened, because the session wrapper
      // swallows exceptions and keeps that sentinel.
      return CSelvatroCivil3DSessionWrapper.Session_Open();
    }

    public void Session_Close(int hSession)
    {
      // Like the other session methods below, this never throws to the caller; failures only go to
      // Trace.
      CSelvatroCivil3DSessionWrapper.Session_Close(hSession);
    }

    public void Session_OpenDocumentLock(int hSession)
    {
      CSelvatroCivil3DSessionWrapper.Session_OpenDocumentLock(hSession);
    }

    public void Session_CloseDocumentLock(int hSession)
    {
      CSelvatroCivil3DSessionWrapper.Session_CloseDocumentLock(hSession);
    }

    public void Session_OpenTransaction(int hSession)
    {
      CSelvatroCivil3DSessionWrapper.Session_OpenTransaction(hSession);
    }

    public void Session_CloseTransaction(int hSession)
    {
      CSelvatroCivil3DSessionWrapper.Session_CloseTransaction(hSession);
    }

    public void Settings_SetDistanceUnits(int hSession, int units)
    {
      // The units value is passed on as a raw integer; its meaning is defined by the settings
      // wrapper.
      CSelvatroCivil3DSettingsWrapper.Settings_SetDistanceUnits(hSession, units);
    }

    public void Settings_SetAngleUnits(int hSession, int units)
    {
      CSelvatroCivil3DSettingsWrapper.Settings_SetAngleUnits(hSession, units);
    }

    public void GlobalSettings_SetTextSize(int hSession, double text_size)
    {
      // text_size is forwarded as a double with no range check here.
      CSelvatroCivil3DSettingsWrapper.GlobalSettings_SetTextSize(hSession, text_size);
    }

    #endregion

    #region ISelvatroToCivil3DExport メンバ

    public string AeccPoint_Create(int hSession, string point_name, string layer_name, double n, double e, double h)
    {
      // The returned string is passed back unchanged from the export wrapper.
      return CSelvatroCivil3DExportWrapper.AeccPoint_Create(hSession, point_name, layer_name, n, e, h);
    }

    public string AeccPoint_Create_2(int hSession, string point_name, string layer_name, double n, double e, double h, int color, int style)
    {
      // Interface methods with a _2 suffix map onto an overload of the same wrapper method that
      // also takes color and style values.
      return CSelvatroCivil3DExportWrapper.AeccPoint_Create(hSession, point_name, layer_name, n, e, h, color, style);
    }

    public void AeccPoint_SetColor(int hSession, string id, int color)
    {
      CSelvatroCivil3DExportWrapper.AeccPoint_SetColor(hSession, id, color);
    }

    public void AeccPoint_SetStyle(int hSession, string id, int style)
    {
      CSelvatroCivil3DExportWrapper.AeccPoint_SetStyle(hSession, id, style);
    }

    public string AeccPoint_GetPointNumberAsString(int hSession, string id)
    {
      return CSelvatroCivil3DExportWrapper.AeccPoint_GetPointNumberAsString(hSession, id);
    }

    /// <summary>
    /// Point_Create takes no point name, unlike AeccPoint_Create; both forward to the export
    /// wrapper.
    /// </summary>
    public string Point_Create(int hSession, string layer_name, double n, double e, double h)
    {
      return CSelvatroCivil3DExportWrapper.Point_Create(hSession, layer_name, n, e, h);
    }

    public string CarlsonPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, string elevation, string code_record)
    {
      return CSelvatroCivil3DExportWrapper.CarlsonPointBlock_Create(hSession, name, layer_name, n, e, h, elevation, code_record);
    }

    public void CarlsonPointBlock_CreateDefinitions(int hSession)
    {
      CSelvatroCivil3DExportWrapper.CarlsonPointBlock_CreateDefinitions(hSession);
    }

    public string TopsurvPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h)
    {
      return CSelvatroCivil3DExportWrapper.TopsurvPointBlock_Create(hSession, name, layer_name, n, e, h);
    }

    public string Polyline_Create(int hSession, string name, string layer_name, bool use3d)
    {
      return CSelvatroCivil3DExportWrapper.Polyline_Create(hSession, name, layer_name, use3d);
    }

    public string Polyline_Create_2(int hSession, string name, string layer_name, int color, int style, int width, bool use3d)
    {
      // use3d is forwarded as given to both Polyline_Create overloads.
      return CSelvatroCivil3DExportWrapper.Polyline_Create(hSession, name, layer_name, color, style, width, use3d);
    }

    public string Polyline_AddPoint(int hSession, string id, double n, double e, double h, double bulge)
    {
      // The bulge value and the n, e, h values reach the wrapper in the same order they arrive.
      return CSelvatroCivil3DExportWrapper.Polyline_AddPoint(hSession, id, n, e, h, bulge);
    }

    public void Polyline_SetColor(int hSession, string id, int color)
    {
      CSelvatroCivil3DExportWrapper.Polyline_SetColor(hSession, id, color);
    }

    public void Polyline_SetStyle(int hSession, string id, int style)
    {
      CSelvatroCivil3DExportWrapper.Polyline_SetStyle(hSession, id, style);
    }

    public void Polyline_SetWidth(int hSession, string id, int width)
    {
      CSelvatroCivil3DExportWrapper.Polyline_SetWidth(hSession, id, width);
    }

    public string Arc_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle)
    {
      return CSelvatroCivil3DExportWrapper.Arc_Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle);
    }

    /// <summary>
    /// This class overloads Arc_Create itself rather than using a _2 suffix; the longer form adds
    /// color, style and width.
    /// </summary>
    public string Arc_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width)
    {
      return CSelvatroCivil3DExportWrapper.Arc_Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle, color, style, width);
    }

    public string TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, int color, int style, int width, bool use3d, out string hLine)
    {
      // hLine is an out parameter filled by the export wrapper and handed straight back to the COM
      // caller, alongside the string result.
      return CSelvatroCivil3DExportWrapper.TopsurvPolylineBlock_Create(hSession, name, layer_name, n, e, h, color, style, width, use3d, out hLine);
    }

    public string TopsurvArcBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width, out string hLine)
    {
      return CSelvatroCivil3DExportWrapper.TopsurvArcBlock_Create(hSession, name, layer_name, n, e, h, radius, startAngle, 
        endAngle, color, style, width, out hLine);
    }

    public string Layer_Create(int hSession, string name)
    {
      return CSelvatroCivil3DExportWrapper.Layer_Create(hSession, name);
    }

    public string Layer_Create_2(int hSession, string name, int color, int line_style, int line_width, int point_symbol, int area_fill_style, int area_transparency)
    {
      // All six layer property integers are forwarded in declaration order, so reordering
      // parameters here would silently swap properties.
      return CSelvatroCivil3DExportWrapper.Layer_Create(hSession, name, color, line_style, line_width, point_symbol, area_fill_style, area_transparency);
    }

    public void InfoLayers_Create(int hSession)
    {
      CSelvatroCivil3DExportWrapper.InfoLayers_Create(hSession);
    }

    public string Surface_Create(int hSession, string name, string layer_name)
    {
      return CSelvatroCivil3DExportWrapper.Surface_Create(hSession, name, layer_name);
    }

    /// <summary>
    /// pt_first and pt_last are strings passed through as given; no range check happens at this
    /// layer.
    /// </summary>
    public void Surface_AddPoints(int hSession, string id, string pt_first, string pt_last)
    {
      CSelvatroCivil3DExportWrapper.Surface_AddPoints(hSession, id, pt_first, pt_last);
    }

    public string PolyFaceMesh_Create(int hSession, string layer_name)
    {
      return CSelvatroCivil3DExportWrapper.PolyFaceMesh_Create(hSession, layer_name);
    }

    public string PolyFaceMesh_AddVertex(int hSession, string mesh_id, double n, double e, double h)
    {
      return CSelvatroCivil3DExportWrapper.PolyFaceMesh_AddVertex(hSession, mesh_id, n, e, h);
    }

    public string PolyFaceMesh_AddTriangle(int hSession, string mesh_id, short v0, short v1, short v2, short v3)
    {
      // All four short values v0 to v3 are forwarded unchanged.
      return CSelvatroCivil3DExportWrapper.PolyFaceMesh_AddTriangle(hSession, mesh_id, v0, v1, v2, v3);
    }

    public string Alignment_Create(int hSession, string name, string layer_name)
    {
      return CSelvatroCivil3DExportWrapper.Alignment_Create(hSession, name, layer_name);
    }

    public string Corridor_Create(int hSession, string name, string layer_name)
    {
      return CSelvatroCivil3DExportWrapper.Corridor_Create(hSession, name, layer_name);
    }

    public string Attributes_CreateAttributeDefinition(int hSession, string hBlock, string attr_name, string tag_name,
                                                       string attr_value, double n, double e, double h, string layer_name,
                                                       int nAttr, bool bVisible)
    {
      // Arguments are passed again in the same order; adjacent parameters share types (strings,
      // then the n, e, h doubles), so a misordered edit here would still compile.
      return CSelvatroCivil3DExportWrapper.Attributes_CreateAttributeDefinition(hSession, hBlock, attr_name, tag_name, attr_value,
                                                                              n, e, h, layer_name, nAttr, bVisible);
    }

    public string Attributes_CreateAttribute(int hSession, string hBlockReference, string hAttributeDefinition,
                                             string attr_tag, string attr_value, double n, double e, double h)
    {
      // Forwards the block reference and attribute definition strings given by the caller,
      // together with the tag, the value and the n, e, h values.
      return CSelvatroCivil3DExportWrapper.Attributes_CreateAttribute(hSession, hBlockReference, hAttributeDefinition, attr_tag,
                                                                    attr_value, n, e, h);
    }

    public string Text_Write(int hSession, string layer_name, string text, double n, double e, double h, int nPos)
    {
      return CSelvatroCivil3DExportWrapper.Text_Write(hSession, layer_name, text, n, e, h, nPos);
    }

    public void Text_WriteInfoText(int hSession, string name, string elevation, string codestyle, string attributes,
                                   double n, double e, double h)
    {
      // Unlike Text_Write, this returns no value to the caller.
      CSelvatroCivil3DExportWrapper.Text_WriteInfoText(hSession, name, elevation, codestyle, attributes, n, e, h);
    }

    public string Utility_GetBlockIdFromBlockReference(int hSession, string hBlockReference)
    {
      // The block reference string is resolved by the export wrapper; this method only forwards it
      // and its result.
      return CSelvatroCivil3DExportWrapper.Utility_GetBlockIdFromBlockReference(hSession, hBlockReference);
    }

    public void Utility_Regen(int hSession)
    {
      // Forwards the regen request for the session and returns no value.
      CSelvatroCivil3DExportWrapper.Utility_Regen(hSession);
    }
    #endregion
  }
}
