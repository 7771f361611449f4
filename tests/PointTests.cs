/*
 * Checks that the API's point calls put COGO points, DB points and point blocks into the drawing.
 * Each result is read back by what the call returns: Civil 3D points by decimal id through
 * Drawing.Civil, and AutoCAD entities by hexadecimal handle through Drawing.Read. The last test
 * uses the QuariTra helpers, which need only Application_Initialize.
 */
using System.Linq;
using Autodesk.AECC.Interop.Land;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using PellaNex;
using QuariTra;
using Xunit;

namespace Tests
{
    public class PointTests
    {
        [Fact]
        public void AeccPoint_Create_PutsANamedCogoPointOnItsLayer()
        {
            using (Drawing drawing = new Drawing())
            {
                // Coordinates are passed northing first, so 5000 ends up as Northing and 2000 as
                // Easting; the layer COGO is created because it did not exist.
                string id = drawing.Api.AeccPoint_Create(drawing.Session, "1000", "COGO", 5000.0, 2000.0, 10.0);

                AeccPoint point = Drawing.Civil<AeccPoint>(id);
                Assert.Equal(new[] { 2000.0, 5000.0, 10.0 }, new[] { point.Easting, point.Northing, point.Elevation });
                Assert.Equal("1000", point.Name);
                Assert.Equal("COGO", point.Layer);
                Assert.True(drawing.Read<LayerTable>(Drawing.Database.LayerTableId).Has("COGO"));
                // The number lookup takes the same decimal id and returns the point's number as
                // text.
                Assert.Equal(point.Number.ToString(), drawing.Api.AeccPoint_GetPointNumberAsString(drawing.Session, id));
            }
        }

        [Fact]
        public void AeccPoint_Create_2_AppliesTheColourAndStyle()
        {
            using (Drawing drawing = new Drawing())
            {
                // Colour 0x0000FF and style 1 give red 255 and the dashed linetype, the same codes
                // that layers use.
                string id = drawing.Api.AeccPoint_Create_2(drawing.Session, "1001", "COGO7", 5000.0, 2000.0, 10.0, 0x0000FF, 1);

                AeccPoint point = Drawing.Civil<AeccPoint>(id);
                Assert.Equal(new[] { 255, 0, 0 }, new[] { point.TrueColor.Red, point.TrueColor.Green, point.TrueColor.Blue });
                Assert.Equal("SELVATRO_DASHED", point.Linetype);
                Assert.Equal("COGO7", point.Layer);
                Assert.True(drawing.Read<LayerTable>(Drawing.Database.LayerTableId).Has("COGO7"));
            }
        }

        [Fact]
        public void AeccPoint_SetColorAndSetStyle_ChangeAnExistingPoint()
        {
            using (Drawing drawing = new Drawing())
            {
                string id = drawing.Api.AeccPoint_Create(drawing.Session, "1002", "COGO", 5000.0, 2000.0, 10.0);

                // 0x00FF8040 is read low byte first, so red becomes 0x40 and blue 0xFF.
                drawing.Api.AeccPoint_SetColor(drawing.Session, id, 0x00FF8040);
                drawing.Api.AeccPoint_SetStyle(drawing.Session, id, 2);
                // Style 0 after style 2 keeps the dotted linetype, and its record stays in the
                // linetype table.
                drawing.Api.AeccPoint_SetStyle(drawing.Session, id, 0);

                AeccPoint point = Drawing.Civil<AeccPoint>(id);
                Assert.Equal(new[] { 0x40, 0x80, 0xFF }, new[] { point.TrueColor.Red, point.TrueColor.Green, point.TrueColor.Blue });
                Assert.Equal("SELVATRO_DOTTED", point.Linetype);
                Assert.True(drawing.Read<LinetypeTable>(Drawing.Database.LinetypeTableId).Has("SELVATRO_DOTTED"));
            }
        }

