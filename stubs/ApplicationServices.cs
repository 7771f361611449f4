// Stand-in for the AutoCAD host application (Autodesk.AutoCAD.ApplicationServices, .EditorInput):
// one host per process with its open documents, each holding a drawing of the stand-in. Nothing is
// drawn; the editor writes its messages to standard output and counts screen updates.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// Only ExclusiveWrite exists here, while AutoCAD's DocumentLockMode also has modes such as
    /// Write, Read and AutoWrite.
    /// </summary>
    public enum DocumentLockMode { ExclusiveWrite }

    public static class Application
    {
        private static readonly DocumentCollection documentManager = new DocumentCollection();

        public static DocumentCollection DocumentManager { get { return documentManager; } }

        public static int UpdateScreenCount { get; private set; }

        public static void UpdateScreen()
        {
            UpdateScreenCount++;
        }
    }

    public class DocumentCollection
    {
        private readonly List<Document> documents = new List<Document>();

        public int Count { get { return documents.Count; } }

        public Document MdiActiveDocument { get; set; }

        /// <summary>Opens a new drawing and makes it the active document.</summary>
        public Document Add(string templateFileName)
        {
            // templateFileName is ignored, so every new drawing starts from the same fixed
            // contents, whereas AutoCAD builds the new drawing from that template.
            Document doc = new Document(new Database());
            documents.Add(doc);
            MdiActiveDocument = doc;
            return doc;
        }

        public Document GetDocument(Database db)
        {
            return documents.Find(doc => doc.Database == db);
        }
    }

    public class Document
    {
        internal Document(Database db)
        {
            Database = db;
            Editor = new Editor();
            AcadDocument = new Autodesk.AECC.Interop.UiLand.AeccDocument(db);
        }

        public Database Database { get; private set; }

        public Editor Editor { get; private set; }

        /// <summary>The COM view of this document.</summary>
        public object AcadDocument { get; private set; }

        public int LockCount { get; private set; }

        /// <summary>
        /// The mode, command names and promptIfFails are ignored and the lock is always granted,
        /// while AutoCAD applies the requested lock mode.
        /// </summary>
        public DocumentLock LockDocument(DocumentLockMode lockMode, string globalCommandName, string localCommandName, bool promptIfFails)
        {
            LockCount++;
            return new DocumentLock(this);
        }

        internal void Unlock()
        {
            LockCount--;
        }
    }

    public class DocumentLock : IDisposable
    {
        private Document document;

        internal DocumentLock(Document document) { this.document = document; }

        public void Dispose()
        {
            if (document != null)
            {
                document.Unlock();
                document = null;
            }
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        public int UpdateScreenCount { get; private set; }

        public int RegenCount { get; private set; }

        public void WriteMessage(string message)
        {
            Console.WriteLine(message);
        }

        public void UpdateScreen()
        {
            UpdateScreenCount++;
        }

        public void Regen()
        {
            RegenCount++;
        }
    }
}
