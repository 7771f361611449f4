// Stand-in for the Civil 3D COM interop (Autodesk.AECC.Interop.Land, .UiLand). Each drawing of the
// stand-in keeps its COGO points, point groups, surfaces, styles, alignments and corridors here,
// under integer object ids; a point group counts the points whose numbers its query names.
// Nothing is triangulated or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AECC.Interop.Land;

namespace Autodesk.AECC.Interop.Land
{
    public interface IAeccDatabase
    {
        AeccPoints Points { get; }

        object ObjectIdToObject(int ObjectID);
    }

    public class AeccDatabase : AcadDatabase, IAeccDatabase
    {
        private readonly Dictionary<int, AeccEntity> objects = new Dictionary<int, AeccEntity>();
        private int nextObjectId = 1;

        internal AeccDatabase(Database db) : base(db)
        {
            Points = new AeccPoints(this);
            PointGroups = new AeccEntities<AeccPointGroup>(this);
            Surfaces = new AeccSurfaces(this);
            SurfaceStyles = new AeccEntities<AeccSurfaceStyle>(this);
            Alignments = new AeccEntities<AeccAlignment>(this);
            Corridors = new AeccEntities<AeccCorridor>(this);
        }

        public AeccPoints Points { get; private set; }
        internal AeccEntities<AeccPointGroup> PointGroups { get; private set; }
        internal AeccSurfaces Surfaces { get; private set; }
        internal AeccEntities<AeccSurfaceStyle> SurfaceStyles { get; private set; }
        internal AeccEntities<AeccAlignment> Alignments { get; private set; }
        internal AeccEntities<AeccCorridor> Corridors { get; private set; }

        public object ObjectIdToObject(int ObjectID)
        {
            AeccEntity obj;
            return objects.TryGetValue(ObjectID, out obj) ? obj : null;
        }

        internal T Register<T>(T obj) where T : AeccEntity
        {
            obj.ObjectID = nextObjectId++;
            obj.Database = this;
            objects.Add(obj.ObjectID, obj);
            return obj;
        }
    }

    public class AeccEntity
    {
        public int ObjectID { get; internal set; }
        public string Name { get; set; }
        public string Layer { get; set; }

        internal AeccDatabase Database { get; set; }
    }

    public class AeccEntities<T> : IEnumerable<T> where T : AeccEntity, new()
    {
        private readonly List<T> items = new List<T>();

        internal AeccEntities(AeccDatabase db) { Database = db; }

        internal AeccDatabase Database { get; private set; }

        public int Count { get { return items.Count; } }

        /// <summary>Throws for a name that the collection does not hold.</summary>
        public T this[string name]
        {
            get
            {
                T item = items.Find(x => x.Name == name);
                if (item == null)
                {
                    throw new COMException("No object named " + name);
                }
                return item;
            }
        }

        public T Add(string name)
        {
            return Add(new T { Name = name });
        }

        internal T Add(T item)
        {
            items.Add(Database.Register(item));
            return item;
        }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class AeccPoints : AeccEntities<AeccPoint>
    {
        private int nextNumber = 1;

        internal AeccPoints(AeccDatabase db) : base(db) { }

        /// <summary>Location is X, Y, Z; the point takes the next point number.</summary>
        public AeccPoint Add(double[] Location)
        {
            return Add(new AeccPoint { Number = nextNumber++, Easting = Location[0], Northing = Location[1], Elevation = Location[2] });
        }
    }

    public class AeccPoint : AeccEntity
    {
        public int Number { get; internal set; }
        /// <summary>
        /// These values are set only when AeccPoints.Add places the point here, while the Civil 3D
        /// COM point lets callers set its easting, northing and elevation afterwards.
        /// </summary>
        public double Easting { get; internal set; }
        public double Northing { get; internal set; }
        public double Elevation { get; internal set; }
        public AcadAcCmColor TrueColor { get; set; }
        public string Linetype { get; set; }
    }

    public class AeccAlignment : AeccEntity
    {
    }

    public class AeccCorridor : AeccEntity
    {
    }

    public class AeccPointGroup : AeccEntity
    {
        public AeccPointGroup() { QueryBuilder = new AeccPointGroupQueryBuilder(); }

        public AeccPointGroupQueryBuilder QueryBuilder { get; private set; }

        /// <summary>Counts the drawing's points whose numbers IncludeNumbers names, as in "1,4,7-9".</summary>
        public int PointCount
        {
            get
            {
                string[] parts = (QueryBuilder.IncludeNumbers ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                return Database.Points.Count(point => parts.Any(part => Includes(part.Trim(), point.Number)));
            }
        }

        private static bool Includes(string part, int number)
        {
            string[] range = part.Split('-');
            return int.Parse(range[0]) <= number && number <= int.Parse(range[range.Length - 1]);
        }
    }

    public class AeccPointGroupQueryBuilder
    {
        public string IncludeNumbers { get; set; }
    }

    public interface AeccTinCreationData
    {
        string Name { get; set; }
        string Layer { get; set; }
        string BaseLayer { get; set; }
        string Description { get; set; }
        string Style { get; set; }
    }

    public class AeccTinCreationDataClass : AeccTinCreationData
    {
        public string Name { get; set; }
        public string Layer { get; set; }
        public string BaseLayer { get; set; }
        public string Description { get; set; }
        public string Style { get; set; }
    }

