/*
 * Creates layers through the API in a fresh drawing session and reads the layer records back to
 * check their name, colour, linetype and line weight, including what a repeat call does to an
 * existing layer.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace Tests
{
    public class LayerTests
    {
        [Fact]
        public void Layer_Create_2_GivesTheLayerColourLinetypeAndWeight()
        {
            using (Drawing drawing = new Drawing())
            {
                string hPlain = drawing.Api.Layer_Create(drawing.Session, "PLAIN");
                // Creating a layer that already exists gives back the same handle.
                Assert.Equal(hPlain, drawing.Api.Layer_Create(drawing.Session, "PLAIN"));
                // The arguments after the name are colour, style code and pixel width: 0x0000FF is
                // read low byte first, so red is 255, style 1 gives the dashed linetype and 3
                // pixels gives LineWeight090.
                LayerTableRecord layer = drawing.Read<LayerTableRecord>(drawing.Api.Layer_Create_2(drawing.Session, "STYLED", 0x0000FF, 1, 3, 0, 0, 0));

                Assert.Equal("PLAIN", drawing.Read<LayerTableRecord>(hPlain).Name);
                Assert.Equal("STYLED", layer.Name);
                Assert.Equal(new[] { 255, 0, 0 }, Drawing.Rgb(layer.Color));
                Assert.Equal("SELVATRO_DASHED", drawing.Read<LinetypeTableRecord>(layer.LinetypeObjectId).Name);
                Assert.Equal(LineWeight.LineWeight090, layer.LineWeight);
            }
        }

        [Fact]
        public void Layer_Create_2_PicksTheLinetypeByStyleCodeAndStyle0KeepsTheLayers()
        {
            using (Drawing drawing = new Drawing())
            {
                string[] names = { "SELVATRO_DASHED", "SELVATRO_DOTTED", "SELVATRO_DASHDOTTED", "SELVATRO_DASHDOTDOTTED" };
                for (int style = 1; style <= 4; style++)
                {
                    // Style codes 1 to 4 select the four linetypes in the order of names.
                    LayerTableRecord layer = drawing.Read<LayerTableRecord>(drawing.Api.Layer_Create_2(drawing.Session, "STYLE" + style, 0, style, 1, 0, 0, 0));
                    Assert.Equal(names[style - 1], drawing.Read<LinetypeTableRecord>(layer.LinetypeObjectId).Name);
                }

                // STYLE2 already exists with the dotted linetype, and asking for style 0 leaves
                // that linetype in place.
                LayerTableRecord restyled = drawing.Read<LayerTableRecord>(drawing.Api.Layer_Create_2(drawing.Session, "STYLE2", 0, 0, 1, 0, 0, 0));
                Assert.Equal("SELVATRO_DOTTED", drawing.Read<LinetypeTableRecord>(restyled.LinetypeObjectId).Name);
            }
        }

        [Fact]
        public void InfoLayers_Create_MakesTheFourInfoLayersWithTheirColours()
        {
            using (Drawing drawing = new Drawing())
            {
                drawing.Api.InfoLayers_Create(drawing.Session);

                LayerTable layers = drawing.Read<LayerTable>(Drawing.Database.LayerTableId);
                string[] names = { "pntno", "pntelev", "pntdesc", "pntattrs" };
                // Colours are checked as colour index values with the ByAci method, not as RGB.
                short[] colours = { 3, 2, 1, 6 };
                for (int i = 0; i < names.Length; i++)
                {
                    Color colour = drawing.Read<LayerTableRecord>(layers[names[i]]).Color;
                    Assert.Equal(ColorMethod.ByAci, colour.ColorMethod);
                    Assert.Equal(colours[i], colour.ColorIndex);
                }
            }
        }
    }
}