        [Fact]
        public void AeccPoint_Calls_ChangeNothingForAnIdThatNamesNoPoint()
        {
            using (Drawing drawing = new Drawing())
            {
                string id = drawing.Api.AeccPoint_Create(drawing.Session, "1003", "COGO", 5000.0, 2000.0, 10.0);
                // The created id plus 1000 is taken as an id that names no point in this fresh
                // drawing.
                string unknown = (int.Parse(id) + 1000).ToString();
                LinetypeTable linetypes = drawing.Read<LinetypeTable>(Drawing.Database.LinetypeTableId);
                // The record count is taken before the calls, to show that style codes 4 and 5
                // given for a missing point add no linetype.
                int records = linetypes.Cast<ObjectId>().Count();

                drawing.Api.AeccPoint_SetColor(drawing.Session, unknown, 0x0000FF);
                drawing.Api.AeccPoint_SetStyle(drawing.Session, unknown, 4);
                drawing.Api.AeccPoint_SetStyle(drawing.Session, unknown, 5);

                // For an unknown id the number lookup gives an empty string, and the existing
                // point keeps a null TrueColor, so SetColor changed no other point.
                Assert.Equal(string.Empty, drawing.Api.AeccPoint_GetPointNumberAsString(drawing.Session, unknown));
                Assert.Null(Drawing.Civil<AeccPoint>(unknown));
                Assert.Null(Drawing.Civil<AeccPoint>(id).TrueColor);
                Assert.Equal(records, linetypes.Cast<ObjectId>().Count());
            }
        }

        [Fact]
        public void Point_Create_PutsADBPointOnItsLayer()
        {
            using (Drawing drawing = new Drawing())
            {
                DBPoint point = drawing.Read<DBPoint>(drawing.Api.Point_Create(drawing.Session, "POINTS", 5000.0, 2000.0, 10.0));

                Assert.Equal(new[] { 2000.0, 5000.0, 10.0 }, new[] { point.Position.X, point.Position.Y, point.Position.Z });
                Assert.Equal("POINTS", point.Layer);
            }
        }

        [Fact]
        public void TopsurvPointBlock_Create_DefinesABlockNamedAfterThePointWithPointAndLabel()
        {
            using (Drawing drawing = new Drawing())
            {
                // The text size set here becomes the label height 2.5.
                drawing.Api.GlobalSettings_SetTextSize(drawing.Session, 2.5);
                // The returned handle is the block reference; its block definition is named after
                // the point and holds a DBPoint and an MText label.
                BlockReference reference = drawing.Read<BlockReference>(drawing.Api.TopsurvPointBlock_Create(drawing.Session, "TS1000", "TS_POINTS", 5000.0, 2000.0, 10.0));

                Assert.Equal("TS_POINTS", reference.Layer);
                Assert.Equal(2000.0, reference.Position.X);
                Assert.Equal("TS1000", drawing.Read<BlockTableRecord>(reference.BlockTableRecord).Name);
                var entities = drawing.Entities(reference.BlockTableRecord);
                Assert.Equal(5000.0, entities.OfType<DBPoint>().Single().Position.Y);
                MText label = entities.OfType<MText>().Single();
                Assert.Equal("TS1000", label.Contents);
                Assert.Equal("TS_POINTS", label.Layer);
                // The label sits 0.5 east and 3.0 north of the point: 2000 + 0.5 and 5000 + 3.0.
                Assert.Equal(new[] { 2000.5, 5003.0, 2.5 }, new[] { label.Location.X, label.Location.Y, label.TextHeight });
            }
        }