    public class AeccSurfaces : AeccEntities<AeccTinSurface>
    {
        internal AeccSurfaces(AeccDatabase db) : base(db) { }

        public AeccTinSurface AddTinSurface(AeccTinCreationData CreationData)
        {
            return Add(new AeccTinSurface
            {
                Name = CreationData.Name,
                Layer = CreationData.Layer,
                Description = CreationData.Description,
                Style = CreationData.Style,
            });
        }
    }

    public class AeccTinSurface : AeccEntity
    {
        public AeccTinSurface()
        {
            DefinitionProperties = new AeccSurfaceDefinitionProperties();
            PointGroups = new List<AeccPointGroup>();
        }

        public string Description { get; set; }
        public string Style { get; set; }
        public AeccSurfaceDefinitionProperties DefinitionProperties { get; private set; }
        public List<AeccPointGroup> PointGroups { get; private set; }

        /// <summary>
        /// The body is empty here, while in Civil 3D Update rebuilds the surface from its
        /// definition.
        /// </summary>
        public void Update()
        {
        }
    }

    public class AeccSurfaceDefinitionProperties
    {
        public bool UseAddPoint { get; set; }
        public bool UsePointGroups { get; set; }
    }

    public class AeccSurfaceStyle : AeccEntity
    {
        public AeccSurfaceComponentStyle TriangleStyle { get; } = new AeccSurfaceComponentStyle();
        public AeccSurfaceBoundaryStyle BoundaryStyle { get; } = new AeccSurfaceBoundaryStyle();
        public AeccSurfaceContourStyle ContourStyle { get; } = new AeccSurfaceContourStyle();
        public AeccSurfaceComponentStyle PointStyle { get; } = new AeccSurfaceComponentStyle();
        public AeccSurfaceComponentStyle GridStyle { get; } = new AeccSurfaceComponentStyle();
        public AeccSurfaceComponentStyle DirectionStyle { get; } = new AeccSurfaceComponentStyle();
        public AeccSurfaceComponentStyle ElevationStyle { get; } = new AeccSurfaceComponentStyle();
        public AeccSurfaceComponentStyle SlopeStyle { get; } = new AeccSurfaceComponentStyle();
        public AeccSurfaceComponentStyle SlopeArrowStyle { get; } = new AeccSurfaceComponentStyle();
        public AeccSurfaceComponentStyle WatershedStyle { get; } = new AeccSurfaceComponentStyle();
    }

    public class AeccDisplayStyle
    {
        public bool Visible { get; set; }
    }

    public class AeccSurfaceComponentStyle
    {
        public AeccDisplayStyle DisplayStylePlan { get; } = new AeccDisplayStyle();
    }

    public class AeccSurfaceBoundaryStyle : AeccSurfaceComponentStyle
    {
        public bool DisplayExteriorBoundaries { get; set; }
        public bool DisplayInteriorBoundaries { get; set; }
    }

    public class AeccSurfaceContourStyle
    {
        public AeccDisplayStyle MajorContourDisplayStylePlan { get; } = new AeccDisplayStyle();
        public AeccDisplayStyle MinorContourDisplayStylePlan { get; } = new AeccDisplayStyle();
        public AeccDisplayStyle UserContourDisplayStylePlan { get; } = new AeccDisplayStyle();
    }
}

namespace Autodesk.AECC.Interop.UiLand
{
    public interface AeccApplication : IAcadApplication
    {
        void ZoomExtents();
    }

    /// <summary>The Civil 3D application inside the host; its ActiveDocument is the Civil 3D view.</summary>
    [ProgId("AeccXUiLand.AeccApplication.6.0")]
    public class AeccApplicationClass : AcadApplicationClass, AeccApplication
    {
        public static int ZoomExtentsCount { get; private set; }

        /// <summary>
        /// This only counts calls here, while Civil 3D zooms the active view to the drawing's
        /// extents.
        /// </summary>
        public void ZoomExtents()
        {
            ZoomExtentsCount++;
        }
    }

    public interface IAeccDocument
    {
        AeccPoints Points { get; }
        AcadLayers Layers { get; }
        AcadLineTypes Linetypes { get; }
        AeccSurfaces Surfaces { get; }
        AeccEntities<AeccSurfaceStyle> SurfaceStyles { get; }
        AeccEntities<AeccPointGroup> PointGroups { get; }
        AeccEntities<AeccAlignment> Alignments { get; }
        AeccEntities<AeccCorridor> Corridors { get; }
    }

    public class AeccDocument : AcadDocument, IAeccDocument
    {
        internal AeccDocument(Database db) : base(db) { }

        private AeccDatabase Civil { get { return (AeccDatabase)Database; } }

        public AeccPoints Points { get { return Civil.Points; } }
        public AcadLayers Layers { get { return new AcadLayers(DrawingDatabase); } }
        public AcadLineTypes Linetypes { get { return new AcadLineTypes(DrawingDatabase); } }
        public AeccSurfaces Surfaces { get { return Civil.Surfaces; } }
        public AeccEntities<AeccSurfaceStyle> SurfaceStyles { get { return Civil.SurfaceStyles; } }
        public AeccEntities<AeccPointGroup> PointGroups { get { return Civil.PointGroups; } }
        public AeccEntities<AeccAlignment> Alignments { get { return Civil.Alignments; } }
        public AeccEntities<AeccCorridor> Corridors { get { return Civil.Corridors; } }
    }
}
