/*
 * Builds a new named block definition containing a point and an MText label showing the name. It
 * then inserts one reference to that block in model space at the same location and returns the
 * reference's handle. It works inside the session's open transaction and reads the text size and
 * gap from the session's global settings.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using WelneNix;

namespace AlnoTro
{
	/// <summary>
	/// Creates an block representing a Topsurv Point
	/// </summary>
	public class TopsurvPointBlock
	{
		public static string Create(int hSession, string name, string layer_name, Double n, Double e, Double h)
		{
			SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);	
			Database db = session.CurrentDatabase;
			Transaction tr = session.CurrentTransaction;
			SelvaRel.GlobalSettings global_settings = session.CurrentGlobalSettings;

			Point3d Point;
			// Northing becomes Y, easting becomes X and height becomes Z.
			Point = new Point3d(e, n, h);

			BlockTable blockTable = (BlockTable) tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
			BlockTableRecord blockTableRec = new BlockTableRecord();
			blockTableRec.Name  = name;		
			// The block origin equals the insertion point, so contents drawn at absolute
			// coordinates appear unshifted where the reference is inserted.
			blockTableRec.Origin = Point;
			ObjectId blockId = blockTable.Add(blockTableRec);
			tr.AddNewlyCreatedDBObject(blockTableRec, true);

			DBPoint acPoint = new DBPoint(Point);	
			blockTableRec.AppendEntity(acPoint);
			tr.AddNewlyCreatedDBObject(acPoint, true);

			Point3d PointText;
			// For example, with e = 10, n = 20, TextSize 2 and FontDistance 0.5, the label sits at
			// (10.5, 22.5), one text line above and to the right of the point.
			PointText = new Point3d(e + global_settings.FontDistance, n + global_settings.TextSize + global_settings.FontDistance, h);

			// Create Layer for the label and the block reference if it does not already exist,
			// before the label is put on it by name
			ObjectId layer_id = DatabaseServices.CreateOrReturnLayer(layer_name, db, tr);

			MText acMText = new MText();
			acMText.SetDatabaseDefaults();
			acMText.Location = PointText;
			acMText.Layer = layer_name;
			acMText.Contents = name;
			acMText.TextHeight = global_settings.TextSize;
			acMText.TextStyle = db.Textstyle;
			blockTableRec.AppendEntity(acMText);
			tr.AddNewlyCreatedDBObject(acMText, true);


			// Model space is opened for write so the new reference can be appended to it.
			BlockTableRecord bltRec = (BlockTableRecord) tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

			BlockReference acBlkRef = new BlockReference(Point, blockId);
			bltRec.AppendEntity(acBlkRef);
			tr.AddNewlyCreatedDBObject(acBlkRef, true);

			// Assign layer to the block reference
			acBlkRef.LayerId = layer_id;

			// The returned handle belongs to the model-space reference, not to the block
			// definition.
			return DatabaseServices.ObjectIdToHandle(acBlkRef.ObjectId);
			
		}
	}
}