        [Fact]
        public void CarlsonPointBlock_Create_AttachesNameElevationAndCodeInRowsAboveThePoint()
        {
            using (Drawing drawing = new Drawing())
            {
                // CreateDefinitions is called before each block: the first reference's block
                // record is named Block, and after the second call the next reference gets a
                // different record.
                drawing.Api.CarlsonPointBlock_CreateDefinitions(drawing.Session);
                string hFirst = drawing.Api.Utility_GetBlockIdFromBlockReference(drawing.Session,
                    drawing.Api.CarlsonPointBlock_Create(drawing.Session, "C0", "CARLSON", 5000.0, 2000.0, 10.0, "10.00", "TREE"));
                drawing.Api.CarlsonPointBlock_CreateDefinitions(drawing.Session);
                string hReference = drawing.Api.CarlsonPointBlock_Create(drawing.Session, "C1", "CARLSON", 5000.0, 2000.0, 10.0, "10.00", "TREE");
                string hBlock = drawing.Api.Utility_GetBlockIdFromBlockReference(drawing.Session, hReference);
                // The definition is added to the second reference's block on layer pntattrs with
                // the final argument false, which the test expects to give an invisible
                // definition.
                string hDefinition = drawing.Api.Attributes_CreateAttributeDefinition(drawing.Session, hBlock, "NOTE:", "NOTE", "", 0.0, 0.0, 0.0, "pntattrs", 3, false);
                string hNote = drawing.Api.Attributes_CreateAttribute(drawing.Session, hReference, hDefinition, "NOTE", "old oak", 5000.0, 2000.0, 10.0);

                BlockReference reference = drawing.Read<BlockReference>(hReference);
                Assert.Equal("CARLSON", reference.Layer);
                Assert.Equal("Block", drawing.Read<BlockTableRecord>(hFirst).Name);
                Assert.NotEqual(hFirst, hBlock);
                Assert.True(drawing.Read<AttributeDefinition>(hDefinition).Invisible);
                var rows = reference.AttributeCollection.Cast<ObjectId>().Select(id => drawing.Read<AttributeReference>(id)).ToList();
                Assert.Equal(new[] { "PT#", "ELEV2", "DESC2", "NOTE" }, rows.Select(row => row.Tag));
                Assert.Equal(new[] { "C1", "10.00", "TREE", "old oak" }, rows.Select(row => row.TextString));
                // The rows stand 12 apart, starting at the point: PT# at 5000, ELEV2 at 5012,
                // DESC2 at 5024 and the added NOTE at 5036, all at X 2002, which is 2 east of the
                // point.
                Assert.Equal(new[] { 5000.0, 5012.0, 5024.0, 5036.0 }, rows.Select(row => row.Position.Y));
                Assert.All(rows, row => Assert.Equal(2002.0, row.Position.X));
                Assert.Equal("pntelev", rows[1].Layer);
                // The handle from Attributes_CreateAttribute is the handle of the fourth attribute
                // on the reference.
                Assert.Equal(hNote, WelneNix.DatabaseServices.ObjectIdToHandle(rows[3].ObjectId));
            }
        }

        [Fact]
        public void QuariTra_CreatesPointsAndFillsPointGroupsWithoutASession()
        {
            // No Drawing session is open here, and Application_Initialize alone is enough for
            // AeccPointIE.
            new CSelvatroToCivil3DAPIImpl().Application_Initialize(true);
            string id = AeccPointIE.Create("2000", "QUARITRA", 5000.0, 2000.0, 10.0);
            AeccPoint point = Drawing.Civil<AeccPoint>(id);
            Assert.Equal(new[] { 2000.0, 5000.0 }, new[] { point.Easting, point.Northing });
            Assert.Equal("QUARITRA", point.Layer);
            Assert.Equal(point.Number.ToString(), AeccPointIE.GetPointNumberAsString(id));
            // A short session creates QUARITRA7 with style 1 and is disposed before the styled
            // point is added.
            using (Drawing drawing = new Drawing())
            {
                drawing.Api.Layer_Create_2(drawing.Session, "QUARITRA7", 0, 1, 1, 0, 0, 0);
            }
            AeccPoint styled = Drawing.Civil<AeccPoint>(AeccPointIE.Create("2001", "QUARITRA7", 5000.0, 2000.0, 10.0, 0x0000FF, 1));
            Assert.Equal(new object[] { "QUARITRA7", 255, "SELVATRO_DASHED" }, new object[] { styled.Layer, styled.TrueColor.Red, styled.Linetype });

            string hGroup = PointGroupIE.Create("quaritra group");
            // Creating a group with an existing name returns the same id.
            Assert.Equal(hGroup, PointGroupIE.Create("quaritra group"));
            // Each AddPoint creates a new point from northing, easting and elevation and adds its
            // number to the group.
            PointGroupIE.AddPoint(hGroup, 5010.0, 2020.0, 11.0);
            PointGroupIE.AddPoint(hGroup, 5020.0, 2040.0, 12.0);

            AeccPointGroup group = Drawing.Civil<AeccPointGroup>(hGroup);
            AeccPoint last = ((IAeccDatabase)Drawing.Database.AcadDatabase).Points.Last();
            // Two points were added, so the group's include list holds the last two numbers joined
            // by a comma, for example 41,42.
            Assert.Equal((last.Number - 1) + "," + last.Number, group.QueryBuilder.IncludeNumbers);
            Assert.Equal(2, group.PointCount);
            Assert.Equal(new[] { 2040.0, 5020.0, 12.0 }, new[] { last.Easting, last.Northing, last.Elevation });
        }
    }
}
