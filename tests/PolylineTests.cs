using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace Tests
{
    public class PolylineTests
    {
        [Fact]
        public void Polyline_AddPoint_PutsEastAsXAndNorthAsYWithTheBulge()
        {
            string hLine;
            using (Drawing drawing = new Drawing())
            {
                drawing.Api.Layer_Create(drawing.Session, "SURVEY");
                Assert.NotEmpty(drawing.Api.AeccPoint_Create(drawing.Session, "1000", "SURVEY", 5000.0, 2000.0, 10.0));
                hLine = drawing.Api.Polyline_Create(drawing.Session, "boundary", "SURVEY", false);
                drawing.Api.Polyline_AddPoint(drawing.Session, hLine, 5000.0, 2000.0, 10.0, 0.0);
                Assert.Equal(string.Empty, drawing.Api.Polyline_AddPoint(drawing.Session, hLine, 5010.0, 2020.0, 11.5, 0.5));
            }

            using (Drawing drawing = new Drawing())
            {
                Polyline line = drawing.Read<Polyline>(hLine);
                Assert.Equal(2, line.NumberOfVertices);
                Assert.Equal(2020.0, line.GetPoint2dAt(1).X);
                Assert.Equal(5010.0, line.GetPoint2dAt(1).Y);
                Assert.Equal(0.5, line.GetBulgeAt(1));
                Assert.Equal("SURVEY", line.Layer);
            }
        }
    }
}
