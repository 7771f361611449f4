/*
 * Forwards drawing requests from the field software into Civil3D through a plugin object that
 * AutoCAD loads, and returns the string handles that the plugin produces. The calls form chains in
 * which one result feeds a later call: layers are created first and named in later create calls, a
 * polyline id goes to Polyline_AddPoint and the polyline setters, a mesh handle goes to
 * PolyFaceMesh_AddVertex and PolyFaceMesh_AddTriangle, and an attribute definition id goes to
 * Attributes_CreateAttribute. The hSession value is never read here; it is only handed to the
 * plugin with each call. The polyline style and width setters, both Layer_Create overloads,
 * InfoLayers_Create, the surface methods and the mesh methods also make AutoCAD visible before
 * loading the plugin. The three Topsurv polyline and arc block methods log failures through Debug
 * rather than Trace.
 */
using Autodesk.AECC.Interop.Land;
using Autodesk.AutoCAD.Interop;
using System;
using System.Linq;

using WelneNix;               // reference project WelneNix v2018
using SelvaRel;            // reference project 
using System.Diagnostics;

namespace PellaNex
{
    /// <summary>
    /// Static forwarder between the field software and the plugin that runs inside AutoCAD. Every
    /// method follows one pattern: find or start AutoCAD, load the plugin object named by ProgID,
    /// cast it to ISelvatroToCivil3DImportExportPlugin and pass the arguments on unchanged. No
    /// exception leaves any method. A failure at any step leaves the result at string.Empty, so
    /// callers must treat an empty handle as "not created" and must not pass it on to follow-up
    /// calls. Nothing is cached between calls, so each call repeats the lookup, and a restarted
    /// AutoCAD is found again on the next call.
    /// </summary>
    public static class CSelvatroCivil3DExportWrapper
    {
        /// <summary>
        /// Every method passes this ProgID to GetInterfaceObject, so it must match the COM
        /// registration of the plugin class. Changing it redirects every call at once, and a ProgID
        /// that AutoCAD cannot load makes every method fall back to its empty or no-op result.
        /// </summary>
        const string ProgID = "SelvaRel.CSelvatroToCivil3DImportExportPluginImpl";

        //<summary>
        // Creates survey point.
        // INPUT:
        //  layer_name = previously created layer name
        //  northing,easting,height = survey point's coordinates.
        // point_name -> Topsurv Point number (_PN_TS_<name) so SelvatroX300/8.0 created point when using feature 'import/export to civil3D' is
        //  transferred with complete set of properties.
        //OUTPUT:
        // handle(id) of the created point
        //</summary>
        public static string AeccPoint_Create(int hSession, string point_name, string layer_name, double n, double e, double h)
        {
            // Starts empty so that every exit path returns string.Empty rather than null: a null
            // AutoCAD instance, a null plugin object and a caught exception all leave it
            // unchanged.
            string id = string.Empty;

            try
            {
                // Fetched again on each call rather than kept in a field. A null result skips the
                // plugin call entirely, and nothing is traced on that path, so an empty id can
                // come back with no log entry.
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    // GetInterfaceObject loads the ProgID into the AutoCAD process, so the plugin
                    // code runs there and not in this process.
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    // Guards the cast below. A null plugin object is handled silently in the same
                    // way as a null AutoCAD instance.
                    if (obj != null)
                    {
                        // This is an explicit cast, so an object that does not implement the
                        // interface throws InvalidCastException, which the catch below turns into
                        // a trace line and an empty id.
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The plugin's return value becomes the result unchanged. The wrapper does
                        // not check whether it is empty or valid before handing it back.
                        id = myPlugin.AeccPoint_Create(hSession, point_name, layer_name, n, e, h);
                    }
                }
            }
            catch (Exception exc)
            {
                // For point_name _PN_TS_1000033 the trace reads "AeccPoint_Create failed:
                // <message> Point name=_PN_TS_1000033". The name is appended with no space after
                // the equals sign, so the failed point can be matched in the log.
                string errSub = "AeccPoint_Create failed: " + exc.Message + " Point name=" + point_name;
                // Trace output reaches only the configured trace listeners. If no listener is
                // configured, the failure leaves no visible record and the caller sees just the
                // empty id.
                Trace.WriteLine(errSub);
            }
            return id;
        }

