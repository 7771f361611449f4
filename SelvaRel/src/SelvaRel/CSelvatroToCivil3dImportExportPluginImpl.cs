/*
 * Exposes the AlnoTro drawing operations to a COM client as one serviced component, handing each
 * call's arguments to one AlnoTro static method and passing back its result. Creation methods
 * return the handle or id string that AlnoTro produces. The client passes that string back to
 * later calls on the same hSession, such as Polyline_AddPoint, PolyFaceMesh_AddVertex or
 * AeccPoint_SetColor, so calls on an object must come after its creation. Void methods report
 * nothing to the caller.
 */
using System;
using System.EnterpriseServices;
using System.Runtime.InteropServices;

namespace SelvaRel
{
    /// <summary>
    /// COM-visible entry point for the surveying software. Every method forwards to one AlnoTro
    /// call, catches every exception, logs it through TraceExceptionMessage and returns normally. A
    /// COM caller therefore never receives a failure HRESULT, and a string.Empty result is the only
    /// sign that a call failed.
    /// </summary>
    [Guid("4CA3DA4A-0A70-4550-BF74-751B95880607")]
    [ProgId("SelvaRel.CSelvatroToCivil3DImportExportPluginImpl")]
    public class CSelvatroToCivil3dImportExportPluginImpl : ServicedComponent, ISelvatroToCivil3DImportExportPlugin
    {
        #region Interface implementation

