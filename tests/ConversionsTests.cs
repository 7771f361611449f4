/*
 * Checks the static conversions between AutoCAD line weights and pixel widths, from a Win32 colour
 * integer to RGB, and the renaming of names that blocks and layers cannot hold.
 */
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using WelneNix;
using Xunit;

namespace Tests
{
    public class ConversionsTests
    {
        [Fact]
        public void LineWeightToPixels_MapsEachRangeAndByLayerToOne()
        {
            // The inputs come in pairs at the two ends of each range: up to 30 gives 1 pixel, 31
            // to 60 gives 2, 61 to 90 gives 3, 91 to 106 gives 4, 107 to 211 gives 5, and -1
            // (ByLayer) gives 1.
            int[] weights = { 0, 30, 31, 60, 61, 90, 91, 106, 107, 211, -1 };

            Assert.Equal(new[] { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 1 }, weights.Select(w => Conversions.LineWeightToPixels((LineWeight)w)));
        }

        [Fact]
        public void LineWeightFromPixels_GivesTheThinnestBelowOneAndTheHeaviestAboveFive()
        {
            int[] pixels = { -3, 0, 1, 2, 3, 4, 5, 6, 40 };

            // Pixels clamp at both ends: 1 or less gives 30, then come 60, 90, 106 and 140, and
            // anything above 5 gives 200.
            Assert.Equal(new[] { 30, 30, 30, 60, 90, 106, 140, 200, 200 }, pixels.Select(p => (int)Conversions.LineWeightFromPixels(p)));
        }

        [Fact]
        public void ConvertFromWin32Color_ReadsTheLowByteAsRed()
        {
            // The value is read as 0x00BBGGRR, so 0x40 is red, 0x80 green and 0xFF blue.
            System.Drawing.Color color = Conversions.ConvertFromWin32Color(0x00FF8040);

            Assert.Equal(new[] { 0x40, 0x80, 0xFF }, new int[] { color.R, color.G, color.B });
        }

        [Fact]
        public void CreateCorrectCADName_ReplacesTheCharactersThatBlocksAndLayersRefuse()
        {
            Conversions conversions = new Conversions();

            // Blocks lose space, dot and slash; layers keep spaces but lose slash and colon;
            // OnNoFilter changes nothing; an empty layer name becomes 0; false turns all replacing
            // off.
            Assert.Equal("A_B_C_D", conversions.CreateCorrectCADName(Conversions.IEObjectTypeWithName.OnBlock, "A B.C/D", true));
            Assert.Equal("A B_C_D", conversions.CreateCorrectCADName(Conversions.IEObjectTypeWithName.OnLayer, "A B/C:D", true));
            Assert.Equal("A/B", conversions.CreateCorrectCADName(Conversions.IEObjectTypeWithName.OnNoFilter, "A/B", true));
            Assert.Equal("0", conversions.CreateCorrectCADName(Conversions.IEObjectTypeWithName.OnLayer, "", true));
            Assert.Equal("A/B", conversions.CreateCorrectCADName(Conversions.IEObjectTypeWithName.OnBlock, "A/B", false));
            Assert.Equal("", conversions.CreateCorrectCADName(Conversions.IEObjectTypeWithName.OnBlock, "", false));
        }
    }
}
