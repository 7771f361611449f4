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
            
            // Points go into whichever document is active when the call runs.
            AeccApplication oSampleApplication = session.CurrentAeccApplication;
            IAeccDocument oSampleDoc = (IAeccDocument)oSampleApplication.ActiveDocument;

            AeccPoints aeccPoints = oSampleDoc.Points;
            // Civil 3D takes X, Y, Z, so east comes first and north second.
            Autodesk.AECC.Interop.Land.AeccPoint point = aeccPoints.Add(new double[] { e, n, h });
            point.Name = name;
            
            // Add possibly new layer and add created point into it

            Autodesk.AutoCAD.Interop.Common.AcadLayers layers = oSampleDoc.Layers;
            bool bExist = false;

            // The comparison is case-sensitive, and the loop does not stop at a match.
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

            // The layer must exist before it is assigned, which is why the check above comes
            // first.
            point.Layer = layer_name;

            // Returns the COM ObjectID as a decimal string, which
            // AeccDatabaseServices.HandleToObjectId reads back.
            return AeccDatabaseServices.ObjectIdToHandle(point.ObjectID);
        }

        public static string Create(int hSession, string name, string layer_name, double n, double e, double h, int color, int style)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);

            AeccApplication oSampleApplication = session.CurrentAeccApplication;
            IAeccDocument oSampleDoc = (IAeccDocument)oSampleApplication.ActiveDocument;

            AeccPoints aeccPoints = oSampleDoc.Points;
            Autodesk.AECC.Interop.Land.AeccPoint point = aeccPoints.Add(new double[] { e, n, h });
            point.Name = name;

            return AeccDatabaseServices.ObjectIdToHandle(point.ObjectID);
        }

        public static void SetColor(int hSession, string id, int color)
        {
            return;
        }

        public static void SetStyle(int hSession, string id, int style)
        {
            return;
        }

        public static string GetPointNumberAsString(int hSession, string point_id)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);

            AeccApplication oSampleApplication = session.CurrentAeccApplication;
            IAeccDocument oSampleDoc = (IAeccDocument)oSampleApplication.ActiveDocument;
            IAeccDatabase oSampleDB = (IAeccDatabase)oSampleApplication.ActiveDocument.Database;

            // point_id is the decimal ID returned by Create. Any other text becomes 0.
            int objId = AeccDatabaseServices.HandleToObjectId(point_id);
            Autodesk.AECC.Interop.Land.AeccPoint point = (Autodesk.AECC.Interop.Land.AeccPoint)oSampleDB.ObjectIdToObject(objId);
            return point.Number.ToString();
        }
    }
}
