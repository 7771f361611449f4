using Autodesk.AECC.Interop.Land;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace Tests
{
    public class SurfaceTests
    {
        [Fact]
        public void AlignmentAndCorridor_Create_AddANamedObjectOnTheLayer()
        {
            using (Drawing drawing = new Drawing())
            {
                string hAlignment = drawing.Api.Alignment_Create(drawing.Session, "centre line", "ROAD");
                string hCorridor = drawing.Api.Corridor_Create(drawing.Session, "road", "ROAD");

                AeccAlignment alignment = Drawing.Civil<AeccAlignment>(hAlignment);
                AeccCorridor corridor = Drawing.Civil<AeccCorridor>(hCorridor);
                Assert.Equal(new[] { "centre line", "ROAD" }, new[] { alignment.Name, alignment.Layer });
                Assert.Equal(new[] { "road", "ROAD" }, new[] { corridor.Name, corridor.Layer });
                Assert.True(drawing.Read<LayerTable>(Drawing.Database.LayerTableId).Has("ROAD"));
            }
        }
    }
}
