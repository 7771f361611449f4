/*
 * Creates drawing objects for imported survey data inside a session's current database and
 * transaction, and returns each new object's handle as a string. Most methods look up a
 * Civil3DSession by its integer id and work inside its CurrentTransaction, so new objects are
 * committed or rolled back together with the caller's transaction. TopsurvPolylineBlock makes a
 * new block definition holding an empty polyline, and in one overload a label, then inserts a
 * reference to it at the point; Text and Point add MText and DBPoint objects straight to model
 * space. InfoLayers and CarlsonPointBlock share static state: CarlsonPointBlock.CreateDefinitions
 * must run first to build the info layers, a point block definition and its attribute definitions,
 * and Create later reads those stored handles. Utility finds a reference's block definition,
 * regenerates the active drawing and logs exceptions.
 */
using System;
using System.IO;
using System.Diagnostics;


using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;

using Autodesk.AutoCAD.ApplicationServices;

using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

using Autodesk.AECC.Interop.UiLand;
using Autodesk.AECC.Interop.Land;

using    WelneNix;
using    SelvaRel;

namespace AlnoTro
{
     public class TopsurvPolylineBlock
     {
         /// <summary>
         /// Survey order is north, east, height, and it maps to X=e, Y=n, Z=h. For example, n=5000,
         /// e=2000, h=10 gives the point (2000, 5000, 10). Returns the handle of the block
         /// reference and puts the handle of the polyline inside the definition in hLine.
         /// </summary>
         public static String Create(int hSession, String name, String layer_name, double n, double e, double h, bool use3d, out String hLine)
         {
             Civil3DSession cs = Civil3DSessions.GetSession(hSession);

             Database         db    = cs.CurrentDatabase;
             Transaction     trans  = cs.CurrentTransaction;

             Point3d point = new Point3d(e, n, h);

             BlockTable             btab  = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
             BlockTableRecord       btr   = new BlockTableRecord();
             btr.Name = name;
             // The block's base point equals the insertion point, so the reference adds no offset.
             // Geometry stored in the definition in world coordinates therefore shows up at the
             // same world position.
             btr.Origin = point;

             ObjectId btr_id = btab.Add(btr);
             // Registers the new record with the transaction so it is committed or rolled back
             // along with it; the same is done for each new object below.
             trans.AddNewlyCreatedDBObject(btr, true);

             // Curve is the common base of both polyline kinds, so the code after this works on
             // either. use3d picks a Polyline3d, whose vertices each carry their own Z, instead of
             // a 2D Polyline.
             Curve line;
             if (use3d == true) 
             { 
                  line = new Polyline3d();
             }
             else
             {    line = new Autodesk.AutoCAD.DatabaseServices.Polyline(); }

             // Takes layer, color, linetype and similar properties from the drawing's current
             // settings. In this overload nothing overrides them later, so the polyline stays on
             // the current layer and only the reference gets layer_name.
             line.SetDatabaseDefaults();
             ObjectId polyline_id = btr.AppendEntity(line);
             trans.AddNewlyCreatedDBObject(line, true);

             // Model space must be opened for write so the new reference can be appended to it.
             BlockTableRecord   acBlkTblRec = (BlockTableRecord)trans.GetObject(btab[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
             BlockReference blkRef = new BlockReference(point, btr_id);

             acBlkTblRec.AppendEntity(blkRef);
             trans.AddNewlyCreatedDBObject(blkRef, true);

             // Set the layer for the block reference
             //
             ObjectId         id = DatabaseServices.CreateOrReturnLayer(layer_name, db, trans);
             // Only the block reference is placed on layer_name. CreateOrReturnLayer hands back
             // the existing layer, or a new one when the name is not yet in the drawing.
             blkRef.LayerId = id;

             hLine = DatabaseServices.ObjectIdToHandle(polyline_id);
             return DatabaseServices.ObjectIdToHandle(blkRef.ObjectId);
         }

         /// <summary>
         /// Same as the first overload, plus a name label inside the block and explicit color,
         /// linetype and lineweight on the polyline. A negative color, style or width makes that
         /// property ByLayer.
         /// </summary>
         public static String Create(int hSession, String name, String layer_name, double n, double e, double h, 
                                          int color,int style,int width,bool use3d, out String hLine)
         {
             Civil3DSession cs = Civil3DSessions.GetSession(hSession);

             Database         db    = cs.CurrentDatabase;
             Transaction     trans  = cs.CurrentTransaction;
             // Supplies TextSize and FontDistance for placing the label.
             GlobalSettings gs = cs.CurrentGlobalSettings;

             Point3d point = new Point3d(e, n, h);

             BlockTable             btab  = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
             BlockTableRecord       btr   = new BlockTableRecord();
             btr.Name = name;
             btr.Origin = point;

             ObjectId btr_id = btab.Add(btr);
             trans.AddNewlyCreatedDBObject(btr, true);

             Curve line;

             if (use3d == true) { line = new Polyline3d(); }
             else { line = new Autodesk.AutoCAD.DatabaseServices.Polyline(); }

             line.SetDatabaseDefaults();
             ObjectId polyline_id = btr.AppendEntity(line);
             trans.AddNewlyCreatedDBObject(line, true);

             // Create the layer for the label and the block reference if it does not already exist
             //
             ObjectId         id = DatabaseServices.CreateOrReturnLayer(layer_name, db, trans);

             // Add the Description (label) to the block
             //
             Point3d pnt = new Point3d(e + gs.FontDistance, (n + gs.TextSize + gs.FontDistance), h);
             // The label sits FontDistance to the right of the point and TextSize plus
             // FontDistance above it. For example, TextSize 2, FontDistance 0.5 and a point at
             // e=100, n=200 put it at X=100.5, Y=202.5.
             MText text = new MText();
             text.SetDatabaseDefaults();
             text.Location = pnt;
             // The layer is set by name, which relies on CreateOrReturnLayer above having already
             // made sure it exists.
             text.Layer = layer_name;
             text.Contents = name;
             text.TextHeight = gs.TextSize;

             // Get the current text style in the drawing
             ObjectId curTextStyle = db.Textstyle;
             text.TextStyle = curTextStyle;

             // The label goes into the block definition, not model space, so it moves with the
             // reference.
             btr.AppendEntity(text);
             trans.AddNewlyCreatedDBObject(text, true);

             BlockTableRecord   acBlkTblRec = (BlockTableRecord)trans.GetObject(btab[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
             BlockReference blkRef = new BlockReference(point, btr_id);

             acBlkTblRec.AppendEntity(blkRef);
             trans.AddNewlyCreatedDBObject(blkRef, true);

             // Set the layer for the block reference
             //
             blkRef.LayerId = id;

             // Non-negative values are read as a Win32 color and converted to a true color.
             // Negative values, for example -1, fall to the ByLayer branch.
             if (color >= 0)
             {    
                   line.Color = Color.FromColor(Conversions.ConvertFromWin32Color(color)); 
             }
             else
             {    
                   // In the ByLayer color method, color index 256 stands for ByLayer.
                   line.Color = Color.FromColorIndex(ColorMethod.ByLayer, 256); 
             }

             if (style >= 0)
             {
                // Check linetypes currently available in the drawing 
                // and if we need to append a linestyle from acad.lin.
                LinetypeTable lttb = db.TransactionManager.GetObject(db.LinetypeTableId, OpenMode.ForWrite, false) as LinetypeTable;

                // Turns the numeric style into a linetype name. An entry already in the drawing is
                // reused; otherwise CreateStandardLineStyle is asked to add it to the table.
                String style_name = Polyline.LineTypeToString(style);
                if (lttb.Has(style_name) == true)
                {
                    ObjectId     id_style = lttb[style_name];
                    line.LinetypeId = id_style;
                }
                else
                {
                    ObjectId id_style = Polyline.CreateStandardLineStyle(style, lttb, trans);
                    // A null id means no linetype was added, and the polyline keeps the linetype
                    // it got from SetDatabaseDefaults.
                    if (!id_style.IsNull)
                    { line.LinetypeId = id_style; }
                }
            }
            else
            {    line.Linetype = "BYLAYER"; }

            // A non-negative width is a pixel count converted to the nearest lineweight setting; a
            // negative width means ByLayer.
            if (width >= 0)
            {    line.LineWeight = Conversions.LineWeightFromPixels(width);  }
            else
            {    line.LineWeight = LineWeight.ByLayer;                       }


            hLine = DatabaseServices.ObjectIdToHandle(polyline_id);
             return DatabaseServices.ObjectIdToHandle(blkRef.ObjectId);
         }
     }
    ///////////////////////////////////////////////////////////////////////
    public class Text
    {
        /// <summary>
        /// Adds one MText to model space at row nPos of a text stack next to the point, and returns
        /// its handle. The layer is assigned by name and not created here, so it must already be in
        /// the drawing; for the info layers, InfoLayers.CreateInfoLayers does that.
        /// </summary>
        public static String Write(int hSession, String layer_name,string text, double n, double e, double h, int nPos)
        {
            Civil3DSession         cs = Civil3DSessions.GetSession(hSession);

            Database               db = cs.CurrentDatabase;
            Transaction          trans = cs.CurrentTransaction;
            GlobalSettings            gs= cs.CurrentGlobalSettings;

            // Each row is one text height plus one gap above the one before. With TextSize 2,
            // FontDistance 0.5, n=100 and nPos=2, Y is 100 + 2.5*2 = 105, and X is e + 0.5.
            Point3d                 pnt = new Point3d(e + gs.FontDistance, n + (gs.TextSize + gs.FontDistance) * nPos, h);
            MText                mtext = new MText();
            // Get the current text style in the drawing
            ObjectId  curTextStyle = db.Textstyle;

            mtext.SetDatabaseDefaults();
            mtext.Location = pnt;
            mtext.Layer = layer_name;
            mtext.Contents = text;
            mtext.TextHeight = gs.TextSize;
            mtext.TextStyle = curTextStyle;
            
            // The block table is only read to find model space; model space itself is opened for
            // write to take the new text.
            BlockTable           btab = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord       btr = trans.GetObject(btab[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            ObjectId textId = btr.AppendEntity(mtext);
            trans.AddNewlyCreatedDBObject(mtext,   true);

            String hEntity;
            hEntity = DatabaseServices.ObjectIdToHandle(textId);
            return hEntity;
        }
        ////////////////////////////////////////////////////////////////////////
        private static void WriteInfoText(int hSession, InfoLayer layer, string text, double n, double e, double h)
        {
            // The layer's Index is the row number, so each info layer's text gets its own line in
            // the stack.
            Text.Write(hSession, layer.LayerName, text, n, e, h, layer.Index);
        }
        /// <summary>
        /// Writes name, elevation, code/style and attributes as four stacked texts, each on its own
        /// info layer. With the four InfoLayers instances built in declaration order, they fill
        /// rows 0 to 3 from the point upward.
        /// </summary>
        public static void WriteInfoText(int hSession, string name, string elevation, string codestyle, string attributes, double n, double e, double h)
        {
            WriteInfoText(hSession, InfoLayers.NameLayer, name, n, e, h);
            WriteInfoText(hSession, InfoLayers.ElevationLayer, elevation, n, e, h);
            WriteInfoText(hSession, InfoLayers.CodeStyleLayer, codestyle, n, e, h);
            WriteInfoText(hSession, InfoLayers.AttributesLayer, attributes, n, e, h);
        }
    }
    ///////////////////////////////////////////////////////////////////////
    public class Point
    {
        /// <summary>
        /// Adds a DBPoint at (e, n, h) to model space on layer_name, creating the layer if needed,
        /// and returns the point's handle.
        /// </summary>
        public static String Create(int hSession, String layer_name, double n, double e, double h)
        {
            Civil3DSession cs = Civil3DSessions.GetSession(hSession);

            Database      db = cs.CurrentDatabase;
            Transaction  trans = cs.CurrentTransaction;

            Point3d p3d = new Point3d(e, n, h);
            DBPoint pt = new DBPoint(p3d);

            BlockTable             btab = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord       btr = trans.GetObject(btab[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
            ObjectId id = DatabaseServices.CreateOrReturnLayer(layer_name, db, trans);
            pt.LayerId = id;

            ObjectId ptId = btr.AppendEntity(pt);
            trans.AddNewlyCreatedDBObject(pt, true);
 
            String hEntity;
            hEntity = DatabaseServices.ObjectIdToHandle(ptId);

            return hEntity;
        }
    }

    ///////////////////////////////////////////////////////////////////////
    public class InfoLayer
    {
        /// <summary>
        /// One counter shared by every InfoLayer. It only increases, so each instance keeps the
        /// value it drew when it was constructed.
        /// </summary>
        static int InfoLayerIndex = 0;		

	    public InfoLayer(String layer_name,short layer_color,String attr_name,String attr_tag)
        {
	        LayerName = layer_name;		
	        LayerColor = layer_color;		
	        AttrName = attr_name;		
	        AttrTag = attr_tag;
		
	        // Post-increment: the first instance gets 0 and the next one gets 1.
	        Index   = InfoLayerIndex++;
    }

	    public String LayerName {get; private set;}
	    public short  LayerColor {get; private set;}
	    public String AttrName {get; private set;}
	    /// <summary>
	    /// The tag is passed as the attribute tag when CarlsonPointBlock fills in a reference's
	    /// attributes.
	    /// </summary>
	    public String AttrTag {get; private set;} 
	    public int Index { get; private set;}
    }

    public static class InfoLayers
    {
          /// <summary>
          /// Static initializers run in declaration order, so these get indices 0, 1, 2 and 3. That
          /// sets both the row order in Text.WriteInfoText and the order of the attribute
          /// definitions.
          /// </summary>
          public static InfoLayer NameLayer = new InfoLayer("pntno", 3, "POINT NUMBER", "PT#");
          public static InfoLayer ElevationLayer = new InfoLayer("pntelev", 2, "ELEVATION:", "ELEV2");
          public static InfoLayer CodeStyleLayer = new InfoLayer("pntdesc", 1, "DESCRIPTION:", "DESC2");
          public static InfoLayer AttributesLayer = new InfoLayer("pntattrs", 6, "ATTRIBUTES:", "P_ATTRS");
    
	      /// <summary>
	      /// Sets the ACI color on every call. A layer that already existed with the same name
	      /// therefore has its color overwritten.
	      /// </summary>
	      private static void CreateInfoLayer(InfoLayer il, Database db, Transaction trans)
	      {
		        // Check to ensure the layer doesn't already exist
		        ObjectId id = DatabaseServices.CreateOrReturnLayer(il.LayerName, db, trans);
		        LayerTableRecord ltr = trans.GetObject(id, OpenMode.ForWrite) as LayerTableRecord;
		        ltr.Color = Color.FromColorIndex(ColorMethod.ByAci, il.LayerColor);
	      }

          /// <summary>
          /// Both the database and the transaction come from the same session, so the layers are
          /// created in the caller's open transaction.
          /// </summary>
          public static void CreateInfoLayers(int hSession)
          {  
               Database db = Civil3DSessions.GetSession(hSession).CurrentDatabase;
               Transaction trans = Civil3DSessions.GetSession(hSession).CurrentTransaction;

               CreateInfoLayer(NameLayer, db, trans);
               CreateInfoLayer(ElevationLayer, db, trans);
               CreateInfoLayer(CodeStyleLayer, db, trans);
               CreateInfoLayer(AttributesLayer, db, trans);
          }
     }
    ///////////////////////////////////////////////////////////////////////
    public class CarlsonPointBlock
     {
         /// <summary>
         /// Handles stored as strings are shared by all later Create calls. They stay empty until
         /// CreateDefinitions has run.
         /// </summary>
         public static string AttrDefName= string.Empty;
         public static string AttrDefElevation= string.Empty;
         public static string AttrDefCodeStyle= string.Empty;
         public static string AttrDefAttributes= string.Empty;

         public static string BlockDefinition = string.Empty;

         /// <summary>
         /// The block definition is made before the attribute definitions because its handle is
         /// passed to each of them. Each call makes a new definition ("Block", "Block1", and so on)
         /// and replaces every stored handle, so later Create calls use the newest set.
         /// </summary>
         public static void CreateDefinitions(int hSession)
         {
               InfoLayers.CreateInfoLayers(hSession);

               BlockDefinition = CreateBlockDefinition(hSession);

               AttrDefName       = Attributes.CreateAttributeDefinition(
                                     hSession, 
                                     BlockDefinition, 
                                     InfoLayers.NameLayer);
               AttrDefElevation  = Attributes.CreateAttributeDefinition(
                                     hSession, 
                                     BlockDefinition, 
                                     InfoLayers.ElevationLayer);
               AttrDefCodeStyle  = Attributes.CreateAttributeDefinition(
                                     hSession, 
                                     BlockDefinition, 
                                     InfoLayers.CodeStyleLayer);
               AttrDefAttributes = Attributes.CreateAttributeDefinition(
                                     hSession, 
                                     BlockDefinition, 
                                     InfoLayers.AttributesLayer);
         }

         /// <summary>
         /// Inserts a reference to the stored point block at (e, n, h) on layer_name and fills in
         /// the name, elevation and code attributes. CreateDefinitions must have run in this
         /// drawing first so the stored handles point to real objects.
         /// </summary>
         public static String Create(int hSession, String name, String layer_name, double n, double e, double h,
                                     String elevation_string, String code_record)
         {
             Civil3DSession cs = Civil3DSessions.GetSession(hSession);

             Database        db = cs.CurrentDatabase;
             Transaction    trans = cs.CurrentTransaction;

             Point3d point = new Point3d(e, n, h);
             String block_definition = BlockDefinition;
             ObjectId block_id = DatabaseServices.HandleToObjectId(block_definition, db);

             BlockTable btab = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
             BlockTableRecord   acBlkTblRec = trans.GetObject(btab[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
             BlockReference blkRef = new BlockReference(point, block_id);

             ObjectId pnt_id = acBlkTblRec.AppendEntity(blkRef);
             trans.AddNewlyCreatedDBObject(blkRef, true);

             String hEntity;
             // The handle is taken before the attributes are added because CreateAttribute finds
             // the reference through this handle.
             hEntity = DatabaseServices.ObjectIdToHandle(pnt_id);

             // Set the layer for the block reference
             //
             ObjectId id = DatabaseServices.CreateOrReturnLayer(layer_name, db, trans);
             blkRef.LayerId = id;

             // Assign the Attributes
             //

             Attributes.CreateAttribute(hSession, hEntity, AttrDefName, InfoLayers.NameLayer.AttrTag, name, n, e, h);
             Attributes.CreateAttribute(hSession, hEntity, AttrDefElevation, InfoLayers.ElevationLayer.AttrTag, elevation_string, n, e, h);
             Attributes.CreateAttribute(hSession, hEntity, AttrDefCodeStyle, InfoLayers.CodeStyleLayer.AttrTag, code_record, n, e, h);

             return hEntity;
         }

        /// <summary>
        /// The definition has its base at the origin and holds one DBPoint at the origin. Every
        /// reference therefore shows a point exactly at its insertion point.
        /// </summary>
        private static string CreateBlockDefinition(int hSession)
        {
            Civil3DSession cs = Civil3DSessions.GetSession(hSession);
            Database db = cs.CurrentDatabase;
            Transaction trans = cs.CurrentTransaction;

            Point3d point = new Point3d(0, 0, 0);

            BlockTable btab = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
            BlockTableRecord btr = new BlockTableRecord();
            // A drawing that holds a "Block" already, from an earlier call or of its own, gets the
            // next free name: "Block1", "Block2" and so on.
            string block_name = "Block";
            for (int i = 1; btab.Has(block_name); i++)
            {
                block_name = "Block" + i;
            }
            btr.Name = block_name;
            btr.Origin = point;
            
            ObjectId btr_id = btab.Add(btr);
            trans.AddNewlyCreatedDBObject(btr, true);

            DBPoint pnt = new DBPoint(point);

            btr.AppendEntity(pnt);
            trans.AddNewlyCreatedDBObject(pnt, true);

            return DatabaseServices.ObjectIdToHandle(btr_id);
        }

     }
    ///////////////////////////////////////////////////////////////////////
    public class Utility
    {
        /// <summary>
        /// Goes from the reference's handle to its ObjectId, opens it, and returns the handle of
        /// the block definition it uses. If the handle is not a block reference, the cast yields
        /// null and reading BlockTableRecord throws.
        /// </summary>
        public static string GetBlockIdFromBlockReference(int hSession, string hBlockReference)
        {
            Civil3DSession cs = Civil3DSessions.GetSession(hSession);

            Database db = cs.CurrentDatabase;
            Transaction trans = cs.CurrentTransaction;

            ObjectId objId = DatabaseServices.HandleToObjectId(hBlockReference, db);
            BlockReference blkRef = trans.GetObject(objId, OpenMode.ForWrite) as BlockReference;

            return DatabaseServices.ObjectIdToHandle(blkRef.BlockTableRecord);
        }
        /////////////////////////////////////////////////////////////////////////
        public static void Regen(int hSession)
        {
	     // Refreshes the application window, then the active document's editor view, then
	     // regenerates that document. It acts on whichever document is active.
	     Autodesk.AutoCAD.ApplicationServices.Application.UpdateScreen();
	     Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.UpdateScreen();
	     Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.Regen();
        }
        /// <summary>
        /// Sends the stack trace and message to the Trace listeners and appends the same text to a
        /// log file in the user's temp folder. Opening the writer in append mode creates the file
        /// if it is missing and keeps earlier entries.
        /// </summary>
        public static void TraceExceptionMessage(System.Exception ex)
        {
              var message = ">Exception thrown, \nStack trace : " + ex.StackTrace + "\nMessage : " + ex.Message;
              Trace.WriteLine(message);

              var logPath = Path.Combine(Path.GetTempPath(), "SelvatroToCivil3dLog.txt");
              StreamWriter sw = new StreamWriter(logPath, true);
              sw.WriteLine(message);
              sw.Close();
        }
    }
}