        /// <summary>
        /// Same path as the overload above, but color and style travel with the create call. The
        /// point is styled in one lookup and plugin load instead of three separate calls through
        /// AeccPoint_SetColor and AeccPoint_SetStyle.
        /// </summary>
        public static string AeccPoint_Create(int hSession, string point_name, string layer_name, double n, double e, double h, int color, int style)
        {
            string id = string.Empty;

            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // Both color and style are ints placed after h in the same order as the
                        // plugin's parameters. Because they share a type, swapping them would
                        // still compile and would silently exchange the two values.
                        id = myPlugin.AeccPoint_Create(hSession, point_name, layer_name, n, e, h, color, style);
                    }
                }
            }
            catch (Exception exc)
            {
                // Both AeccPoint_Create overloads log the same text, so the trace alone does not
                // show which overload failed.
                string errSub = "AeccPoint_Create failed: " + exc.Message + " Point name=" + point_name;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        /// <summary>
        /// Needs a point handle returned by AeccPoint_Create. The id is handed to the plugin as
        /// given, with no check here for the empty string that a failed create returns.
        /// </summary>
        public static void AeccPoint_SetColor(int hSession, string id, int color)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                        {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The method returns void, so the caller cannot tell whether the plugin
                        // applied the color or the lookup was skipped.
                        myPlugin.AeccPoint_SetColor(hSession, id, color);
                    }
                }
            }
            catch (Exception exc)
            {
                // Unlike the create methods, this trace line omits the id, so a failing point
                // cannot be identified from the log alone.
                string errSub = "AeccPoint_SetColor failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }
        }

        /// <summary>
        /// Same shape as AeccPoint_SetColor. The style is an int passed through untouched, and
        /// nothing is reported back to the caller.
        /// </summary>
        public static void AeccPoint_SetStyle(int hSession, string id, int style)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // Does not make AutoCAD visible first, unlike Polyline_SetStyle, so the
                        // two style setters differ in their effect on the AutoCAD window.
                        myPlugin.AeccPoint_SetStyle(hSession, id, style);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "AeccPoint_SetStyle failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }
        }

        /// <summary>
        /// Reads a value back from an existing point named by id. An empty result can mean the
        /// plugin answered empty, the lookup was skipped or an exception was caught, and these
        /// cases cannot be told apart here.
        /// </summary>
        public static string AeccPoint_GetPointNumberAsString(int hSession, string id)
        {
            string sPointNumberString = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        sPointNumberString = myPlugin.AeccPoint_GetPointNumberAsString(hSession, id);
                    }
                }
            }
            catch (Exception exc)
            {
                // The failing id is appended after "Point id = ", so a bad or empty handle from an
                // earlier call shows up directly in the trace.
                string errSub = "AeccPoint_GetPointNumberAsString failed: " + exc.Message + " Point id = " + id;
                Trace.WriteLine(errSub);
            }
            return sPointNumberString;
        }

        //<summary>
        // Export point to IAcadPoint
        //</summary>
        public static string Point_Create(int hSession, string layer_name, double n, double e, double h)
        {
            // Unlike AeccPoint_Create, no point name is passed, so the layer name is the only
            // context written to the trace on failure.
            string id = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The layer is named by string, so it should exist already, for example
                        // from Layer_Create; the wrapper does not create or check it.
                        id = myPlugin.Point_Create(hSession, layer_name, n, e, h);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Point_Create failed: " + exc.Message + "; layer_name = " + layer_name;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        /// <summary>
        /// Creates a polyline with no vertices in this call. The returned id is then passed to
        /// Polyline_AddPoint once per vertex, and use3d is forwarded unchanged.
        /// </summary>
        public static string Polyline_Create(int hSession, string name, string layer_name, bool use3d)
        {
            string id = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // An empty id returned here must stop the caller from adding vertices,
                        // since Polyline_AddPoint forwards whatever id it receives.
                        id = myPlugin.Polyline_Create(hSession, name, layer_name, use3d);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Polyline_Create failed: " + exc.Message + "; name = " + name + "; layer_name = " + layer_name;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        /// <summary>
        /// Styled overload in which color, style and width are sent with the create call instead of
        /// through Polyline_SetColor, Polyline_SetStyle and Polyline_SetWidth afterwards, saving
        /// three more lookups.
        /// </summary>
        public static string Polyline_Create(int hSession, string name, string layer_name, int color, int style, int width, bool use3d)
        {
            string id = string.Empty;

            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // Color, style and width are all ints in a fixed order ahead of use3d. A
                        // reordering on either side would compile and silently mix the values.
                        id = myPlugin.Polyline_Create(hSession, name, layer_name, color, style, width, use3d);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Polyline_Create failed: " + exc.Message + "; name = " + name + "; layer_name = " + layer_name;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        /// <summary>
        /// Called once per vertex, and each call repeats the AutoCAD lookup and plugin load. A
        /// polyline of 500 vertices therefore costs 500 GetOrCreateAcadInstance and 500
        /// GetInterfaceObject calls.
        /// </summary>
        public static string Polyline_AddPoint(int hSession, string id, double n, double e, double h, double bulge)
        {
            // Holds the plugin's id for the added vertex, kept separate from the polyline id
            // passed in as id.
            string point_id = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // n, e, h and bulge are forwarded unchanged; the wrapper does no
                        // conversion or range check on any of them.
                        point_id = myPlugin.Polyline_AddPoint(hSession, id, n, e, h, bulge);
                    }
                }
            }
            catch (Exception exc)
            {
                // Logs the polyline id as line_id, so a failed vertex can be traced to its
                // polyline but not to its position in the vertex sequence.
                string errSub = "Polyline_AddPoint failed: " + exc.Message + "; line_id = " + id;
                Trace.WriteLine(errSub);
            }
            return point_id;
        }

        //<summary>
        //INPUT:
        //  color = rgb color
        //</summary>
        public static void Polyline_SetColor(int hSession, string id, int color)
        {
            // A failure here is only traced. The caller sees nothing, since the method returns
            // void.
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The color int goes to the plugin as given. Any packing of red, green and
                        // blue into it is up to the caller and the plugin.
                        myPlugin.Polyline_SetColor(hSession, id, color);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Polyline_SetColor failed: " + exc.Message + "; line_id = " + id;
                Trace.WriteLine(errSub);
            }
        }

        /// <summary>
        /// Unlike Polyline_SetColor, this setter makes AutoCAD visible before loading the plugin.
        /// </summary>
        public static void Polyline_SetStyle(int hSession, string id, int style)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    // Visible is set on every call before GetInterfaceObject, so the AutoCAD
                    // window is shown even when the plugin then fails to load.
                    ocadApp.Visible = true;
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        myPlugin.Polyline_SetStyle(hSession, id, style);
                    }

                }
            }
            catch (Exception exc)
            {
                string errSub = "Polyline_SetStyle failed: " + exc.Message + "; line_id = " + id;
                Trace.WriteLine(errSub);
            }
        }

        /// <summary>
        /// Same shape as Polyline_SetStyle. The width int is forwarded without a range check, and
        /// AutoCAD is made visible first.
        /// </summary>
        public static void Polyline_SetWidth(int hSession, string id, int width)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    // Set before the plugin is loaded; an exception thrown by this property is
                    // caught below like any plugin failure.
                    ocadApp.Visible = true;
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        myPlugin.Polyline_SetWidth(hSession, id, width);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Polyline_SetWidth failed: " + exc.Message + "; line_id = " + id;
                Trace.WriteLine(errSub);
            }
        }

        //<summary>
        // Creates arc
        //  sName = name of the arc in civ3D
        //  sLayerName = already created layer name in civ3D
        // n,easting,height = arc center coordinates
        // radius = arc radius
        // startAngle = arc start angle
        // endAngle = arc ending angle
        //</summary>
        public static string Arc_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle)
        {
            // Stays empty unless the plugin call completes. An arc handle therefore exists only
            // when AutoCAD, the plugin object and the cast all succeed.
            string id = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The center, radius and both angles are forwarded as given. No units,
                        // ordering of start and end angle, or sign of the radius are checked here.
                        id = myPlugin.Arc_Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Arc_Create failed: " + exc.Message + "; name = " + name + "; layer_name = " + layer_name;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        //<summary>
        // Creates arc
        //  sName = name of the arc in civ3D
        //  sLayerName = already created layer name in civ3D
        // n,easting,height = arc center coordinates
        // radius = arc radius
        // startAngle = arc start angle
        // endAngle = arc ending angle
        //</summary>
        public static string Arc_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width)
        {
            // Styled overload in which color, style and width follow endAngle. Since all three are
            // ints, swapping any two on either side would compile and pass the wrong value
            // silently.
            string id = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The trace on failure is the same text as the unstyled overload, so the
                        // log does not tell the two Arc_Create calls apart.
                        id = myPlugin.Arc_Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle, color, style, width);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Arc_Create failed: " + exc.Message + "; name = " + name + "; layer_name = " + layer_name;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        /// <summary>
        /// Creates layer (object where ts names written)
        /// </summary>
        public static string Layer_Create(int hSession, string name)
        {
            // The returned id is this method's result, but later create calls name the layer by
            // string rather than by this id.
            string id = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                    {
                    // Layer creation shows the AutoCAD window on every call, even when the plugin
                    // is not found afterwards.
                    ocadApp.Visible = true;
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The name is forwarded as given. What happens when a layer with the same
                        // name already exists is decided by the plugin, not here.
                        id = myPlugin.Layer_Create(hSession, name);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Layer_Create failed: " + exc.Message + "; name = " + name;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        public static string Layer_Create(int hSession, string name, int color, int line_style, int line_width, int point_symbol, int area_fill_style, int area_transparency)
        {
            // All styling values are ints passed on unchanged. As with the overload above, a
            // failure leaves a trace entry and an empty id.
            string id = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    ocadApp.Visible = true;
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // Six int styling values sit in a row, so the compiler cannot catch a
                        // swapped order between this call and the plugin's signature.
                        id = myPlugin.Layer_Create(hSession, name, color, line_style, line_width, point_symbol, area_fill_style, area_transparency);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Layer_Create failed: " + exc.Message + "; name = " + name;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        /// <summary>
        /// Creates layers used when transfer Carlson Point blocks with info texts.
        /// </summary>
        public static string InfoLayers_Create(int hSession)
        {
            // The plugin call below takes only the session, so this method passes no name or layer
            // of its own.
            string id = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    // Like the other layer methods, this makes AutoCAD visible before loading the
                    // plugin.
                    ocadApp.Visible = true;
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        myPlugin.InfoLayers_Create(hSession);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "InfoLayers_Create failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        /// <summary>
        /// Creates surfaceName
        /// </summary>
        public static string Surface_Create(int hSession, string name, string layer_name)
        {
            // The surface is created on the named layer, and the returned id is what
            // Surface_AddPoints expects as id.
            string id = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    ocadApp.Visible = true;
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // An empty result here should stop the caller from calling
                        // Surface_AddPoints, which forwards its id without checking it.
                        id = myPlugin.Surface_Create(hSession, name, layer_name);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Surface_Create failed: " + exc.Message + "; name = " + name;
                Trace.WriteLine(errSub);
            }
            return id;
        }

        /// <summary>
        /// Adds points to the surface named by id. pt_first and pt_last are strings forwarded as
        /// given, and how the range between them is read is left to the plugin.
        /// </summary>
        public static void Surface_AddPoints(int hSession, string id, string pt_first, string pt_last)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    ocadApp.Visible = true;
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        myPlugin.Surface_AddPoints(hSession, id, pt_first, pt_last);
                    }
                }
            }
            catch (Exception exc)
            {
                // The trace omits the surface id and both range bounds, so a failure cannot be
                // tied to a particular surface from the log alone.
                string errSub = "Surface_AddPoints failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }
        }

        //<summary>
        // Creates triangle mesh for Civil3D TIN surface.
        // INPUT:
        // 		layer_name = Civil3D layer name where the mesh will be created.
        // RETURNS:
        // 		The handle to created mesh. The handle should be saved and used when adding vertices and triangles (PolyFaceMesh_AddVertex, PolyFaceMesh_AddTriangle).
        //</summary>
        public static string PolyFaceMesh_Create(int hSession, string layer_name)
        {
            // The handle returned here must be kept by the caller, since each later vertex and
            // triangle call names the mesh by it.
            string sHandle = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    ocadApp.Visible = true;
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // An empty handle means no mesh was created. Passing it on makes every
                        // AddVertex and AddTriangle call forward an empty mesh_id.
                        sHandle = myPlugin.PolyFaceMesh_Create(hSession, layer_name);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "PolyFaceMesh_Create failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }
            return sHandle;
        }

        //<summary>
        // Creates vertex (point) in the active Civil3D triangle mesh.
        //</summary>
        public static string PolyFaceMesh_AddVertex(int hSession, string mesh_id, double n, double e, double h)
        {
            // Holds the handle of the new vertex. Triangles are added with short vertex values
            // rather than with these handles.
            string sHandle = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    ocadApp.Visible = true;

                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // Called once per vertex, so a mesh with many vertices repeats the full
                        // lookup and plugin load for each one.
                        sHandle = myPlugin.PolyFaceMesh_AddVertex(hSession, mesh_id, n, e, h);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "PolyFaceMesh_AddVertex failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }
            return sHandle;
        }

        //<summary>
        // Creates triangle (face) in the active Civil3D triangle mesh.
        //</summary>
        public static string PolyFaceMesh_AddTriangle(int hSession, string mesh_id, short v0, short v1, short v2, short v3)
        {
            // v0 to v3 are shorts forwarded unchanged, so each is limited to -32768 to 32767. A
            // caller holding an int such as 40000 must narrow it, and in the default unchecked
            // context that cast wraps it to -25536.
            string sHandle = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    ocadApp.Visible = true;
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                        {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The mesh is named only by mesh_id, so triangles go to whichever mesh
                        // that handle denotes. Several meshes can be built in turn by keeping
                        // their handles apart.
                        sHandle = myPlugin.PolyFaceMesh_AddTriangle(hSession, mesh_id, v0, v1, v2, v3);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "PolyFaceMesh_AddTriangle failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }
            return sHandle;
        }

        public static string Alignment_Create(int hSession,
                                              string name,
                                              string layer_name)
        {
            // Unlike the layer, surface and mesh methods, this path does not make AutoCAD visible.
            string handleHAlignment = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The name and layer are forwarded as given. The returned handle is empty
                        // when AutoCAD, the plugin or the cast was unavailable.
                        handleHAlignment = myPlugin.Alignment_Create(hSession, name, layer_name);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Alignment_Create failed: " + exc.Message + "; name = " + name + "; layer_name = " + layer_name;
                Trace.WriteLine(errSub);
            }
            return handleHAlignment;
        }

        public static string Corridor_Create(int hSession,
                                 string name,
                                 string layer_name)
        {
            // Same pattern as Alignment_Create with the same three arguments, and a handle that
            // stays empty on any failure.
            string handleId = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        handleId = myPlugin.Corridor_Create(hSession, name, layer_name);
                    }
                }
            }
            catch (Exception exc)
            {
                // The trace names both the corridor and its layer, so a failed create can be
                // matched to the caller's input.
                string errSub = "Corridor_Create failed: " + exc.Message + "; name = " + name + "; layer_name = " + layer_name;
                Trace.WriteLine(errSub);
            }
            return handleId;
        }

        // Creates Topsurv point block ts_point
        // INPUT:
        // name = the topsurv point name that will be written to civil3D point style field, for example:
        //  _PN_TS_1000033 wher 1000033 is the topsurv point name.
        // layer_name = the civil3D layer name (in which the point will be created)
        // n,easting,height = point's coordinates.
        // OUTPUT:
        //  handle to the created block
        public static string TopsurvPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h)
        {
            // Stays empty unless the plugin returns a block handle for the new Topsurv point
            // block.
            string handle = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        handle = myPlugin.TopsurvPointBlock_Create(hSession, name, layer_name, n, e, h);
                    }
                }
            }
            catch (Exception exc)
            {
                // Only the layer name is logged, not the point name, so several failing points on
                // one layer give identical trace lines.
                string errSub = "TopsurvPointBlock_Create failed: " + exc.Message + "; layer_name = " + layer_name;
                Trace.WriteLine(errSub);
            }
            return handle;
        }

        /// <summary>
        /// Creates Carlson Point block: in the following order: Name (complete line), E (Elevation String), N (Code Record)
        /// Parameters:
        ///     elevation_string is the Carlson elevation string (text)
        ///     code_record is the Carlson code record (text)
        /// </summary>
        public static string CarlsonPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, string elevation_string, string code_record)
        {
            // elevation_string and code_record are plain text forwarded unchanged alongside the
            // name and coordinates.
            string handle = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The two Carlson text fields are passed positionally as strings, so
                        // swapping them would compile and exchange the texts silently.
                        handle = myPlugin.CarlsonPointBlock_Create(hSession, name, layer_name, n, e, h, elevation_string, code_record);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "CarlsonPointBlock_Create failed: " + exc.Message + "; layer_name = " + layer_name;
                Trace.WriteLine(errSub);
            }
            return handle;
        }

        /// <summary>
        /// Takes only the session and returns nothing, so a failure shows only in the trace and
        /// never to the caller.
        /// </summary>
        public static void CarlsonPointBlock_CreateDefinitions(int hSession)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        myPlugin.CarlsonPointBlock_CreateDefinitions(hSession);
                    }
                }
            }
            catch (Exception exc)
            {
                // The logged name is CarlsonPointBlock_CreateAttributeDefinitions rather than this
                // method's own name, so search the trace for that text.
                string errSub = "CarlsonPointBlock_CreateAttributeDefinitions failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }
        }

        //<summary>
        // Creates attribute definition in the block.
        //  nAttr is the attribute index (starting from 0) used to insert attribute to the block.
        //</summary>
        public static string Attributes_CreateAttributeDefinition(int hSession, string hBlock, string attr_name, string tag_name, string attr_value, double n, double e, double h, string layer_name, int nAttr, bool bVisible)
        {
            // hBlock names the block that receives the definition. An empty hBlock from a failed
            // block create is forwarded unchecked.
            string id = string.Empty;

            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // Eleven arguments pass positionally. nAttr and bVisible are the only
                        // values that are neither strings nor coordinates, so a mix-up among the
                        // four strings would still compile.
                        id = myPlugin.Attributes_CreateAttributeDefinition(hSession, hBlock, attr_name, tag_name, attr_value, n, e, h, layer_name, nAttr, bVisible);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Attributes_CreateAttributeDefinition failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }

            return id;
        }

        //<summary>
        // Creates attribute
        //  hAttributeDefinition is id returned from Attributes_CreateAttributeDefinition()
        //  attr_value is attribute value that is assigned to the attribute.
        //</summary>
        public static string Attributes_CreateAttribute(int hSession, string hBlockReference, string hAttributeDefinition,  
            string attr_tag, string attr_value, double n, double e, double h)
        {
            // hBlockReference and hAttributeDefinition must both come from earlier successful
            // calls; this method tests neither for empty.
            string id = string.Empty;

            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // attr_tag is forwarded as given. Matching it to the tag of the definition
                        // is left to the plugin.
                        id = myPlugin.Attributes_CreateAttribute(hSession, hBlockReference, hAttributeDefinition, attr_tag, attr_value, n, e, h);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Attributes_CreateAttribute failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }

            return id;
        }

        //<summary>
        // Creates Topsurv polyline block ts_polyline.
        // INPUT:
        // name = the topsurv name of the polyline.
        // layer_name = the civil3D layer name (in which the polyline will be created)
        // n,easting,height = vertex coordinates.
        //  NOTE: Output parameter hLine is the handle of the internal line. The returned hBlock is the handle that can be used to locate the object.
        //</summary>
        public static string TopsurvPolylineBlock_Create(int hSession,
						                string name,
						                string layer_name,
						                double n, double e, double h,
                                        bool use3d,
                                        out string hLine)
        {
            string hBlock = string.Empty;
            // Assigned before the try because C# requires an out parameter to be set on every
            // path, including the path that ends in the catch.
            hLine = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The plugin writes the caller's hLine directly through this out argument.
                        // On success the caller holds both handles from one call.
                        hBlock = myPlugin.TopsurvPolylineBlock_Create(hSession, name, layer_name, n, e, h, use3d, out hLine);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "TopsurvPolylineBlock_Create failed: " + exc.Message + "; name = " + name + "; layer_name = " + layer_name;
                // Debug.Write is compiled in only when DEBUG is defined and adds no line ending. A
                // release build therefore records nothing for this failure, unlike the
                // Trace.WriteLine used elsewhere.
                Debug.Write(errSub);
            }
            return hBlock;
        }

        //<summary>
        // Creates Topsurv polyline block ts_polyline.
        // INPUT:
        // name = the topsurv name of the polyline.
        // layer_name = the civil3D layer name (in which the polyline will be created)
        // n,easting,height = vertex coordinates.
        //  NOTE: Output parameter hLine is the handle of the internal line. The returned hBlock is the handle that can be used to locate the object.
        //</summary>
        public static string TopsurvPolylineBlock_Create(int hSession,
						       string name,
						       string layer_name,
						       double n, double e, double h,
                               int color, int style, int width,
                               bool use3d,
                               out string hLine)
        {
            string hBlock = string.Empty;
            // Set first for the same reason as in the overload above: the out parameter must be
            // assigned even when the plugin call throws.
            hLine = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // Color, style and width are ints placed before use3d. Keep their order
                        // identical on both sides, since the compiler cannot catch a swap.
                        hBlock = myPlugin.TopsurvPolylineBlock_Create(hSession, name, layer_name, n, e, h, color, style, width, use3d, out hLine);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "TopsurvPolylineBlock_Create failed: " + exc.Message + "; name = " + name + "; layer_name = " + layer_name;
                // Also uses Debug.Write, so this failure is absent from release-build traces, and
                // consecutive messages run together without line breaks.
                Debug.Write(errSub);
            }
            return hBlock;
        }

        //<summary>
        // Creates Arc block -> used the Topsurv arc block.
        // INPUT:
        // name = the topsurv name of the arc.
        // layer_name = the civil3D layer name (in which the arc will be created)
        // n,easting,height = arc vertex coordinates.
        //radius = arc radius
        //startAngle = arc start angle
        //endAngle = arc end angle
        //  NOTE: Output parameter hLine is the handle of the internal line. The returned hBlock is the handle that can be used to locate the object.
        //</summary>
        public static string TopsurvArcBlock_Create(int hSession,
					      string name,
					      string layer_name,
					      double n, double e, double h,
					      double radius, double startAngle, double endAngle,
                          int color, int style, int width,
                          out string hLine)
        {
            string hBlock = string.Empty;
            // hLine starts empty, so after a failure the caller gets empty strings for both the
            // block and the line handle.
            hLine = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // Thirteen arguments pass positionally, with six doubles followed by three
                        // ints. A shift inside either group would compile and misplace values
                        // silently.
                        hBlock = myPlugin.TopsurvArcBlock_Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle, color, style, width, out hLine);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "TopsurvArcBlock_Create failed: " + exc.Message + "; name = " + name + "; layer_name = " + layer_name;
                // Logged through Debug.Write like the polyline block methods, so only debug builds
                // record it.
                Debug.Write(errSub);
            }

            return hBlock;
        }
        public static string Text_Write(int hSession, string layer_name, string text, double n, double e, double h, int nPos)
        {
            // Stays empty unless the plugin returns an id for the written text.
            string id = string.Empty;

            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // nPos is an int forwarded unchanged. Its meaning and accepted values are
                        // defined by the plugin, not checked here.
                        id = myPlugin.Text_Write(hSession, layer_name, text, n, e, h, nPos);
                    }
                }
            }
            catch (Exception exc)
            {
                // The trace carries only the exception message, not the text or layer, so a
                // failing call cannot be identified from the log alone.
                string errSub = "Text_Write failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }

            return id;
        }

        /// <summary>
        /// Writes info text at n,e,h
        /// </summary>
        public static void Text_WriteInfoText(int hSession, string name, string elevation, string codestyle, string attributes, double n, double e, double h)
        {
            // Returns void, so the caller gets no handle for the info text and cannot tell a
            // skipped call from a successful one.
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // The name, elevation, code style and attribute strings are forwarded
                        // positionally. All four are strings, so a swap would compile unnoticed.
                        myPlugin.Text_WriteInfoText(hSession, name, elevation, codestyle, attributes, n, e, h);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Text_WriteInfoText failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }
        }

        //<summary>
        // Returns block ID of just created block reference.
        //</summary>
        public static string Utility_GetBlockIdFromBlockReference(int hSession, string hBlockReference)
        {
            // Turns a block reference handle into a block id through the plugin. An empty result
            // covers both a failed lookup and an empty plugin answer.
            string sHandle = string.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // hBlockReference is forwarded as given, so an empty handle from a failed
                        // create reaches the plugin unchanged.
                        sHandle = myPlugin.Utility_GetBlockIdFromBlockReference(hSession, hBlockReference);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Utility_GetBlockIdFromBlockReference failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }

            return sHandle;
        }

        /// <summary>
        /// Reloads acad document / Civil3D document
        /// </summary>
        public static void Utility_Regen(int hSession)
        {
            // Like the other void methods, any failure here is only traced, and a null AutoCAD or
            // plugin object skips the regen without any log entry.
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication ocadApp = WelneNix.Services.GetOrCreateAcadInstance(true);
                if (ocadApp != null)
                {
                    object obj = ocadApp.GetInterfaceObject(ProgID);
                    if (obj != null)
                    {
                        ISelvatroToCivil3DImportExportPlugin myPlugin = (ISelvatroToCivil3DImportExportPlugin)obj;
                        // A single plugin call per regen. Calling it after a batch of creates,
                        // rather than after each one, avoids repeating the lookup and the regen
                        // itself.
                        myPlugin.Utility_Regen(hSession);
                    }
                }
            }
            catch (Exception exc)
            {
                string errSub = "Utility_Regen failed: " + exc.Message;
                Trace.WriteLine(errSub);
            }

            return;
        }


    }
}
