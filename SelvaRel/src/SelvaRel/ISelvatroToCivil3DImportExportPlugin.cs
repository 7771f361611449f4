/*
 * COM interface for creating drawing objects in a session given by hSession. Points and vertices
 * are passed as n, e, h coordinates. Create methods return strings, and later calls such as
 * Polyline_AddPoint, Surface_AddPoints or PolyFaceMesh_AddTriangle take string ids as parameters.
 * Several members come in two overloads, one of which also takes color, style and width.
 */
using System.Runtime.InteropServices;

namespace SelvaRel
{
  [GuidAttribute("ADB8F735-EDC3-4305-98A8-FB73D363DA87")]
  public interface ISelvatroToCivil3DImportExportPlugin
  {
    string Point_Create(int hSession, string layer_name, double n, double e, double h);

    /// <summary>
    /// The use3d flag selects between two kinds of polyline; the overload below also fixes color,
    /// style and width up front.
    /// </summary>
    string Polyline_Create(int hSession, string name, string layer_name, bool use3d);

    string Polyline_Create(int hSession, string name, string layer_name, int color, int style, int width, bool use3d);

    /// <summary>
    /// Each point carries its own bulge value along with its n, e, h coordinates.
    /// </summary>
    string Polyline_AddPoint(int hSession, string id, double n, double e, double h, double bulge);

    void Polyline_SetColor(int hSession, string id, int color);

    void Polyline_SetStyle(int hSession, string id, int style);

    void Polyline_SetWidth(int hSession, string id, int width);

    string Arc_Create(int hSession, string name, string layer_name, double n, 
      double e, double h, double radius, double startAngle, double endAngle);

    string Arc_Create(int hSession, string name, string layer_name, double n,
      double e, double h, double radius, double startAngle, double endAngle,
      int color, int style, int width);

    string Layer_Create(int hSession, string name);

    string Layer_Create(int hSession, string name, int color, int line_style, int line_width,
      int point_symbol, int area_fill_style, int area_transparency);

    void InfoLayers_Create(int hSession);

    string Surface_Create(int hSession, string name, string layer_name);

    /// <summary>
    /// The point range is given by first and last point numbers passed as strings, not as ids.
    /// </summary>
    void Surface_AddPoints(int hSession, string surface_id, string pt_number_first, string pt_number_last);

    string PolyFaceMesh_Create(int hSession, string layer_name);

    string PolyFaceMesh_AddVertex(int hSession, string mesh_id, double n, double e, double h);

    /// <summary>
    /// Takes four vertex indices as short, although the name speaks of a triangle.
    /// </summary>
    string PolyFaceMesh_AddTriangle(int hSession, string mesh_id, short v0, short v1, short v2, short v3);

    string Alignment_Create(int hSession, string name, string layer_name);

    string Corridor_Create(int hSession, string name, string layer_name);

    string TopsurvPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h);

    string CarlsonPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h,
      string elevation_string, string code_record);

    void CarlsonPointBlock_CreateDefinitions(int hSession);

    string AeccPoint_Create(int hSession, string name, string layer_name, double n, double e, double h);

    string AeccPoint_Create(int hSession, string name, string layer_name, double n, double e, double h, int color, int style);

    void AeccPoint_SetColor(int hSession, string id, int color);

    void AeccPoint_SetStyle(int hSession, string id, int style);

    string AeccPoint_GetPointNumberAsString(int hSession, string point_id);

    /// <summary>
    /// Ties an attribute definition to a block given by its string id; nAttr and bVisible are
    /// passed with its text and position.
    /// </summary>
    string Attributes_CreateAttributeDefinition(int hSession, string hBlock, string attr_name, string tag_name,
      string attr_value, double n, double e, double h, string layer_name, int nAttr, bool bVisible);

    string Attributes_CreateAttribute(int hSession, string hBlockReference, string hAttributeDefinition,
      string attr_tag, string attr_value, double n, double e, double h);

    /// <summary>
    /// Returns one id and hands a second one back through the out parameter hLine.
    /// </summary>
    string TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h,
      bool use3d, out string hLine);

   string TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h,
      int color, int style, int width, bool use3d, out string hLine);

   string TopsurvArcBlock_Create(int hSession, string name, string layer_name, double n, double e, double h,
      double radius, double startAngle, double endAngle, int color, int style, int width, out string hLine);

    string Text_Write(int hSession, string layer_name, string text, double n, double e, double h, int nPos);

    void Text_WriteInfoText(int hSession, string name, string elevation, string codestyle, string attributes,
      double n, double e, double h);

    string Utility_GetBlockIdFromBlockReference(int hSession, string hBlockReference);

    void Utility_Regen(int hSession);
  }
}
