/*
 * Checks where text rows land. Each row sits above the given northing by the text size plus a gap
 * and is shifted east by that gap, and GlobalSettings_SetTextSize changes the height and spacing
 * of later text and attribute definitions.
 */
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace Tests
{
    public class TextTests
    {
        [Fact]
        public void Text_Write_PutsRowNAtNorthPlusNTimesTextSizeAndFontDistance()
        {
            using (Drawing drawing = new Drawing())
            {
                drawing.Api.Layer_Create(drawing.Session, "NOTES");
                // Arguments are northing, easting, elevation and row. At the default size 10 the
                // step is 12, so Y = 5000 + 2 × 12 = 5024 and X = 2000 + 2.
                MText text = drawing.Read<MText>(drawing.Api.Text_Write(drawing.Session, "NOTES", "hello", 5000.0, 2000.0, 10.0, 2));

                Assert.Equal("hello", text.Contents);
                Assert.Equal("NOTES", text.Layer);
                Assert.Equal(new[] { 2002.0, 5024.0, 10.0, 10.0 }, new[] { text.Location.X, text.Location.Y, text.Location.Z, text.TextHeight });
                Assert.Equal(Drawing.Database.Textstyle, text.TextStyle);
            }
        }

        [Fact]
        public void Text_WriteInfoText_WritesFourRowsOnTheInfoLayers()
        {
            using (Drawing drawing = new Drawing())
            {
                drawing.Api.InfoLayers_Create(drawing.Session);
                drawing.Api.Text_WriteInfoText(drawing.Session, "P1", "10.00", "TREE", "oak", 5000.0, 2000.0, 10.0);

                // Takes the last four MText entities, in the order model space lists them.
                var rows = drawing.ModelSpace().OfType<MText>().Reverse().Take(4).Reverse().ToList();
                Assert.Equal(new[] { "P1", "10.00", "TREE", "oak" }, rows.Select(row => row.Contents));
                Assert.Equal(new[] { "pntno", "pntelev", "pntdesc", "pntattrs" }, rows.Select(row => row.Layer));
                // Rows 0 to 3 step up by 12 from 5000.
                Assert.Equal(new[] { 5000.0, 5012.0, 5024.0, 5036.0 }, rows.Select(row => row.Location.Y));
            }
        }

        [Fact]
        public void GlobalSettings_SetTextSize_SizesAndSpacesLaterTextAndAttributeRows()
        {
            using (Drawing drawing = new Drawing())
            {
                // At size 2.5 the gap is 0.5 and the step is 3; the gap is one fifth of the size,
                // just as 2 is of 10.
                drawing.Api.GlobalSettings_SetTextSize(drawing.Session, 2.5);
                drawing.Api.Layer_Create(drawing.Session, "NOTES");
                MText text = drawing.Read<MText>(drawing.Api.Text_Write(drawing.Session, "NOTES", "small", 5000.0, 2000.0, 10.0, 3));
                string hBlock = drawing.Api.Utility_GetBlockIdFromBlockReference(drawing.Session,
                    drawing.Api.TopsurvPointBlock_Create(drawing.Session, "TEXTSIZE", "NOTES", 5000.0, 2000.0, 10.0));
                AttributeDefinition definition = drawing.Read<AttributeDefinition>(
                    drawing.Api.Attributes_CreateAttributeDefinition(drawing.Session, hBlock, "NOTE:", "NOTE", "", 5000.0, 2000.0, 10.0, "NOTES", 2, true));

                // Text row 3 sits at 5000 + 3 × 3 = 5009, and attribute row 2 at 5000 + 2 × 3 =
                // 5006.
                Assert.Equal(new[] { 2000.5, 5009.0, 2.5 }, new[] { text.Location.X, text.Location.Y, text.TextHeight });
                Assert.Equal(new[] { 2000.5, 5006.0, 2.5 }, new[] { definition.Position.X, definition.Position.Y, definition.Height });
                // Passing true as the last argument is expected to leave the definition visible.
                Assert.False(definition.Invisible);
            }
        }
    }
}