        /// <summary>
        /// hSession is passed to the AlnoTro call unchanged. In the AlnoTro classes shown here, it
        /// selects the session through Civil3DSessions.GetSession.
        /// </summary>
        public string Point_Create(int hSession, string layer_name, double n, double e, double h)
        {
            // handle starts as string.Empty and stays so whenever Point.Create throws, because the
            // assignment never completes.
            string handle = string.Empty;

            try
            {
                // Unlike AeccPoint_Create, this takes no name; the three coordinates reach
                // Point.Create in the order n, e, h.
                handle = AlnoTro.Point.Create(hSession, layer_name, n, e, h);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// use3d is not read here; it reaches Polyline.Create unchanged.
        /// </summary>
        public string Polyline_Create(int hSession, string name, string layer_name, bool use3d)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Polyline.Create(hSession, name, layer_name, use3d);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// Whatever step inside Polyline.Create throws, the caller gets only string.Empty, with no
        /// handle for anything made before that step.
        /// </summary>
        public string Polyline_Create(int hSession, string name, string layer_name, int color, int style, int width, bool use3d)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Polyline.Create(hSession, name, layer_name, color, style, width, use3d);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// bulge reaches Polyline.AddPoint beside the coordinates; nothing is validated here.
        /// </summary>
        public string Polyline_AddPoint(int hSession, string id, double n, double e, double h, double bulge)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Polyline.AddPoint(hSession, id, n, e, h, bulge);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// Being void, this method gives the caller no sign of failure; only the trace shows
        /// whether the colour was set.
        /// </summary>
        public void Polyline_SetColor(int hSession, string id, int color)
        {
            try
            {
                AlnoTro.Polyline.SetColor(hSession, id, color);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }

        /// <summary>
        /// As with the other void wrappers, a style code that cannot be applied is reported only
        /// through the trace.
        /// </summary>
        public void Polyline_SetStyle(int hSession, string id, int style)
        {
            try
            {
                AlnoTro.Polyline.SetStyle(hSession, id, style);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }

        /// <summary>
        /// width travels as an int and is not range-checked in this method.
        /// </summary>
        public void Polyline_SetWidth(int hSession, string id, int width)
        {
            try
            {
                AlnoTro.Polyline.SetWidth(hSession, id, width);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }

        /// <summary>
        /// radius and both angles reach Arc.Create exactly as given; no unit conversion or range
        /// check occurs here.
        /// </summary>
        public string Arc_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Arc.Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// Same as the shorter overload, plus color, style and width passed after the angles.
        /// </summary>
        public string Arc_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Arc.Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle, color, style, width);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// The returned string is whatever Layer.Create yields, or string.Empty after an exception.
        /// </summary>
        public string Layer_Create(int hSession, string name)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Layer.Create(hSession, name);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// All six appearance arguments follow name in the order the interface lists them, with no
        /// checks here.
        /// </summary>
        public string Layer_Create(int hSession, string name, int color, int line_style, int line_width, int point_symbol, int area_fill_style, int area_transparency)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Layer.Create(hSession, name, color, line_style, line_width, point_symbol, area_fill_style, area_transparency);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// Takes only the session; nothing is returned, so a failed CreateInfoLayers call shows up
        /// only in the trace.
        /// </summary>
        public void InfoLayers_Create(int hSession)
        {
            try
            {
                AlnoTro.InfoLayers.CreateInfoLayers(hSession);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }

        public string Surface_Create(int hSession, string name, string layer_name)
        {
            string handle = string.Empty;

            try
            {
                // The two trailing arguments are always String.Empty, so a COM client cannot set
                // them through this method.
                handle = AlnoTro.TinSurface.Create(hSession, name, layer_name, String.Empty, String.Empty);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// pt_number_first and pt_number_last travel as text; this wrapper neither parses them nor
        /// checks their order.
        /// </summary>
        public void Surface_AddPoints(int hSession, string surface_id, string pt_number_first, string pt_number_last)
        {
            try
            {
                AlnoTro.TinSurface.AddPoints(hSession, surface_id, pt_number_first, pt_number_last);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }

        /// <summary>
        /// The result is a hexadecimal AutoCAD handle, the form PolyFaceMesh_AddVertex and
        /// PolyFaceMesh_AddTriangle take as mesh_id.
        /// </summary>
        public string PolyFaceMesh_Create(int hSession, string layer_name)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.PolyFaceMesh.Create(hSession, layer_name);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// Returns the new vertex's handle; a mesh_id that resolves to no mesh makes the inner
        /// lookup throw, so the result is string.Empty.
        /// </summary>
        public string PolyFaceMesh_AddVertex(int hSession, string mesh_id, double n, double e, double h)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.PolyFaceMesh.AddVertex(hSession, mesh_id, n, e, h);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// The four short indices reach FaceRecord untouched; an exception raised over them comes
        /// back only as string.Empty plus a trace entry.
        /// </summary>
        public string PolyFaceMesh_AddTriangle(int hSession, string mesh_id, short v0, short v1, short v2, short v3)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.PolyFaceMesh.AddTriangle(hSession, mesh_id, v0, v1, v2, v3);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// name and layer_name are forwarded as they are to Alignment.Create.
        /// </summary>
        public string Alignment_Create(int hSession, string name, string layer_name)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Alignment.Create(hSession, name, layer_name);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// Corridor.Create receives the same name and layer_name pair as Alignment.Create above.
        /// </summary>
        public string Corridor_Create(int hSession, string name, string layer_name)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Corridor.Create(hSession, name, layer_name);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// Coordinates are forwarded in the same n, e, h order used by the point wrappers.
        /// </summary>
        public string TopsurvPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.TopsurvPointBlock.Create(hSession, name, layer_name, n, e, h);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// elevation_string and code_record are strings passed after the coordinates; they are not
        /// parsed here.
        /// </summary>
        public string CarlsonPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, string elevation_string, string code_record)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.CarlsonPointBlock.Create(hSession, name, layer_name, n, e, h, elevation_string, code_record);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// Only the session is needed; as a void method, its outcome is visible only in the trace.
        /// </summary>
        public void CarlsonPointBlock_CreateDefinitions(int hSession)
        {
            try
            {
                AlnoTro.CarlsonPointBlock.CreateDefinitions(hSession);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }

        /// <summary>
        /// The returned id is the COGO point's ObjectID in decimal, not a hexadecimal handle, so it
        /// fits the AeccPoint_ methods and not mesh_id parameters.
        /// </summary>
        public string AeccPoint_Create(int hSession, string name, string layer_name, double n, double e, double h)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.AeccPoint.Create(hSession, name, layer_name, n, e, h);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// AeccPoint.Create adds the point before setting colour and style, so if either setting
        /// throws, the point remains in the drawing while the caller receives string.Empty.
        /// </summary>
        public string AeccPoint_Create(int hSession, string name, string layer_name, double n, double e, double h, int color, int style)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.AeccPoint.Create(hSession, name, layer_name, n, e, h, color, style);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// id is the decimal ObjectID from AeccPoint_Create; text that is not a base-10 number
        /// resolves to ObjectID 0.
        /// </summary>
        public void AeccPoint_SetColor(int hSession, string id, int color)
        {
            try
            {
                AlnoTro.AeccPoint.SetColor(hSession, id, color);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }

        /// <summary>
        /// style selects a linetype through Polyline.LineTypeToString, and the method returns
        /// nothing either way.
        /// </summary>
        public void AeccPoint_SetStyle(int hSession, string id, int style)
        {
            try
            {
                AlnoTro.AeccPoint.SetStyle(hSession, id, style);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }

        public string AeccPoint_GetPointNumberAsString(int hSession, string point_id)
        {
            // If no COGO point matches point_id, GetPoint's ArgumentException is caught, so the
            // caller gets an empty string instead of a number.
            string pointnumber = string.Empty;

            try
            {
                pointnumber = AlnoTro.AeccPoint.GetPointNumberAsString(hSession, point_id);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return pointnumber;
        }

        /// <summary>
        /// Eleven arguments pass through in order; nAttr and bVisible are not interpreted by this
        /// wrapper.
        /// </summary>
        public string Attributes_CreateAttributeDefinition(int hSession, string hBlock, string attr_name, string tag_name, string attr_value, double n, double e, double h, string layer_name, int nAttr, bool bVisible)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Attributes.CreateAttributeDefinition(hSession, hBlock, attr_name, tag_name, attr_value, n, e, h, layer_name, nAttr, bVisible);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// hBlockReference and hAttributeDefinition arrive as handle strings and are forwarded
        /// without conversion.
        /// </summary>
        public string Attributes_CreateAttribute(int hSession, string hBlockReference, string hAttributeDefinition, string attr_tag, string attr_value, double n, double e, double h)
        {
            string handle = string.Empty;

            try
            {
                handle = AlnoTro.Attributes.CreateAttribute(hSession, hBlockReference, hAttributeDefinition, attr_tag, attr_value, n, e, h);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        public string TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, bool use3d, out string hLine)
        {
            string handle = string.Empty;
            // hLineTmp exists because an out parameter must be assigned on every path, including
            // after an exception; it starts as string.Empty.
            string hLineTmp = string.Empty;

            try
            {
                // out passes hLineTmp by reference, so a value the callee assigned before throwing
                // still reaches hLine while handle stays empty.
                handle = AlnoTro.TopsurvPolylineBlock.Create(hSession, name, layer_name, n, e, h, use3d, out hLineTmp);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            hLine = hLineTmp;

            return handle;
        }

        public string TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, int color, int style, int width, bool use3d, out string hLine)
        {
            string handle = string.Empty;
            string hLineTmp = string.Empty;

            try
            {
                // The same out handling as the shorter overload applies, with color, style and
                // width added before use3d.
                handle = AlnoTro.TopsurvPolylineBlock.Create(hSession, name, layer_name, n, e, h, color, style, width, use3d, out hLineTmp);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            hLine = hLineTmp;

            return handle;
        }

        public string TopsurvArcBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width, out string hLine)
        {
            string handle = string.Empty;
            string hLineTmp = string.Empty;

            try
            {
                // hLine follows the same rule: it holds whatever TopsurvArcBlock.Create wrote into
                // hLineTmp, even if that call later threw.
                handle = AlnoTro.TopsurvArcBlock.Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle, color, style, width, out hLineTmp);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            hLine = hLineTmp;

            return handle;
        }

        public string Text_Write(int hSession, string layer_name, string text, double n, double e, double h, int nPos)
        {
            string handle = string.Empty;

            try
            {
                // nPos is an int handed to Text.Write unchanged; this wrapper attaches no meaning
                // to it.
                handle = AlnoTro.Text.Write(hSession, layer_name, text, n, e, h, nPos);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        /// <summary>
        /// All four text values and the coordinates reach WriteInfoText as given; failures are
        /// invisible to the caller.
        /// </summary>
        public void Text_WriteInfoText(int hSession, string name, string elevation, string codestyle, string attributes, double n, double e, double h)
        {
            try
            {
                AlnoTro.Text.WriteInfoText(hSession, name, elevation, codestyle, attributes, n, e, h);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }

        public string Utility_GetBlockIdFromBlockReference(int hSession, string hBlockReference)
        {
            string handle = string.Empty;

            try
            {
                // The result is whatever GetBlockIdFromBlockReference returns, or string.Empty if
                // it throws.
                handle = AlnoTro.Utility.GetBlockIdFromBlockReference(hSession, hBlockReference);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }

            return handle;
        }

        public void Utility_Regen(int hSession)
        {
            try
            {
                // Even a failed Regen leaves the caller uninformed, since the exception ends here.
                AlnoTro.Utility.Regen(hSession);
            }
            catch (System.Exception exc)
            {
                AlnoTro.Utility.TraceExceptionMessage(exc);
            }
        }
        #endregion
    }
}
