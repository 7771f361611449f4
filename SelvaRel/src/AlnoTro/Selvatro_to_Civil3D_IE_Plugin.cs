using System;
using System.EnterpriseServices;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using SelvaRel;
using WelneNix;

namespace AlnoTro
{
  /// <summary> Polyline class. </summary>
  public class Polyline
  {
    /// <summary> Create a polyline or a 3D polyline and return its object ID as a handle string. </summary>
    public static string Create(int hSession, string name, string layer_name, bool use3d)
    {
      // All work runs inside the session's current transaction, which is never committed here. The
      // new objects persist only once that transaction is committed.
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      // Open the Block table for read
      BlockTable acBlkTbl;
      acBlkTbl = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);

      // Open the Block table record Model space for write
      BlockTableRecord acBlkTblRec;
      acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

      // Create an empty polyline or 3D polyline
      Curve acPoly;
      if (!use3d)
        acPoly = new Autodesk.AutoCAD.DatabaseServices.Polyline();
      else
        acPoly = new Polyline3d();

      // Defaults from the drawing are applied first, so the layer and any explicit settings below
      // override them.
      acPoly.SetDatabaseDefaults();

      // Add the new object to the block table record and the transaction
      ObjectId id = acBlkTblRec.AppendEntity(acPoly);
      tr.AddNewlyCreatedDBObject(acPoly, true);

      // assign to layer
      ObjectId layerObjId = DatabaseServices.CreateOrReturnLayer(layer_name, db, tr);
      acPoly.LayerId = layerObjId;

      // graphics flush if 3d
      if (use3d)
        HostApplicationServices.WorkingDatabase.TransactionManager.QueueForGraphicsFlush();

      // The result is the handle string of the new entity, which AddPoint, SetColor, SetStyle and
      // SetWidth take back as their id.
      return DatabaseServices.ObjectIdToHandle(id);
    }

