// Stand-in for the AutoCAD managed drawing API (Autodesk.AutoCAD.DatabaseServices). It keeps the
// drawing's objects in memory and what the code sets on them, and draws nothing. A transaction
// disposed without Commit takes the objects it created out of the drawing again.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// AutoCAD's OpenMode also has ForNotify, which this stub lacks.
    /// </summary>
    public enum OpenMode { ForRead, ForWrite }

    /// <summary>
    /// This enum has no members here, while AutoCAD names units such as Inches, Feet, Millimeters
    /// and Meters.
    /// </summary>
    public enum UnitsValue { }

    /// <summary>
    /// This holds only some of AutoCAD's lineweights, whose enum also has ByBlock,
    /// ByLineWeightDefault and the other LineWeightNNN steps.
    /// </summary>
    public enum LineWeight
    {
        ByLayer = -1,
        LineWeight030 = 30,
        LineWeight060 = 60,
        LineWeight090 = 90,
        LineWeight106 = 106,
        LineWeight140 = 140,
        LineWeight200 = 200,
    }

    /// <summary>
    /// Only TextLeft and, below, TextBase exist here, while AutoCAD also has center, right,
    /// aligned, middle and fit horizontal modes and bottom, middle and top vertical modes.
    /// </summary>
    public enum TextHorizontalMode { TextLeft }

    public enum TextVerticalMode { TextBase }

    public struct Handle
    {
        public Handle(long value) { Value = value; }

        public long Value { get; private set; }

        public override string ToString() { return Value.ToString("X"); }
    }

    public struct ObjectId
    {
        internal ObjectId(DBObject obj) { Object = obj; }

        internal DBObject Object { get; private set; }

        public static ObjectId Null { get { return new ObjectId(); } }

        public bool IsNull { get { return Object == null; } }

        public Handle Handle { get { return Object.Handle; } }
    }

    public static class HostApplicationServices
    {
        /// <summary>
        /// This is read-only and always the active document's drawing here, while AutoCAD lets code
        /// set the working database to another drawing.
        /// </summary>
        public static Database WorkingDatabase
        {
            get { return Application.DocumentManager.MdiActiveDocument.Database; }
        }
    }

    public class Database
    {
        private readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        private long nextHandle = 1;
        private object acadDatabase;

        /// <summary>
        /// Only the block, layer, linetype and text style tables are built, with model space, layer
        /// 0, three linetypes and Standard. A new AutoCAD drawing also has paper space and the
        /// dimension style, registered application, UCS, view and viewport tables.
        /// </summary>
        internal Database()
        {
            TransactionManager = new TransactionManager();
            BlockTableId = Register(new BlockTable());
            LayerTableId = Register(new LayerTable());
            LinetypeTableId = Register(new LinetypeTable());
            ObjectId textStyleTableId = Register(new TextStyleTable());

            Table(BlockTableId).Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            Table(LayerTableId).Add(new LayerTableRecord { Name = "0" });
            foreach (string name in new[] { "ByLayer", "ByBlock", "Continuous" })
            {
                Table(LinetypeTableId).Add(new LinetypeTableRecord { Name = name });
            }
            Textstyle = Table(textStyleTableId).Add(new TextStyleTableRecord { Name = "Standard" });
        }

        public ObjectId BlockTableId { get; private set; }
        public ObjectId LayerTableId { get; private set; }
        public ObjectId LinetypeTableId { get; private set; }
        public ObjectId Textstyle { get; set; }
        public UnitsValue Insunits { get; set; }
        public int Aunits { get; set; }
        public TransactionManager TransactionManager { get; private set; }

        /// <summary>The COM view of this drawing, as the interop API sees it.</summary>
        public object AcadDatabase
        {
            get { return acadDatabase ?? (acadDatabase = new Autodesk.AECC.Interop.Land.AeccDatabase(this)); }
        }

        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int identifier)
        {
            DBObject obj;
            if (!objects.TryGetValue(objHandle.Value, out obj))
            {
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.UnknownHandle);
            }
            return obj.ObjectId;
        }

        internal ObjectId Register(DBObject obj)
        {
            if (obj.Database != null)
            {
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.AlreadyInDb);
            }
            obj.Database = this;
            obj.Handle = new Handle(nextHandle++);
            objects.Add(obj.Handle.Value, obj);
            return obj.ObjectId;
        }

        internal void Unregister(DBObject obj)
        {
            if (obj.Owner != null)
            {
                obj.Owner.Remove(obj.ObjectId);
            }
            objects.Remove(obj.Handle.Value);
            obj.Database = null;
        }

        internal SymbolTable Table(ObjectId id)
        {
            return (SymbolTable)id.Object;
        }
    }

    public class TransactionManager
    {
        private readonly List<Transaction> open = new List<Transaction>();

        public Transaction StartTransaction()
        {
            Transaction tr = new Transaction(this);
            open.Add(tr);
            return tr;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            return Top.GetObject(id, mode, openErased);
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            Top.AddNewlyCreatedDBObject(obj, add);
        }

        /// <summary>
        /// The body is empty here, while AutoCAD queues the changed objects for a graphics update.
        /// </summary>
        public void QueueForGraphicsFlush()
        {
        }

        internal void End(Transaction tr)
        {
            open.Remove(tr);
        }

        private Transaction Top
        {
            get
            {
                if (open.Count == 0)
                {
                    throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NoActiveTransactions);
                }
                return open[open.Count - 1];
            }
        }
    }

    public class Transaction : IDisposable
    {
        private readonly List<DBObject> created = new List<DBObject>();
        private bool ended;
        private bool committed;

        internal Transaction(TransactionManager manager) { TransactionManager = manager; }

        public TransactionManager TransactionManager { get; private set; }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return GetObject(id, mode, false);
        }

        /// <summary>
        /// mode and openErased are ignored, so an object opened ForRead can still be changed, while
        /// AutoCAD throws when a read-opened object is modified.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            CheckOpen();
            if (id.IsNull)
            {
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NullObjectId);
            }
            if (id.Object.Database == null)
            {
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            }
            return id.Object;
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            CheckOpen();
            if (obj.Database == null)
            {
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            }
            if (add)
            {
                created.Add(obj);
            }
        }

        public void Commit()
        {
            CheckOpen();
            committed = true;
            Dispose();
        }

        public void Dispose()
        {
            // Only objects this transaction created are taken out, and changes to objects already
            // in the drawing stay. An aborted AutoCAD transaction undoes every change made in it.
            if (!ended && !committed)
            {
                created.FindAll(obj => obj.Database != null).ForEach(obj => obj.Database.Unregister(obj));
            }
            ended = true;
            TransactionManager.End(this);
        }

        private void CheckOpen()
        {
            if (ended)
            {
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NoActiveTransactions);
            }
        }
    }

    public class DBObject : IDisposable
    {
        public Database Database { get; internal set; }

        internal Handle Handle { get; set; }

        internal List<ObjectId> Owner { get; set; }

        public ObjectId ObjectId
        {
            get { return Database == null ? ObjectId.Null : new ObjectId(this); }
        }

        /// <summary>
        /// The body is empty here, while AutoCAD switches the object from read to write access.
        /// </summary>
        public void UpgradeOpen()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>Adds a sub-object (vertex, face, attribute, entity) to the drawing of its owner.</summary>
        internal ObjectId AppendOwned(List<ObjectId> owned, DBObject child)
        {
            if (Database == null)
            {
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            }
            ObjectId id = Database.Register(child);
            child.Owner = owned;
            owned.Add(id);
            return id;
        }
    }

    public class Entity : DBObject
    {
        public Entity()
        {
            SetDatabaseDefaults();
        }

        private string layer;

        /// <summary>As in the host, a layer named here must already be in the drawing.</summary>
        public string Layer
        {
            get { return layer; }
            set
            {
                Database db = Database ?? HostApplicationServices.WorkingDatabase;
                if (!db.Table(db.LayerTableId).Has(value))
                {
                    throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound);
                }
                layer = value;
            }
        }

        public ObjectId LayerId
        {
            set { layer = value.IsNull ? "0" : ((SymbolTableRecord)value.Object).Name; }
        }

        public Autodesk.AutoCAD.Colors.Color Color { get; set; }

        public string Linetype { get; set; }

        public ObjectId LinetypeId
        {
            set { Linetype = ((SymbolTableRecord)value.Object).Name; }
        }

        public LineWeight LineWeight { get; set; }

        public void SetDatabaseDefaults()
        {
            layer = "0";
            Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByLayer, 256);
            Linetype = "ByLayer";
            LineWeight = LineWeight.ByLayer;
        }
    }

    public class Curve : Entity
    {
    }

    public class Polyline : Curve
    {
        private readonly List<Point2d> vertices = new List<Point2d>();
        private readonly List<double> bulges = new List<double>();

        public int NumberOfVertices { get { return vertices.Count; } }

        /// <summary>
        /// startWidth and endWidth are dropped, while AutoCAD stores them per vertex.
        /// </summary>
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            vertices.Insert(index, pt);
            bulges.Insert(index, bulge);
        }

        public Point2d GetPoint2dAt(int index) { return vertices[index]; }

        public double GetBulgeAt(int index) { return bulges[index]; }
    }

    public class Polyline3d : Curve, IEnumerable
    {
        private readonly List<ObjectId> vertices = new List<ObjectId>();

        public ObjectId AppendVertex(PolylineVertex3d vertex) { return AppendOwned(vertices, vertex); }

        public IEnumerator GetEnumerator() { return vertices.GetEnumerator(); }
    }

    public class PolylineVertex3d : Entity
    {
        public PolylineVertex3d(Point3d position) { Position = position; }

        public Point3d Position { get; private set; }
    }

    public class Arc : Curve
    {
        public Arc(Point3d center, double radius, double startAngle, double endAngle)
        {
            Center = center;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public Point3d Center { get; private set; }
        public double Radius { get; private set; }
        public double StartAngle { get; private set; }
        public double EndAngle { get; private set; }
    }

    public class DBPoint : Entity
    {
        public DBPoint(Point3d position) { Position = position; }

        public Point3d Position { get; private set; }
    }

    public class MText : Entity
    {
        public Point3d Location { get; set; }
        public string Contents { get; set; }
        public double TextHeight { get; set; }
        public ObjectId TextStyle { get; set; }
    }

    public class DBText : Entity
    {
        public Point3d Position { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public string TextString { get; set; }
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
    }

    public class AttributeDefinition : DBText
    {
        public string Prompt { get; set; }
        public string Tag { get; set; }
        public bool Invisible { get; set; }
        public bool Verifiable { get; set; }
        public bool Preset { get; set; }
        public bool Constant { get; set; }
    }

    public class AttributeReference : DBText
    {
        public string Tag { get; set; }
        public bool Invisible { get; set; }

        public void SetAttributeFromBlock(AttributeDefinition definition, Matrix3d blockTransform)
        {
            Layer = definition.Layer;
            Position = definition.Position.TransformBy(blockTransform);
            Height = definition.Height;
            Rotation = definition.Rotation;
            HorizontalMode = definition.HorizontalMode;
            VerticalMode = definition.VerticalMode;
            TextString = definition.TextString;
            Tag = definition.Tag;
            Invisible = definition.Invisible;
        }

        /// <summary>
        /// The body is empty here, while AutoCAD recomputes the alignment point of justified
        /// attribute text.
        /// </summary>
        public void AdjustAlignment(Database db)
        {
        }
    }

    public class AttributeCollection : IEnumerable
    {
        private readonly BlockReference owner;
        private readonly List<ObjectId> attributes = new List<ObjectId>();

        internal AttributeCollection(BlockReference owner) { this.owner = owner; }

        public ObjectId AppendAttribute(AttributeReference attribute) { return owner.AppendOwned(attributes, attribute); }

        public IEnumerator GetEnumerator() { return attributes.GetEnumerator(); }
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
            AttributeCollection = new AttributeCollection(this);
        }

        public Point3d Position { get; private set; }
        public ObjectId BlockTableRecord { get; private set; }
        public AttributeCollection AttributeCollection { get; private set; }

        /// <summary>
        /// This is only a translation, because this stub reference has no scale, rotation or
        /// normal, while AutoCAD's block transform also carries them.
        /// </summary>
        public Matrix3d BlockTransform
        {
            get
            {
                Point3d origin = ((BlockTableRecord)BlockTableRecord.Object).Origin;
                return Matrix3d.Displacement(Position.X - origin.X, Position.Y - origin.Y, Position.Z - origin.Z);
            }
        }
    }

    public class PolyFaceMesh : Entity, IEnumerable
    {
        private readonly List<ObjectId> subEntities = new List<ObjectId>();

        public ObjectId AppendVertex(PolyFaceMeshVertex vertex) { return AppendOwned(subEntities, vertex); }

        public ObjectId AppendFaceRecord(FaceRecord face) { return AppendOwned(subEntities, face); }

        public IEnumerator GetEnumerator() { return subEntities.GetEnumerator(); }
    }

    public class PolyFaceMeshVertex : Entity
    {
        public PolyFaceMeshVertex(Point3d position) { Position = position; }

        public Point3d Position { get; private set; }
    }

    public class FaceRecord : Entity
    {
        private readonly short[] vertices;

        public FaceRecord(short vertex0, short vertex1, short vertex2, short vertex3)
        {
            vertices = new[] { vertex0, vertex1, vertex2, vertex3 };
        }

        public short GetVertexAt(short faceVertexIndex) { return vertices[faceVertexIndex]; }
    }

    public class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public class SymbolTable : DBObject, IEnumerable
    {
        private readonly List<ObjectId> records = new List<ObjectId>();

        public bool Has(string key) { return !Find(key).IsNull; }

        public ObjectId this[string key]
        {
            get
            {
                if (!Has(key))
                {
                    throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound);
                }
                return Find(key);
            }
        }

        /// <summary>Names are compared without regard to case.</summary>
        public ObjectId Add(SymbolTableRecord value)
        {
            if (Has(value.Name))
            {
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.DuplicateRecordName);
            }
            return AppendOwned(records, value);
        }

        internal IEnumerable<ObjectId> Records { get { return records; } }

        public IEnumerator GetEnumerator() { return records.GetEnumerator(); }

        private ObjectId Find(string key)
        {
            return records.Find(id => string.Equals(((SymbolTableRecord)id.Object).Name, key, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class BlockTable : SymbolTable
    {
    }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";

        private readonly List<ObjectId> entities = new List<ObjectId>();

        public Point3d Origin { get; set; }

        public ObjectId AppendEntity(Entity entity) { return AppendOwned(entities, entity); }

        public IEnumerator GetEnumerator() { return entities.GetEnumerator(); }
    }

    public class LayerTable : SymbolTable
    {
    }

    public class LayerTableRecord : SymbolTableRecord
    {
        public LayerTableRecord()
        {
            Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, 7);
        }

        public Autodesk.AutoCAD.Colors.Color Color { get; set; }
        public ObjectId LinetypeObjectId { get; set; }
        public LineWeight LineWeight { get; set; }
    }

    public class LinetypeTable : SymbolTable
    {
    }

    public class LinetypeTableRecord : SymbolTableRecord
    {
        private double[] dashLengths = new double[0];

        public string AsciiDescription { get; set; }
        public double PatternLength { get; set; }

        public int NumDashes
        {
            get { return dashLengths.Length; }
            set { Array.Resize(ref dashLengths, value); }
        }

        public void SetDashLengthAt(int index, double value) { dashLengths[index] = value; }
    }

    public class TextStyleTable : SymbolTable
    {
    }

    public class TextStyleTableRecord : SymbolTableRecord
    {
    }
}
