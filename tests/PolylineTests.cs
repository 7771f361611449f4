/*
 * Checks polylines, arcs and the Topsurv blocks that wrap them: vertex order and bulge, colour,
 * linetype and line weight taken from the API's numeric codes, later changes made through the Set
 * calls, and the shared linetype records that the style codes create. Entities are read back by
 * the hexadecimal handles that the create calls return.
 */
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace Tests
{
    public class PolylineTests
    {
        /// <summary>
        /// Indexed by style code: code 0 gives ByLayer in this spelling, and codes 1 to 4 give the
        /// four named linetypes.
        /// </summary>
        private static readonly string[] StyleLinetypes = { "ByLayer", "SELVATRO_DASHED", "SELVATRO_DOTTED", "SELVATRO_DASHDOTTED", "SELVATRO_DASHDOTDOTTED" };

        [Fact]
        public void Polyline_AddPoint_PutsEastAsXAndNorthAsYWithTheBulge()
        {
            // Declared outside the session so that a second session can read the line after the
            // first has been disposed and its transaction closed.
            string hLine;
            using (Drawing drawing = new Drawing())
            {
                drawing.Api.Layer_Create(drawing.Session, "SURVEY");
                Assert.NotEmpty(drawing.Api.AeccPoint_Create(drawing.Session, "1000", "SURVEY", 5000.0, 2000.0, 10.0));
                // false asks for a lightweight Polyline, while true, as in the next test, gives a
                // Polyline3d.
                hLine = drawing.Api.Polyline_Create(drawing.Session, "boundary", "SURVEY", false);
                drawing.Api.Polyline_AddPoint(drawing.Session, hLine, 5000.0, 2000.0, 10.0, 0.0);
                // Adding a vertex to a lightweight polyline returns an empty string, while the 3d
                // polyline below returns the vertex handle.
                Assert.Equal(string.Empty, drawing.Api.Polyline_AddPoint(drawing.Session, hLine, 5010.0, 2020.0, 11.5, 0.5));
            }

            using (Drawing drawing = new Drawing())
            {
                Polyline line = drawing.Read<Polyline>(hLine);
                Assert.Equal(2, line.NumberOfVertices);
                Assert.Equal(2020.0, line.GetPoint2dAt(1).X);
                Assert.Equal(5010.0, line.GetPoint2dAt(1).Y);
                // The bulge belongs to the vertex it was added with, here index 1.
                Assert.Equal(0.5, line.GetBulgeAt(1));
                Assert.Equal("SURVEY", line.Layer);
            }
        }

        [Fact]
        public void Polyline_Create_2_Gives3dPolylineItsVerticesColourLinetypeAndWeight()
        {
            using (Drawing drawing = new Drawing())
            {
                // Colour 0x0000FF, style 1 and width 2 give red 255, the dashed linetype and
                // LineWeight060.
                string hLine = drawing.Api.Polyline_Create_2(drawing.Session, "edge", "LINES", 0x0000FF, 1, 2, true);
                string hVertex = drawing.Api.Polyline_AddPoint(drawing.Session, hLine, 5000.0, 2000.0, 10.0, 0.0);

                Polyline3d line = drawing.Read<Polyline3d>(hLine);
                Assert.Equal(new[] { 255, 0, 0 }, Drawing.Rgb(line.Color));
                Assert.Equal("SELVATRO_DASHED", line.Linetype);
                Assert.Equal(LineWeight.LineWeight060, line.LineWeight);
                Assert.Equal("LINES", line.Layer);
                PolylineVertex3d vertex = drawing.Read<PolylineVertex3d>(hVertex);
                Assert.Equal(new[] { 2000.0, 5000.0, 10.0 }, new[] { vertex.Position.X, vertex.Position.Y, vertex.Position.Z });
                // The returned handle is the one vertex that the 3d polyline holds.
                Assert.Equal(vertex.ObjectId, line.Cast<ObjectId>().Single());

                drawing.Api.Polyline_SetColor(drawing.Session, hLine, 0x00FF00);
                drawing.Api.Polyline_SetStyle(drawing.Session, hLine, 3);
                drawing.Api.Polyline_SetWidth(drawing.Session, hLine, 5);

                // The line read before the Set calls shows the new values: 0x00FF00 is green,
                // style 3 is dash-dotted and width 5 gives LineWeight140.
                Assert.Equal(new[] { 0, 255, 0 }, Drawing.Rgb(line.Color));
                Assert.Equal("SELVATRO_DASHDOTTED", line.Linetype);
                Assert.Equal(LineWeight.LineWeight140, line.LineWeight);
            }
        }

        [Fact]
        public void StyleCodes_PickTheLinetypeReusingItsRecordAndNegativeValuesGiveByLayer()
        {
            using (Drawing drawing = new Drawing())
            {
                for (int style = 0; style <= 4; style++)
                {
                    Curve line = drawing.Read<Curve>(drawing.Api.Polyline_Create_2(drawing.Session, "styled", "STYLES", 0, style, 1, false));
                    Curve arc = drawing.Read<Curve>(drawing.Api.Arc_Create(drawing.Session, "styled", "STYLES", 0.0, 0.0, 0.0, 1.0, 0.0, 1.0, 0, style, 1));

                    Assert.Equal(StyleLinetypes[style], line.Linetype);
                    Assert.Equal(StyleLinetypes[style], arc.Linetype);
                }
                LinetypeTable linetypes = drawing.Read<LinetypeTable>(Drawing.Database.LinetypeTableId);
                // Read by name from the linetype table, the four linetypes have these pattern
                // lengths and dash counts: dashed 0.75 with 2, dotted 0.1 with 2, dash-dotted 0.2
                // with 4, and dash-dot-dotted 0.25 with 6.
                Assert.Equal(new[] { 0.75, 0.1, 0.2, 0.25 }, StyleLinetypes.Skip(1).Select(name => drawing.Read<LinetypeTableRecord>(linetypes[name]).PatternLength));
                Assert.Equal(new[] { 2, 2, 4, 6 }, StyleLinetypes.Skip(1).Select(name => drawing.Read<LinetypeTableRecord>(linetypes[name]).NumDashes));

                // Passing -1 for colour, style and width gives ByLayer for all three, and the
                // linetype is then BYLAYER in capitals, unlike the ByLayer that style 0 gives.
                foreach (Curve byLayer in new[]
                {
                    drawing.Read<Curve>(drawing.Api.Polyline_Create_2(drawing.Session, "bylayer", "STYLES", -1, -1, -1, true)),
                    drawing.Read<Curve>(drawing.Api.Arc_Create(drawing.Session, "bylayer", "STYLES", 0.0, 0.0, 0.0, 1.0, 0.0, 1.0, -1, -1, -1)),
                })
                {
                    Assert.Equal(ColorMethod.ByLayer, byLayer.Color.ColorMethod);
                    Assert.Equal("BYLAYER", byLayer.Linetype);
                    Assert.Equal(LineWeight.ByLayer, byLayer.LineWeight);
                }
            }
        }

        [Fact]
        public void Arc_Create_PutsTheArcAroundItsCentreWithColourLinetypeAndWeight()
        {
            using (Drawing drawing = new Drawing())
            {
                // Without colour, style and width the arc keeps the ByLayer linetype; with style 2
                // and width 3 it gets the dotted linetype and LineWeight090.
                Arc plain = drawing.Read<Arc>(drawing.Api.Arc_Create(drawing.Session, "arc", "ARCS", 5000.0, 2000.0, 10.0, 25.0, 0.5, 1.5));
                Arc styled = drawing.Read<Arc>(drawing.Api.Arc_Create(drawing.Session, "arc", "ARCS", 5000.0, 2000.0, 10.0, 25.0, 0.5, 1.5, 0x0000FF, 2, 3));

                // The centre takes east as X and north as Y, and the radius and angles are stored
                // as given.
                Assert.Equal(new[] { 2000.0, 5000.0, 10.0, 25.0, 0.5, 1.5 }, new[] { plain.Center.X, plain.Center.Y, plain.Center.Z, plain.Radius, plain.StartAngle, plain.EndAngle });
                Assert.Equal("ARCS", plain.Layer);
                Assert.Equal("ByLayer", plain.Linetype);
                Assert.Equal(255, styled.Color.Red);
                Assert.Equal("SELVATRO_DOTTED", styled.Linetype);
                Assert.Equal(LineWeight.LineWeight090, styled.LineWeight);
            }
        }

        [Fact]
        public void TopsurvBlocks_Create_ReturnTheReferenceAndNameTheLineOrArcInsideTheBlock()
        {
            using (Drawing drawing = new Drawing())
            {
                string hLine, hArc;
                // Each call returns the block reference and passes out the handle of the line or
                // arc inside the block; the block is named after the first string and also holds
                // an MText label with that name.
                string hLineBlock = drawing.Api.TopsurvPolylineBlock_Create(drawing.Session, "TS_LINE", "TS_LINES", 5000.0, 2000.0, 10.0, 0x0000FF, 1, 2, false, out hLine);
                string hArcBlock = drawing.Api.TopsurvArcBlock_Create(drawing.Session, "TS_ARC", "TOPSURV", 5000.0, 2000.0, 10.0, 25.0, 0.5, 1.5, 0x0000FF, 4, 2, out hArc);

                BlockReference lineBlock = drawing.Read<BlockReference>(hLineBlock);
                Assert.Equal("TS_LINES", lineBlock.Layer);
                Assert.Equal("TS_LINE", drawing.Read<BlockTableRecord>(lineBlock.BlockTableRecord).Name);
                Polyline line = drawing.Read<Polyline>(hLine);
                Assert.Contains(line, drawing.Entities(lineBlock.BlockTableRecord));
                Assert.Equal("SELVATRO_DASHED", line.Linetype);
                Assert.Equal("TS_LINE", drawing.Entities(lineBlock.BlockTableRecord).OfType<MText>().Single().Contents);

                BlockReference arcBlock = drawing.Read<BlockReference>(hArcBlock);
                Arc arc = drawing.Read<Arc>(hArc);
                Assert.Contains(arc, drawing.Entities(arcBlock.BlockTableRecord));
                Assert.Equal(new[] { 2000.0, 5000.0, 25.0 }, new[] { arc.Center.X, arc.Center.Y, arc.Radius });
                Assert.Equal(new[] { 255, 0, 0 }, Drawing.Rgb(arc.Color));
                // Style 4 gives the dash-dot-dotted linetype on the arc itself.
                Assert.Equal("SELVATRO_DASHDOTDOTTED", arc.Linetype);
                Assert.Equal("TOPSURV", arcBlock.Layer);
            }
        }
    }
}
