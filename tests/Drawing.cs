using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECC.Interop.Land;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using PellaNex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs a job as the survey software does: initialize, open a session, lock the drawing and
    /// open a transaction; Dispose commits and closes them. Read reads the result back from the
    /// drawing by the handle the job returned.
    /// </summary>
    public sealed class Drawing : IDisposable
    {
        public readonly ISelvatroToCivil3DAPI Api = new CSelvatroToCivil3DAPIImpl();
        public readonly int Session;
        private Transaction reader;

        public Drawing()
        {
            Assert.True(Api.Application_Initialize(true));
            Session = Api.Session_Open();
            Api.Session_OpenDocumentLock(Session);
            Api.Session_OpenTransaction(Session);
        }

        public static Database Database
        {
            get { return Application.DocumentManager.MdiActiveDocument.Database; }
        }

        public T Read<T>(string handle) where T : DBObject
        {
            return Read<T>(Database.GetObjectId(false, new Handle(Convert.ToInt64(handle, 16)), 0));
        }

        public static int[] Rgb(Autodesk.AutoCAD.Colors.Color color)
        {
            return new int[] { color.Red, color.Green, color.Blue };
        }

        /// <summary>Reads a Civil 3D object by the decimal id that a job returned.</summary>
        public static T Civil<T>(string id) where T : class
        {
            return ((IAeccDatabase)Database.AcadDatabase).ObjectIdToObject(int.Parse(id)) as T;
        }

        /// <summary>The entities of model space, or of the block that a record id names.</summary>
        public List<Entity> Entities(ObjectId block)
        {
            return Read<BlockTableRecord>(block).Cast<ObjectId>().Select(id => Read<Entity>(id)).ToList();
        }

        public List<Entity> ModelSpace()
        {
            return Entities(Read<BlockTable>(Database.BlockTableId)[BlockTableRecord.ModelSpace]);
        }

        public T Read<T>(ObjectId id) where T : DBObject
        {
            if (reader == null)
            {
                reader = Database.TransactionManager.StartTransaction();
            }
            return (T)reader.GetObject(id, OpenMode.ForRead);
        }

        public void Dispose()
        {
            if (reader != null)
            {
                reader.Commit();
            }
            Api.Session_CloseTransaction(Session);
            Api.Session_CloseDocumentLock(Session);
            Api.Session_Close(Session);
        }
    }
}
