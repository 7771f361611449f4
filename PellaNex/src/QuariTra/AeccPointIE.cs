using Autodesk.AECC.Interop.Land;
using Autodesk.AECC.Interop.UiLand;
using Autodesk.AutoCAD.Interop.Common;
using Microsoft.Win32;
using Autodesk.AutoCAD.Interop;

namespace QuariTra
{
    /// <summary>
    /// Each call looks up the running AutoCAD instance and the Civil 3D application object again,
    /// so no COM state is kept between calls.
    /// </summary>
    public static class AeccPointIE
    {
        /// <summary>
        /// Returns the new point's handle string, or an empty string when the Civil 3D application
        /// object is not obtained. The arguments are north, east, height, but they are stored as x
        /// = e, y = n, z = h.
        /// </summary>
        public static string Create(
        string name,
        string layer_name,
        double n,
        double e,
        double h)
        {
            // Get an instance of AutoCAD
            AcadApplication acadApp = WelneNix.Services.GetOrCreateAcadInstance(bCreate: true);

            // Get the class needed for Civil 3D 2009/2010
            AeccApplication aeccApp = (AeccApplication)acadApp.GetInterfaceObject(WelneNix.Services.GetAeccApplicationString());
            if (aeccApp != null)
            {

                // Get the top level document object
                IAeccDocument aeccDoc = (IAeccDocument)aeccApp.ActiveDocument;

                // Get the Points collection
                AeccPoints aeccPts = aeccDoc.Points;

                // Add a COGO-point object to
                // the Civil 3D drawing database.

                double[] coordinates = new double[3] { e, n, h };

                AeccPoint newCOGOpoint = aeccPts.Add(coordinates);


                // Set the name of the COGO-Point
                newCOGOpoint.Name = name;

                // Make sure the target layer exists
                AcadLayers layers = aeccDoc.Layers;
                // The layer is looked up with case-sensitive string equality, so a name differing
                // only in case counts as absent. The loop does not stop at the first match.
                bool lyr_exists = false;
                foreach (AcadLayer lyr in layers)
                {
                    if (lyr.Name == layer_name)
                    {
                        lyr_exists = true;
                    }
                }
                // The layer is added only when no match was found, and always before the point is
                // moved onto it.
                if (!lyr_exists) layers.Add(layer_name);

                // Put the point on the indicated layer
                newCOGOpoint.Layer = layer_name;

                // The object id is turned into a handle string so that later calls such as
                // GetPointNumberAsString can find the point again.
                return WelneNix.AeccDatabaseServices.ObjectIdToHandle(newCOGOpoint.ObjectID);
            }
            return string.Empty;
        }

        /// <summary>
        /// Same steps as the other overload, then the point takes the colour and, where the drawing
        /// holds its linetype already, the style.
        /// </summary>
        public static string Create(
        string name,
        string layer_name,
        double n,
        double e,
        double h,
        int color,
        int style)
        {
            // Get an instance of AutoCAD
            AcadApplication acadApp = WelneNix.Services.GetOrCreateAcadInstance(bCreate: true);

            // Get the class needed for Civil 3D 2009/2010
            AeccApplication aeccApp = (AeccApplication)acadApp.GetInterfaceObject(WelneNix.Services.GetAeccApplicationString());
            if (aeccApp != null)
            {

                // Get the top level document object
                IAeccDocument aeccDoc = (IAeccDocument)aeccApp.ActiveDocument;

                // Get the Points collection
                AeccPoints aeccPts = aeccDoc.Points;

                // Add a COGO-point object to
                // the Civil 3D drawing database.

                double[] coordinates = new double[3] { e, n, h };

                AeccPoint newCOGOpoint = aeccPts.Add(coordinates);


                // Set the name of the COGO-Point
                newCOGOpoint.Name = name;

                // Put the point on the indicated layer. Add returns the layer when it exists
                // already.
                aeccDoc.Layers.Add(layer_name);
                newCOGOpoint.Layer = layer_name;

                // color is a Win32 colour, converted as AlnoTro.AeccPoint.SetColor converts it.
                System.Drawing.Color system_color = WelneNix.Conversions.ConvertFromWin32Color(color);
                AcadAcCmColor true_color = new AcadAcCmColorClass();
                true_color.SetRGB(system_color.R, system_color.G, system_color.B);
                newCOGOpoint.TrueColor = true_color;

                // The COM view can't define a linetype's pattern, so a style whose linetype the
                // drawing does not hold yet leaves the linetype as it is.
                string lineTypeStr = AlnoTro.Polyline.LineTypeToString(style);
                foreach (AcadLineType ltype in aeccDoc.Linetypes)
                {
                    if (ltype.Name == lineTypeStr)
                    {
                        newCOGOpoint.Linetype = lineTypeStr;
                    }
                }

                return WelneNix.AeccDatabaseServices.ObjectIdToHandle(newCOGOpoint.ObjectID);
            }
            return string.Empty;
        }

        public static void SetColor(string id, int color)
        {

        }
        public static void SetStyle(string id, int style)
        {

        }

        /// <summary>
        /// Resolves a handle returned by Create and returns the point number as text. Returns an
        /// empty string when the application, database or object cannot be obtained.
        /// </summary>
        public static string GetPointNumberAsString(string point_id)
        {
            // Get an instance of AutoCAD
            AcadApplication acadApp = WelneNix.Services.GetOrCreateAcadInstance(bCreate: true);

            // Get the class needed for Civil 3D 2009/2010
            AeccApplication aeccApp = (AeccApplication)acadApp.GetInterfaceObject(WelneNix.Services.GetAeccApplicationString());
            if (aeccApp != null)
            {

                IAeccDatabase aeccDb = (IAeccDatabase)aeccApp.ActiveDocument.Database;
                if (aeccDb != null)
                {
                    // Select the Civil 3D COGO Point object
                    int objId = WelneNix.AeccDatabaseServices.HandleToObjectId(point_id);
                    // This is a direct cast, so a handle of a non-point object throws
                    // InvalidCastException instead of yielding null.
                    AeccPoint cogoPoint = (AeccPoint)aeccDb.ObjectIdToObject(objId);
                    if (cogoPoint != null)
                    {

                        return cogoPoint.Number.ToString();
                    }
                }
            }
            return string.Empty;
        }

    }
}
