/*
 * Alignment.Create and Corridor.Create follow the same steps. Each finds the session for hSession
 * and takes its application's active document as an IAeccDocument. It adds an object under the
 * given name to that document's Alignments or Corridors and calls AeccPoint.AddLayer with the
 * layer name. It then sets that name as the object's layer and returns what ObjectIdToHandle makes
 * of the object's ObjectID.
 */
using Autodesk.AECC.Interop.UiLand;
using WelneNix;

namespace AlnoTro
{
    /// <summary>
    /// Class shall create alignment.
    /// </summary>
    public static class Alignment
    {
        public static string Create(int hSession, string name, string layer_name)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);

            AeccApplication oAeccApplication = session.CurrentAeccApplication;
            // The cast throws InvalidCastException if the active document does not implement
            // IAeccDocument.
            IAeccDocument oAeccDoc = (IAeccDocument)oAeccApplication.ActiveDocument;

            Autodesk.AECC.Interop.Land.AeccAlignment alignment = oAeccDoc.Alignments.Add(name);
            AeccPoint.AddLayer(oAeccDoc, layer_name);
            alignment.Layer = layer_name;

            // Returns the COM ObjectID as a decimal string, as AeccPoint.Create does.
            return AeccDatabaseServices.ObjectIdToHandle(alignment.ObjectID);
        }
    }

    /// <summary>
    /// Class shall create corridor.
    /// </summary>
    public static class Corridor
    {
        public static string Create(int hSession, string name, string layer_name)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);

            AeccApplication oAeccApplication = session.CurrentAeccApplication;
            IAeccDocument oAeccDoc = (IAeccDocument)oAeccApplication.ActiveDocument;

            Autodesk.AECC.Interop.Land.AeccCorridor corridor = oAeccDoc.Corridors.Add(name);
            AeccPoint.AddLayer(oAeccDoc, layer_name);
            corridor.Layer = layer_name;

            return AeccDatabaseServices.ObjectIdToHandle(corridor.ObjectID);
        }
    }
}
