/*
 * Adds Civil 3D COGO points through the AECC COM interop and edits them afterwards. Create places
 * a point, names it and puts it on a layer, which AddLayer adds when the document lacks it. The
 * eight-argument Create then applies colour and linetype. The id it returns is the point's
 * ObjectID as decimal text. SetColor, SetStyle and GetPointNumberAsString all turn that text back
 * into the point through GetPoint, so they need an id from Create in the same session's active
 * document.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AECC.Interop.Land;
using Autodesk.AECC.Interop.UiLand;
using WelneNix;

namespace AlnoTro
{
    /// <summary>
    /// Class shall create point.
    /// </summary>
    public static class AeccPoint
    {
        public static string Create(int hSession, string name, string layer_name, double n, double e, double h)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);
            
            AeccApplication oAeccApplication = session.CurrentAeccApplication;
            IAeccDocument oAeccDoc = (IAeccDocument)oAeccApplication.ActiveDocument;

            AeccPoints aeccPoints = oAeccDoc.Points;
            // The array is X, Y, Z, so easting becomes X and northing Y: n = 100, e = 200, h = 5
            // gives the point (200, 100, 5).
            Autodesk.AECC.Interop.Land.AeccPoint point = aeccPoints.Add(new double[] { e, n, h });
            point.Name = name;
            
            // Add possibly new layer and add created point into it
            AddLayer(oAeccDoc, layer_name);

            // The layer must exist before it is assigned, which is why AddLayer comes first.
            point.Layer = layer_name;

            // The ObjectID is written in base 10, not as a hexadecimal handle, which is the form
            // GetPoint parses back.
            return AeccDatabaseServices.ObjectIdToHandle(point.ObjectID);
        }

        /// <summary>
        /// Adds layer_name to the document's layers unless it is there already.
        /// </summary>
        internal static void AddLayer(IAeccDocument oAeccDoc, string layer_name)
        {
            Autodesk.AutoCAD.Interop.Common.AcadLayers layers = oAeccDoc.Layers;
            bool bExist = false;

            // The loop does not stop at a match, and == compares case-sensitively, so "Road" does
            // not match an existing "ROAD".
            foreach (Autodesk.AutoCAD.Interop.Common.AcadLayer layer in layers)
            {
                if (layer.Name == layer_name)
                {
                    bExist = true;
                }
            }

            if (bExist == false)
            {
                layers.Add(layer_name);
            }
        }

        /// <summary>
        /// Colour and linetype come after the point exists because both look it up by the returned
        /// id; if either throws, the point stays in the drawing.
        /// </summary>
        public static string Create(int hSession, string name, string layer_name, double n, double e, double h, int color, int style)
        {
            string id = Create(hSession, name, layer_name, n, e, h);
            SetColor(hSession, id, color);
            SetStyle(hSession, id, style);
            return id;
        }

        /// <summary>
        /// color is a Win32 colour, converted as Polyline.SetColor converts it for curves.
        /// </summary>
        public static void SetColor(int hSession, string id, int color)
        {
            Autodesk.AECC.Interop.Land.AeccPoint point = GetPoint(hSession, id);

            System.Drawing.Color system_color = Conversions.ConvertFromWin32Color(color);
            AcadAcCmColor true_color = new AcadAcCmColorClass();
            true_color.SetRGB(system_color.R, system_color.G, system_color.B);
            point.TrueColor = true_color;
        }

        /// <summary>
        /// The style code picks the linetype as in Polyline.SetStyle: a missing record is made in
        /// the session's transaction, and style 0 leaves the linetype as it is.
        /// </summary>
        public static void SetStyle(int hSession, string id, int style)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);
            Database db = session.CurrentDatabase;
            Autodesk.AECC.Interop.Land.AeccPoint point = GetPoint(hSession, id);

            // The table is opened for write up front, since CreateStandardLineStyle may add a
            // record to it; this needs an active transaction on db.
            LinetypeTable lineTypeTable = (LinetypeTable)db.TransactionManager.GetObject(db.LinetypeTableId, OpenMode.ForWrite, false);
            string lineTypeStr = Polyline.LineTypeToString(style);
            // || short-circuits: CreateStandardLineStyle runs only when the table lacks the name,
            // and a Null result leaves the point's linetype unchanged.
            if (lineTypeTable.Has(lineTypeStr) || !Polyline.CreateStandardLineStyle(style, lineTypeTable, session.CurrentTransaction).IsNull)
            {
                point.Linetype = lineTypeStr;
            }
        }

        public static string GetPointNumberAsString(int hSession, string point_id)
        {
            return GetPoint(hSession, point_id).Number.ToString();
        }

        private static Autodesk.AECC.Interop.Land.AeccPoint GetPoint(int hSession, string point_id)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);

            AeccApplication oAeccApplication = session.CurrentAeccApplication;
            IAeccDatabase oAeccDB = (IAeccDatabase)oAeccApplication.ActiveDocument.Database;

            // Text that is not a base-10 integer becomes 0 here.
            int objId = AeccDatabaseServices.HandleToObjectId(point_id);
            Autodesk.AECC.Interop.Land.AeccPoint point = (Autodesk.AECC.Interop.Land.AeccPoint)oAeccDB.ObjectIdToObject(objId);
            // A lookup that returns null is turned into an ArgumentException naming the id.
            if (point == null)
            {
                throw new System.ArgumentException("No COGO point has the id " + point_id);
            }
            return point;
        }
    }
}
