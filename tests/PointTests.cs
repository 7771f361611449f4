using System.Linq;
using Autodesk.AECC.Interop.Land;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace Tests
{
    public class PointTests
    {
        [Fact]
        public void AeccPoint_Create_2_AppliesTheColourAndStyle()
        {
            using (Drawing drawing = new Drawing())
            {
                string id = drawing.Api.AeccPoint_Create_2(drawing.Session, "1001", "COGO", 5000.0, 2000.0, 10.0, 0x0000FF, 1);

                AeccPoint point = Drawing.Civil<AeccPoint>(id);
                Assert.Equal(new[] { 255, 0, 0 }, new[] { point.TrueColor.Red, point.TrueColor.Green, point.TrueColor.Blue });
                Assert.Equal("SELVATRO_DASHED", point.Linetype);
            }
        }

        [Fact]
        public void AeccPoint_SetColorAndSetStyle_ChangeAnExistingPoint()
        {
            using (Drawing drawing = new Drawing())
            {
                string id = drawing.Api.AeccPoint_Create(drawing.Session, "1002", "COGO", 5000.0, 2000.0, 10.0);

                drawing.Api.AeccPoint_SetColor(drawing.Session, id, 0x00FF8040);
                drawing.Api.AeccPoint_SetStyle(drawing.Session, id, 2);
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
                string unknown = (int.Parse(id) + 1000).ToString();
                LinetypeTable linetypes = drawing.Read<LinetypeTable>(Drawing.Database.LinetypeTableId);
                int records = linetypes.Cast<ObjectId>().Count();

                drawing.Api.AeccPoint_SetColor(drawing.Session, unknown, 0x0000FF);
                drawing.Api.AeccPoint_SetStyle(drawing.Session, unknown, 4);
                drawing.Api.AeccPoint_SetStyle(drawing.Session, unknown, 5);

                Assert.Equal(string.Empty, drawing.Api.AeccPoint_GetPointNumberAsString(drawing.Session, unknown));
                Assert.Null(Drawing.Civil<AeccPoint>(unknown));
                Assert.Null(Drawing.Civil<AeccPoint>(id).TrueColor);
                Assert.Equal(records, linetypes.Cast<ObjectId>().Count());
            }
        }
    }
}
