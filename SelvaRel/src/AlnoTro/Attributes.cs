/*
 * Creates attribute definitions inside a block definition and attribute references on an inserted
 * block, using the database and open transaction of the session looked up from the session number.
 * Objects are found and returned as handle strings, converted with
 * DatabaseServices.HandleToObjectId and ObjectIdToHandle. The two shorter
 * CreateAttributeDefinition overloads fill in defaults and forward to the full overload. Every new
 * object is registered with the session transaction, so it is committed or discarded together with
 * that transaction.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using WelneNix;

namespace AlnoTro
{
	public class Attributes
	{
		public static string CreateAttributeDefinition(int hSession, string hBlock, string attr_name, string tag_name, string attr_value, double n, double e, double h, string layer_name, int nAttr, bool bVisible)
		{
			SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);	
			Database db = session.CurrentDatabase;
			Transaction tr = session.CurrentTransaction;
			SelvaRel.GlobalSettings global_settings = session.CurrentGlobalSettings;
			
			// Each attribute index moves the text one line of height TextSize + FontDistance above
			// the base point. For example, with n = 100, nAttr = 3, TextSize 2 and FontDistance
			// 0.5, Y = 100 + 3 * 2.5 = 107.5, and X is e + 0.5.
			Point3d posDBT;
			// Vertical mode of AttributeDefinition
			posDBT = new Point3d(e + global_settings.FontDistance, n + nAttr * (global_settings.TextSize + global_settings.FontDistance), h);

			AttributeDefinition attdefDBT = new AttributeDefinition();
			attdefDBT.Position = posDBT;
			attdefDBT.Height = global_settings.TextSize;
			attdefDBT.Rotation = 0.0;
			attdefDBT.HorizontalMode = TextHorizontalMode.TextLeft;
			attdefDBT.VerticalMode = TextVerticalMode.TextBase;

			attdefDBT.Prompt = attr_name;
			attdefDBT.TextString = attr_value;
			attdefDBT.Tag = tag_name;
			attdefDBT.Layer = layer_name;
			attdefDBT.Invisible = !bVisible;
			attdefDBT.Verifiable = false;
			attdefDBT.Preset = false;
			attdefDBT.Constant = false;

			// The handle must refer to a BlockTableRecord, otherwise the cast throws. The record
			// is opened for write so the definition can be appended to it.
			ObjectId bloid = DatabaseServices.HandleToObjectId(hBlock, db);
			BlockTableRecord bltrecAtt = (BlockTableRecord)tr.GetObject(bloid, OpenMode.ForWrite);
			ObjectId adfid = bltrecAtt.AppendEntity(attdefDBT);
			// Registering the new definition with the transaction lets the transaction own it and
			// commit it.
			tr.AddNewlyCreatedDBObject(attdefDBT, true);

			return DatabaseServices.ObjectIdToHandle(adfid);
		}

		/// <summary>
		/// The base point is fixed at 0,0,0, so only nAttr and the global settings decide where the
		/// definition is placed.
		/// </summary>
		public static string CreateAttributeDefinition(int hSession, string hBlock, string attr_name, string tag_name, string attr_value, string layer_name, int nAttr, bool bVisible)
		{
			return Attributes.CreateAttributeDefinition(
				hSession,
				hBlock,
				attr_name,
				tag_name,
				attr_value,
				0,
				0,
				0,
				layer_name,
				nAttr,
				bVisible);

		}

		/// <summary>
		/// The InfoLayer supplies the prompt, tag, layer and stacking index; the default value is
		/// empty and the attribute is always visible.
		/// </summary>
		public static string CreateAttributeDefinition(int hSession, string hBlock, InfoLayer info_layer)
		{
			return Attributes.CreateAttributeDefinition(
				hSession,
				hBlock,
				info_layer.AttrName,
				info_layer.AttrTag,
				"", 
				info_layer.LayerName,
				info_layer.Index,
				true);
		}

		public static string CreateAttribute(int hSession, string hBlockReference, string hAttributeDefinition, string attr_tag, string attr_value, double n, double e, double h)
		{
			SelvaRel.Civil3DSession session = SelvaRel.Civil3DSessions.GetSession(hSession);	
			Database db = session.CurrentDatabase;
			Transaction tr = session.CurrentTransaction;

			// Get the BlockReference object of the entity referenced by 'hBlockReference'
			ObjectId bloid = DatabaseServices.HandleToObjectId(hBlockReference, db);
			BlockReference blr = (BlockReference) tr.GetObject(bloid, OpenMode.ForWrite);
			// Get the AttributeDefinition object of the entity referenced by 'hAttributeDefinition'
			ObjectId adfid = DatabaseServices.HandleToObjectId(hAttributeDefinition, db);
			AttributeDefinition adf = (AttributeDefinition) tr.GetObject(adfid, OpenMode.ForWrite);

			AttributeReference ar = new AttributeReference();
			ar.SetDatabaseDefaults();
			// SetAttributeFromBlock copies the definition's properties into the reference's
			// coordinate system. The position, tag and text are then set explicitly, and
			// AdjustAlignment recomputes the text alignment for the new values.
			ar.SetAttributeFromBlock(adf, blr.BlockTransform);
			ar.Position = adf.Position.TransformBy(blr.BlockTransform);
			ar.Tag = attr_tag;
			ar.TextString = attr_value;
			ar.AdjustAlignment(db);
			// The attribute is appended to the reference's collection before it is registered with
			// the transaction.
			blr.AttributeCollection.AppendAttribute(ar);
			tr.AddNewlyCreatedDBObject(ar, true);

			return DatabaseServices.ObjectIdToHandle(ar.ObjectId);
		}
	}
}
