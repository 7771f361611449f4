/*
 * Builds an AutoCAD polyface mesh in model space inside the session's current transaction. Create
 * appends an empty mesh and returns its hexadecimal handle. AddVertex and AddTriangle take that
 * handle as mesh_id, reopen the mesh for write and append one vertex or one face, each returning
 * the new sub-object's handle. None of the three commits the transaction.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Interop.Common;
using WelneNix;

namespace AlnoTro
{
    /// <summary>
    /// Class shall create surface
    /// </summary>
    public class PolyFaceMesh
    {
        public static string Create(int hSession, string layer_name)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);

            Database docAsDatabase = session.CurrentDatabase;
            Transaction acTrans = session.CurrentTransaction;

            Autodesk.AutoCAD.DatabaseServices.PolyFaceMesh pfm = new Autodesk.AutoCAD.DatabaseServices.PolyFaceMesh();
            pfm.SetDatabaseDefaults();

            BlockTable bt = (BlockTable)acTrans.GetObject(docAsDatabase.BlockTableId, OpenMode.ForRead);
            BlockTableRecord btr = (BlockTableRecord)acTrans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
            
            // An empty layer_name yields ObjectId.Null here rather than a new layer.
            ObjectId layerId = DatabaseServices.CreateOrReturnLayer(layer_name, docAsDatabase, acTrans);
            pfm.LayerId = layerId;

            ObjectId pfm_id = btr.AppendEntity(pfm);
            // Registering the new entity with the transaction after AppendEntity lets the
            // transaction take charge of it.
            acTrans.AddNewlyCreatedDBObject(pfm, true);

            return DatabaseServices.ObjectIdToHandle(pfm_id);
        }

        public static string AddVertex(int hSession, string mesh_id, double n, double e, double h)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);

            Database docAsDatabase = session.CurrentDatabase;
            Transaction acTrans = session.CurrentTransaction;

            // A handle that is not hexadecimal becomes ObjectId.Null, and the GetObject call below
            // then throws.
            ObjectId pfm_id = DatabaseServices.HandleToObjectId(mesh_id, docAsDatabase);
            Autodesk.AutoCAD.DatabaseServices.PolyFaceMesh pfm = (Autodesk.AutoCAD.DatabaseServices.PolyFaceMesh)acTrans.GetObject(pfm_id, OpenMode.ForWrite);

            // Easting is X and northing Y, as in AeccPoint.Create.
            PolyFaceMeshVertex vertex = new PolyFaceMeshVertex(new Point3d(e, n, h));
            pfm.AppendVertex(vertex);
            acTrans.AddNewlyCreatedDBObject(vertex, true);

            return DatabaseServices.ObjectIdToHandle(vertex.ObjectId);
        }

        public static string AddTriangle(int hSession, string mesh_id, short v0, short v1, short v2, short v3)
        {
            SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);

            Database docAsDatabase = session.CurrentDatabase;
            Transaction acTrans = session.CurrentTransaction;

            ObjectId pfm_id = DatabaseServices.HandleToObjectId(mesh_id, docAsDatabase);
            Autodesk.AutoCAD.DatabaseServices.PolyFaceMesh pfm = (Autodesk.AutoCAD.DatabaseServices.PolyFaceMesh)acTrans.GetObject(pfm_id, OpenMode.ForWrite);

            // The four vertex indices go to FaceRecord unchanged; they refer to vertices added
            // earlier through AddVertex.
            FaceRecord face = new FaceRecord(v0, v1, v2, v3);
            pfm.AppendFaceRecord(face);
            acTrans.AddNewlyCreatedDBObject(face, true);

            return DatabaseServices.ObjectIdToHandle(face.ObjectId);
        }
    }
}
