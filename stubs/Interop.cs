// Stand-in for the AutoCAD COM interop (Autodesk.AutoCAD.Interop, .Interop.Common). It attaches to
// the one in-process host of the stand-in: its documents are the DocumentManager's, and
// GetInterfaceObject creates the class whose [ProgId] matches, from the assemblies beside the
// program, as the COM registry would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AutoCAD.Interop
{
    public interface IAcadApplication
    {
        bool Visible { get; set; }

        AcadDocuments Documents { get; }

        AcadDocument ActiveDocument { get; }

        object GetInterfaceObject(string ProgID);
    }

    public interface AcadApplication : IAcadApplication
    {
    }

    public class AcadApplicationClass : AcadApplication
    {
        private static bool visible;
        private static Dictionary<string, Type> registry;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public AcadDocuments Documents { get { return new AcadDocuments(); } }

        public AcadDocument ActiveDocument
        {
            get
            {
                Document doc = Application.DocumentManager.MdiActiveDocument;
                return doc == null ? null : (AcadDocument)doc.AcadDocument;
            }
        }

        public object GetInterfaceObject(string ProgID)
        {
            Type type;
            if (!Registry.TryGetValue(ProgID, out type))
            {
                throw new COMException("Problem in loading application: " + ProgID);
            }
            return Activator.CreateInstance(type);
        }

        private static Dictionary<string, Type> Registry
        {
            get
            {
                if (registry == null)
                {
                    registry = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                    string folder = AppDomain.CurrentDomain.BaseDirectory;
                    foreach (string file in Directory.GetFiles(folder, "*.dll"))
                    {
                        foreach (Type type in TypesOf(file))
                        {
                            ProgIdAttribute progId = type == null ? null : (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
                            if (progId != null)
                            {
                                registry[progId.Value] = type;
                            }
                        }
                    }
                }
                return registry;
            }
        }

        private static Type[] TypesOf(string file)
        {
            try
            {
                return Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes();
            }
            catch (ReflectionTypeLoadException exc)
            {
                return exc.Types;
            }
            catch (Exception)
            {
                return new Type[0];
            }
        }
    }

    public class AcadDocuments
    {
        public int Count { get { return Application.DocumentManager.Count; } }

        /// <summary>
        /// Name is passed to DocumentManager.Add as the new document's name, whereas AutoCAD's
        /// Documents.Add takes a template to start from.
        /// </summary>
        public AcadDocument Add(string Name)
        {
            return (AcadDocument)Application.DocumentManager.Add(Name).AcadDocument;
        }
    }

    public class AcadDocument
    {
        internal AcadDocument(Database db) { DrawingDatabase = db; }

        internal Database DrawingDatabase { get; private set; }

        public AcadDatabase Database { get { return (AcadDatabase)DrawingDatabase.AcadDatabase; } }
    }
}

namespace Autodesk.AutoCAD.Interop.Common
{
    public class AcadDatabase
    {
        internal AcadDatabase(Database db) { DrawingDatabase = db; }

        internal Database DrawingDatabase { get; private set; }

        /// <summary>
        /// Gives an empty AcadModelSpace, which has none of the COM model space's members for
        /// adding or listing entities.
        /// </summary>
        public AcadModelSpace ModelSpace { get { return new AcadModelSpace(); } }
    }

    public class AcadModelSpace
    {
    }

    /// <summary>The COM view of the drawing's own layer table.</summary>
    public class AcadLayers : IEnumerable
    {
        private readonly Database db;

        internal AcadLayers(Database db) { this.db = db; }

        /// <summary>
        /// Adds the record only for a new name and returns an AcadLayer holding just the name,
        /// while AutoCAD's layer object also carries colour, linetype and other properties.
        /// </summary>
        public AcadLayer Add(string Name)
        {
            SymbolTable layers = db.Table(db.LayerTableId);
            if (!layers.Has(Name))
            {
                layers.Add(new LayerTableRecord { Name = Name });
            }
            return new AcadLayer { Name = Name };
        }

        public IEnumerator GetEnumerator()
        {
            foreach (ObjectId id in db.Table(db.LayerTableId).Records)
            {
                yield return new AcadLayer { Name = ((LayerTableRecord)id.Object).Name };
            }
        }
    }

    public class AcadLayer
    {
        public string Name { get; internal set; }
    }

    /// <summary>The COM view of the drawing's own linetype table.</summary>
    public class AcadLineTypes : IEnumerable
    {
        private readonly Database db;

        internal AcadLineTypes(Database db) { this.db = db; }

        public IEnumerator GetEnumerator()
        {
            foreach (ObjectId id in db.Table(db.LinetypeTableId).Records)
            {
                yield return new AcadLineType { Name = ((LinetypeTableRecord)id.Object).Name };
            }
        }
    }

    public class AcadLineType
    {
        public string Name { get; internal set; }
    }

    public interface AcadAcCmColor
    {
        int Red { get; }
        int Green { get; }
        int Blue { get; }

        void SetRGB(int Red, int Green, int Blue);
    }

    public class AcadAcCmColorClass : AcadAcCmColor
    {
        public int Red { get; private set; }
        public int Green { get; private set; }
        public int Blue { get; private set; }

        /// <summary>
        /// Only the three values are stored, whereas AutoCAD's AcCmColor also tracks its colour
        /// method and index.
        /// </summary>
        public void SetRGB(int Red, int Green, int Blue)
        {
            this.Red = Red;
            this.Green = Green;
            this.Blue = Blue;
        }
    }
}