    public static string Create(int hSession, string name, string layer_name, int color, int style, int width, bool use3d)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      // Open the Block table for read
      BlockTable acBlkTbl;
      acBlkTbl = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);

      // Open the Block table record Model space for write
      BlockTableRecord acBlkTblRec;
      acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

      // Create an empty polyline or 3D polyline
      Curve acPoly;
      if (!use3d)
        acPoly = new Autodesk.AutoCAD.DatabaseServices.Polyline();
      else
        acPoly = new Polyline3d();

      // Defaults from the drawing are applied first, so the layer, colour, linetype and weight set
      // below override them.
      acPoly.SetDatabaseDefaults();

      // Add the new object to the block table record and the transaction
      ObjectId id = acBlkTblRec.AppendEntity(acPoly);
      tr.AddNewlyCreatedDBObject(acPoly, true);

      // assign to layer
      ObjectId layerObjId = DatabaseServices.CreateOrReturnLayer(layer_name, db, tr);
      acPoly.LayerId = layerObjId;

      // assign color
      if (color >= 0)
      {
        System.Drawing.Color system_color = WelneNix.Conversions.ConvertFromWin32Color(color);
        acPoly.Color = Autodesk.AutoCAD.Colors.Color.FromColor(system_color);
      }
      else
      {
        // set color to ByLayer
        acPoly.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(ColorMethod.ByLayer, 256);
      }

      // assign style
      if (style >= 0)
      {
        // open line type table for write
        LinetypeTable lineTypeTable = (LinetypeTable)db.TransactionManager.GetObject(db.LinetypeTableId, OpenMode.ForWrite, false);
        string lineTypeStr = LineTypeToString(style);
        // If no record matches and none is created, as for style 0, the entity keeps the linetype
        // given by SetDatabaseDefaults.
        if (lineTypeTable.Has(lineTypeStr))
        {
          // line type exists
          ObjectId ltypeObjId = lineTypeTable[lineTypeStr];
          // assign line style
          acPoly.LinetypeId = ltypeObjId;
        }
        else
        {
          // line type does not exist yet; attempt to create it
          ObjectId lTypeObjId = CreateStandardLineStyle(style, lineTypeTable, tr);
          // assign line style if line type available
          if (!lTypeObjId.IsNull)
            acPoly.LinetypeId = lTypeObjId;
        }
      }
      else
      {
        // set line type to ByLayer
        acPoly.Linetype = "BYLAYER";
      }

      // assign width
      if (width >= 0)
      {
        acPoly.LineWeight = WelneNix.Conversions.LineWeightFromPixels(width);
      }
      else
      {
        // set line weight to ByLayer
        acPoly.LineWeight = LineWeight.ByLayer;
      }

      // graphics flush if 3d
      if (use3d)
        HostApplicationServices.WorkingDatabase.TransactionManager.QueueForGraphicsFlush();

      return DatabaseServices.ObjectIdToHandle(id);
    }

    public static string AddPoint(int hSession, string id, double n, double e, double h, double bulge)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      ObjectId objId = DatabaseServices.HandleToObjectId(id, db);

      string h_vertex = string.Empty;
      try
      {
        // The handle may name either a 2D or a 3D polyline. The 2D cast is tried first, and an
        // InvalidCastException sends the call to the 3D branch. Any other entity type makes the
        // second cast throw out of this method.
        Autodesk.AutoCAD.DatabaseServices.Polyline pl = (Autodesk.AutoCAD.DatabaseServices.Polyline)tr.GetObject(objId, OpenMode.ForWrite);

        // Easting is X and northing is Y, so n=5000 and e=2000 give the point (2000, 5000). The
        // height h is dropped for a 2D polyline.
        Point2d acPt = new Point2d(e, n);
        // Inserting at NumberOfVertices appends after the last vertex. The bulge applies to the
        // segment that starts at this vertex, and start and end widths are zero.
        pl.AddVertexAt(pl.NumberOfVertices, acPt, bulge, 0.0, 0.0);
      }
      catch (InvalidCastException)
      {
        Polyline3d acPl = (Polyline3d)tr.GetObject(objId, OpenMode.ForWrite);

        // In 3D the bulge is not used and h becomes Z, so only straight segments are built here.
        Point3d acPt = new Point3d(e, n, h);
        PolylineVertex3d vertex = new PolylineVertex3d(acPt);
        // The vertex has to be owned by the polyline before it is registered with the transaction,
        // so AppendVertex comes first.
        acPl.AppendVertex(vertex);
        tr.AddNewlyCreatedDBObject(vertex, true);

        h_vertex = DatabaseServices.ObjectIdToHandle(vertex.ObjectId);
      }
      // Only a 3D polyline yields a vertex handle. For a 2D polyline the result stays empty,
      // because its vertices are not separate database objects.
      return h_vertex;
    }

    public static string SetColor(int hSession, string id, int color)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      ObjectId objId = DatabaseServices.HandleToObjectId(id, db);

      // Polylines, 3D polylines and arcs all derive from Curve, so these setters accept the
      // handles returned by the Polyline and Arc Create methods. A block reference handle fails
      // this cast.
      Curve acPoly = (Curve)tr.GetObject(objId, OpenMode.ForWrite);

      // assign color
      System.Drawing.Color system_color = WelneNix.Conversions.ConvertFromWin32Color(color);
      acPoly.Color = Autodesk.AutoCAD.Colors.Color.FromColor(system_color);

      return string.Empty;
    }

    public static string SetStyle(int hSession, string id, int style)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      ObjectId objId = DatabaseServices.HandleToObjectId(id, db);

      Curve acPoly = (Curve)tr.GetObject(objId, OpenMode.ForWrite);

      // get list of existing line types; if a type with the
      // same name exists, simply associate the object with it
      LinetypeTable lineTypeTable = (LinetypeTable)db.TransactionManager.GetObject(db.LinetypeTableId, OpenMode.ForWrite, false);
      string lineTypeStr = LineTypeToString(style);
      if (lineTypeTable.Has(lineTypeStr))
      {
        // line type exists; get object ID
        ObjectId ltypeObjId = lineTypeTable[lineTypeStr];
        // assign line style
        acPoly.LinetypeId = ltypeObjId;
      }
      else
      {
        // line type does not exist yet
        ObjectId ltypeObjId = CreateStandardLineStyle(style, lineTypeTable, tr);
        // assign line style if line type available
        if (!ltypeObjId.IsNull)
          acPoly.LinetypeId = ltypeObjId;
      }
      return string.Empty;
    }

    public static string SetWidth(int hSession, string id, int width)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      ObjectId objId = DatabaseServices.HandleToObjectId(id, db);

      Curve acPoly = (Curve)tr.GetObject(objId, OpenMode.ForWrite);

      // convert width in pixels to line weight
      acPoly.LineWeight = WelneNix.Conversions.LineWeightFromPixels(width);

      return string.Empty;
    }

    public static string LineTypeToString(int style)
    {
      // Styles 1 to 4 map to the names that CreateStandardLineStyle registers, and the two
      // switches must stay in step. 0 and any other value map to no named pattern.
      switch (style)
      {
        case 1:
          return "SELVATRO_DASHED";
        case 2:
          return "SELVATRO_DOTTED";
        case 3:
          return "SELVATRO_DASHDOTTED";
        case 4:
          return "SELVATRO_DASHDOTDOTTED";
        case 0:
        default:
          return "";
      }
    }

    /// <summary> Create a non-continuous line type. </summary>
    public static ObjectId CreateStandardLineStyle(int style, LinetypeTable ltt, Transaction trans)
    {
      // Style 0 is continuous and needs no pattern. The null result tells callers to leave the
      // linetype unchanged.
      if (style == 0) // continuous
        return ObjectId.Null;

      // non-continuous line type - not present
      LinetypeTableRecord newLineType = new LinetypeTableRecord();

      // set pattern
      switch (style)
      {
        case 1:
          newLineType.AsciiDescription = "Dashed __ __ __ __ __ __ __ __ __ __ __ __ __ __ __ __";
          // The pattern length is the sum of the absolute dash lengths: 0.5 drawn plus a 0.25 gap
          // gives 0.75. Positive lengths draw, negative lengths leave a gap, and zero draws a dot.
          newLineType.PatternLength = 0.75;
          // NumDashes is set before SetDashLengthAt so that the dash indices used below exist.
          newLineType.NumDashes = 2;
          newLineType.SetDashLengthAt(0, 0.5);
          newLineType.SetDashLengthAt(1, -0.25);
          break;
        case 3:
          newLineType.AsciiDescription = "DashDotted _ . _ . _ . _ . _ . _ . _ . _ . _";
          // A 0.10 dash, a 0.05 gap, a dot and a 0.05 gap give 0.20.
          newLineType.PatternLength = 0.20;
          newLineType.NumDashes = 4;
          newLineType.SetDashLengthAt(0, 0.10);
          newLineType.SetDashLengthAt(1, -0.05);
          newLineType.SetDashLengthAt(2, 0.0);
          newLineType.SetDashLengthAt(3, -0.05);
          break;
        case 4:
          newLineType.AsciiDescription = "DashDotDotted _ . . _ . . _ . . _ . . _ . . _";
          // A 0.10 dash and three 0.05 gaps, with two dots between them, give 0.25.
          newLineType.PatternLength = 0.25;
          newLineType.NumDashes = 6;
          newLineType.SetDashLengthAt(0, 0.10);
          newLineType.SetDashLengthAt(1, -0.05);
          newLineType.SetDashLengthAt(2, 0.0);
          newLineType.SetDashLengthAt(3, -0.05);
          newLineType.SetDashLengthAt(4, 0.0);
          newLineType.SetDashLengthAt(5, -0.05);
          break;
        case 2:
          newLineType.AsciiDescription = "Dotted . . . . . . . . . . . . . . . . . . . .";
          // A dot followed by a 0.1 gap gives 0.1.
          newLineType.PatternLength = 0.1;
          newLineType.NumDashes = 2;
          newLineType.SetDashLengthAt(0, 0);
          newLineType.SetDashLengthAt(1, -0.1);
          break;
      }

      // set name
      string lineTypeStr = LineTypeToString(style);
      // The name is set before the record is added, because the table is keyed by name and later
      // Has lookups use this same string from LineTypeToString.
      newLineType.Name = lineTypeStr;

      // register with line type table
      ObjectId resultId = ltt.Add(newLineType);
      trans.AddNewlyCreatedDBObject(newLineType, true);

      return resultId;
    }
  }

  /// <summary> Layer class. </summary>
  public class Layer
  {
    public static string Create(int hSession, string name)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      ObjectId layerObjId = DatabaseServices.CreateOrReturnLayer(name, db, tr);

      // The handle returned is that of the layer table record.
      return DatabaseServices.ObjectIdToHandle(layerObjId);
    }

    public static string Create(int hSession, string name, int color, int line_style, int line_width, int point_symbol,
                                int area_fill_style, int area_transparency)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      ObjectId layerObjId = DatabaseServices.CreateOrReturnLayer(name, db, tr);

      LayerTableRecord ltr = (LayerTableRecord)tr.GetObject(layerObjId, OpenMode.ForWrite);

      // set line color
      System.Drawing.Color system_color = WelneNix.Conversions.ConvertFromWin32Color(color);
      ltr.Color = Autodesk.AutoCAD.Colors.Color.FromColor(system_color);

      // open line type table for write
      LinetypeTable lineTypeTable = (LinetypeTable)db.TransactionManager.GetObject(db.LinetypeTableId, OpenMode.ForWrite, false);
      string lineTypeStr = Polyline.LineTypeToString(line_style);
      // If no record matches and none is created, as for style 0, the layer keeps its current
      // linetype.
      if (lineTypeTable.Has(lineTypeStr))
      {
        // line type already exists
        ObjectId ltypeObjId = lineTypeTable[lineTypeStr];
        // set line type
        ltr.LinetypeObjectId = ltypeObjId;
      }
      else
      {
        // line type does not exist yet
        ObjectId ltypeObjId = Polyline.CreateStandardLineStyle(line_style, lineTypeTable, tr);
        // set line type if line type available
        if (!ltypeObjId.IsNull)
          ltr.LinetypeObjectId = ltypeObjId;
      }

      ltr.LineWeight = WelneNix.Conversions.LineWeightFromPixels(line_width);

      return DatabaseServices.ObjectIdToHandle(layerObjId);
    }
  }

  /// <summary> Arc class. </summary>
  public class Arc
  {
    /// <summary> Create a plain arc and return its object ID as a handle string. </summary>
    public static string Create(int hSession, string name, string layer_name, double n, double e, double h,
                                double radius, double startAngle, double endAngle)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      // Open the Block table for read
      BlockTable acBlkTbl;
      acBlkTbl = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);

      // Open the Block table record Model space for write
      BlockTableRecord acBlkTblRec;
      acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

      // Easting becomes X, northing Y and height Z, so n=5000, e=2000, h=10 give (2000, 5000, 10).
      Point3d centerPt = new Point3d(e, n, h);
      // Start and end angles are in radians, counterclockwise from the X axis.
      Curve acCrv = new Autodesk.AutoCAD.DatabaseServices.Arc(centerPt, radius, startAngle, endAngle);
      acCrv.SetDatabaseDefaults();

      // Add the new object to the block table record and the transaction
      ObjectId id = acBlkTblRec.AppendEntity(acCrv);
      tr.AddNewlyCreatedDBObject(acCrv, true);

      // assign to layer
      ObjectId layerObjId = DatabaseServices.CreateOrReturnLayer(layer_name, db, tr);
      acCrv.LayerId = layerObjId;

      return DatabaseServices.ObjectIdToHandle(id);
    }

    /// <summary> Create a plain arc with color, style, and width and return its object ID as a handle string. </summary>
    public static string Create(int hSession, string name, string layer_name, double n, double e, double h,
                                double radius, double startAngle, double endAngle, int color, int style, int width)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      // Open the Block table for read
      BlockTable acBlkTbl;
      acBlkTbl = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);

      // Open the Block table record Model space for write
      BlockTableRecord acBlkTblRec;
      acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

      Point3d centerPt = new Point3d(e, n, h);
      // Start and end angles are in radians, counterclockwise from the X axis.
      Curve acCrv = new Autodesk.AutoCAD.DatabaseServices.Arc(centerPt, radius, startAngle, endAngle);
      acCrv.SetDatabaseDefaults();

      // Add the new object to the block table record and the transaction
      ObjectId id = acBlkTblRec.AppendEntity(acCrv);
      tr.AddNewlyCreatedDBObject(acCrv, true);

      // assign to layer
      ObjectId layerObjId = DatabaseServices.CreateOrReturnLayer(layer_name, db, tr);
      acCrv.LayerId = layerObjId;

      // assign color
      if (color >= 0)
      {
        System.Drawing.Color system_color = WelneNix.Conversions.ConvertFromWin32Color(color);
        acCrv.Color = Autodesk.AutoCAD.Colors.Color.FromColor(system_color);
      }
      else
      {
        // set color to ByLayer
        acCrv.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(ColorMethod.ByLayer, 256);
      }

      // assign style
      if (style >= 0)
      {
        // open line type table for write
        LinetypeTable lineTypeTable = (LinetypeTable)db.TransactionManager.GetObject(db.LinetypeTableId, OpenMode.ForWrite, false);
        string lineTypeStr = Polyline.LineTypeToString(style);
        if (lineTypeTable.Has(lineTypeStr))
        {
          // line type exists
          ObjectId ltypeObjId = lineTypeTable[lineTypeStr];
          // assign line style
          acCrv.LinetypeId = ltypeObjId;
        }
        else
        {
          // line type does not exist yet; attempt to create it
          ObjectId lTypeObjId = Polyline.CreateStandardLineStyle(style, lineTypeTable, tr);
          // assign line style if line type available
          if (!lTypeObjId.IsNull)
            acCrv.LinetypeId = lTypeObjId;
        }
      }
      else
      {
        // set line type to ByLayer
        acCrv.Linetype = "BYLAYER";
      }

      // assign width
      if (width >= 0)
      {
        acCrv.LineWeight = WelneNix.Conversions.LineWeightFromPixels(width);
      }
      else
      {
        // set line weight to ByLayer
        acCrv.LineWeight = LineWeight.ByLayer;
      }

      return DatabaseServices.ObjectIdToHandle(id);
    }
  }

  /// <summary> Special class for creating proper Topsurv circle and arc blocks. </summary>
  public class TopsurvArcBlock
  {
    /// <summary> Create a Topsurv arc or circle block with color, style, and width. </summary>
    public static string Create(int hSession, string name, string layer_name, double n, double e, double h,
                                double radius, double startAngle, double endAngle, int color, int style, int width,
                                out string hLine)
    {
      Civil3DSession session = Civil3DSessions.GetSession(hSession);
      Database db = session.CurrentDatabase;
      Transaction tr = session.CurrentTransaction;

      Point3d centerPt = new Point3d(e, n, h);
      // Open the Block table for write
      BlockTable acBlkTbl;
      // Opened for write because a new block definition is added to it.
      acBlkTbl = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);

      // create block
      BlockTableRecord btr = new BlockTableRecord();
      // The block table rejects a duplicate name, so each call needs a name not yet used in the
      // drawing.
      btr.Name = name;
      btr.Origin = centerPt;
      // Add the new block to the block table
      ObjectId objId = acBlkTbl.Add(btr);
      tr.AddNewlyCreatedDBObject(btr, true);

      // add arc to block
      Curve acCrv = new Autodesk.AutoCAD.DatabaseServices.Arc(centerPt, radius, startAngle, endAngle);
      acCrv.SetDatabaseDefaults();

      // Add the new object to the block table record and the transaction
      ObjectId id = btr.AppendEntity(acCrv);
      tr.AddNewlyCreatedDBObject(acCrv, true);

      // create block reference
      BlockTableRecord acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
      // The arc sits at centerPt inside a block whose origin is centerPt, and the reference is
      // inserted at centerPt. The two offsets cancel, so the arc appears at (e, n, h) in model
      // space.
      BlockReference acBlkRef = new BlockReference(centerPt, objId);
      // attach block reference to the modelspace
      acBlkTblRec.AppendEntity(acBlkRef);
      tr.AddNewlyCreatedDBObject(acBlkRef, true);

      // assign to layer
      ObjectId layerObjId = DatabaseServices.CreateOrReturnLayer(layer_name, db, tr);
      // The layer goes on the block reference, while colour, linetype and line weight below go on
      // the arc inside the definition.
      acBlkRef.LayerId = layerObjId;

      // assign color
      if (color >= 0)
      {
        System.Drawing.Color system_color = WelneNix.Conversions.ConvertFromWin32Color(color);
        acCrv.Color = Autodesk.AutoCAD.Colors.Color.FromColor(system_color);
      }
      else
      {
        // set color to ByLayer
        acCrv.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(ColorMethod.ByLayer, 256);
      }

      // assign style
      if (style >= 0)
      {
        // open line type table for write
        LinetypeTable lineTypeTable = (LinetypeTable)db.TransactionManager.GetObject(db.LinetypeTableId, OpenMode.ForWrite, false);
        string lineTypeStr = Polyline.LineTypeToString(style);
        if (lineTypeTable.Has(lineTypeStr))
        {
          // line type exists
          ObjectId ltypeObjId = lineTypeTable[lineTypeStr];
          // assign line style
          acCrv.LinetypeId = ltypeObjId;
        }
        else
        {
          // line type does not exist yet; attempt to create it
          ObjectId lTypeObjId = Polyline.CreateStandardLineStyle(style, lineTypeTable, tr);
          // assign line style if line type available
          if (!lTypeObjId.IsNull)
            acCrv.LinetypeId = lTypeObjId;
        }
      }
      else
      {
        // set line type to ByLayer
        acCrv.Linetype = "BYLAYER";
      }

      // assign width
      if (width >= 0)
      {
        acCrv.LineWeight = WelneNix.Conversions.LineWeightFromPixels(width);
      }
      else
      {
        // set line weight to ByLayer
        acCrv.LineWeight = LineWeight.ByLayer;
      }

      // return line and block reference
      hLine = DatabaseServices.ObjectIdToHandle(id);
      // The return value is the block reference handle, and hLine carries the handle of the arc
      // inside the block.
      return DatabaseServices.ObjectIdToHandle(acBlkRef.ObjectId);
    }
  }
}
