/*
 * Drives the session-level calls of ISelvatroToCivil3DAPI: starting and zooming the host, numbered
 * sessions, document locks and transactions, units, regeneration, and the empty-string answers for
 * bad input. Tests that use the Drawing helper expect its disposal to commit and unlock. The other
 * tests open and close the lock and session themselves.
 */
using Autodesk.AECC.Interop.UiLand;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop;
using PellaNex;
using SelvaRel;
using Xunit;

namespace Tests
{
    public class SessionTests
    {
        /// <summary>
        /// xUnit makes a new instance of this class for each test, so each test gets its own api
        /// object.
        /// </summary>
        private readonly ISelvatroToCivil3DAPI api = new CSelvatroToCivil3DAPIImpl();

        [Fact]
        public void Application_Initialize_ShowsTheHostWithOneDocument()
        {
            // The host is hidden first, so the later Visible check passes only if
            // Application_Initialize(true) shows it.
            new AcadApplicationClass().Visible = false;

            Assert.True(api.Application_Initialize(true));
            // A repeated call still answers true and must not open a second document.
            Assert.True(api.Application_Initialize(true));

            Assert.True(new AcadApplicationClass().Visible);
            Assert.Equal(1, Application.DocumentManager.Count);
        }

        [Fact]
        public void Application_ZoomExtents_ReachesTheCivilApplication()
        {
            // The counter is compared with a snapshot, since other tests may have zoomed already.
            int before = AeccApplicationClass.ZoomExtentsCount;

            api.Application_ZoomExtents();

            Assert.Equal(before + 1, AeccApplicationClass.ZoomExtentsCount);
        }

        [Fact]
        public void Session_Open_NumbersSessionsAndClosingShiftsLaterOnesDown()
        {
            api.Application_Initialize(true);
            // Handles are positions in the session list, so answering 0 assumes no other test left
            // a session open.
            Assert.Equal(0, api.Session_Open());
            Assert.Equal(1, api.Session_Open());
            Assert.Equal(2, api.Session_Open());
            Civil3DSession third = Civil3DSessions.GetSession(2);

            // Closing 0 shifts sessions 1 and 2 down to 0 and 1, so the object fetched at 2 is now
            // found at 1.
            api.Session_Close(0);

            Assert.Same(third, Civil3DSessions.GetSession(1));
            // Closing 1 before 0 keeps the remaining handle from shifting.
            api.Session_Close(1);
            api.Session_Close(0);
        }

        [Fact]
        public void Session_CloseTransaction_CommitsWhatWasWrittenAndCloseDocumentLockUnlocks()
        {
            string hPoint;
            using (Drawing drawing = new Drawing())
            {
                Assert.Equal(1, Application.DocumentManager.MdiActiveDocument.LockCount);
                hPoint = drawing.Api.Point_Create(drawing.Session, "KEPT", 5000.0, 2000.0, 10.0);
            }

            // The lock is released, and reading the point from a fresh drawing shows that the
            // write was committed.
            Assert.Equal(0, Application.DocumentManager.MdiActiveDocument.LockCount);
            using (Drawing drawing = new Drawing())
            {
                Assert.Equal("KEPT", drawing.Read<DBPoint>(hPoint).Layer);
            }
        }

        [Fact]
        public void Settings_SetUnits_SetsTheDrawingsInsunitsAndAunits()
        {
            using (Drawing drawing = new Drawing())
            {
                // The codes pass through unchanged: 6 becomes INSUNITS 6 and 2 becomes AUNITS 2.
                drawing.Api.Settings_SetDistanceUnits(drawing.Session, 6);
                drawing.Api.Settings_SetAngleUnits(drawing.Session, 2);

                Assert.Equal((UnitsValue)6, Drawing.Database.Insunits);
                Assert.Equal(2, Drawing.Database.Aunits);
            }
        }

        [Fact]
        public void Utility_Regen_UpdatesTheScreenAndRegenerates()
        {
            using (Drawing drawing = new Drawing())
            {
                Autodesk.AutoCAD.EditorInput.Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
                // The snapshots let each counter be checked to rise by exactly one.
                int screen = Application.UpdateScreenCount;
                int editorScreen = editor.UpdateScreenCount;
                int regen = editor.RegenCount;

                drawing.Api.Utility_Regen(drawing.Session);

                Assert.Equal(screen + 1, Application.UpdateScreenCount);
                Assert.Equal(editorScreen + 1, editor.UpdateScreenCount);
                Assert.Equal(regen + 1, editor.RegenCount);
            }
        }

        [Fact]
        public void Calls_AnswerEmptyWithoutATransactionOrForASessionOutOfRange()
        {
            api.Application_Initialize(true);
            int hSession = api.Session_Open();
            // The document is locked but has no transaction, so Polyline_Create answers empty
            // instead of writing.
            api.Session_OpenDocumentLock(hSession);

            Assert.Equal(string.Empty, api.Polyline_Create(hSession, "line", "NO_TRANSACTION", false));
            // hSession + 1 lies past the newest session.
            Assert.Equal(string.Empty, api.Layer_Create(hSession + 1, "OUT_OF_RANGE"));

            api.Session_CloseDocumentLock(hSession);
            api.Session_Close(hSession);
        }

        [Fact]
        public void Calls_AnswerEmptyForWhatTheDrawingDoesNotHold()
        {
            using (Drawing drawing = new Drawing())
            {
                IAeccDocument document = (IAeccDocument)Application.DocumentManager.MdiActiveDocument.AcadDocument;
                int groups = document.PointGroups.Count;

                // The inputs are an unused handle, text that is no handle, and a handle not held
                // as a point; each answers empty.
                Assert.Equal(string.Empty, drawing.Api.Polyline_AddPoint(drawing.Session, "FFFFFF", 1.0, 2.0, 3.0, 0.0));
                Assert.Equal(string.Empty, drawing.Api.Utility_GetBlockIdFromBlockReference(drawing.Session, "not a handle"));
                Assert.Equal(string.Empty, drawing.Api.AeccPoint_GetPointNumberAsString(drawing.Session, "1A"));
                // A handle that names no surface must not add a point group.
                drawing.Api.Surface_AddPoints(drawing.Session, "999999", "1", "3");
                Assert.Equal(groups, document.PointGroups.Count);
            }
        }

        [Fact]
        public void BlockCreate_AnswersEmptyForABlockNameUsedTwice()
        {
            using (Drawing drawing = new Drawing())
            {
                Assert.NotEmpty(drawing.Api.TopsurvPointBlock_Create(drawing.Session, "TWICE", "BLOCKS", 1.0, 2.0, 3.0));
                Assert.Equal(string.Empty, drawing.Api.TopsurvPointBlock_Create(drawing.Session, "TWICE", "BLOCKS", 1.0, 2.0, 3.0));
                string hLine;
                // The polyline block is refused for the name the point block already took, and its
                // out handle is empty too.
                Assert.Equal(string.Empty, drawing.Api.TopsurvPolylineBlock_Create(drawing.Session, "TWICE", "BLOCKS", 1.0, 2.0, 3.0, -1, -1, -1, false, out hLine));
                Assert.Equal(string.Empty, hLine);
            }
        }
    }
}
