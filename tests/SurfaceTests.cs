/*
 * Checks the Civil 3D object calls: surfaces fed from a point-number range, polyface meshes built
 * vertex by vertex, and alignments and corridors. Each test reads its results back by handle,
 * either as database objects through Read or as COM objects through Drawing.Civil.
 */
using System.Linq;
using Autodesk.AECC.Interop.Land;
using Autodesk.AECC.Interop.UiLand;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace Tests
{
    public class SurfaceTests
    {
        [Fact]
        public void Surface_AddPoints_AttachesAFirstLastPointGroupToASurfaceInTheSelvatroStyle()
        {
            using (Drawing drawing = new Drawing())
            {
                // The point handle is turned into its point number, which Surface_AddPoints takes
                // as a range bound.
                string first = drawing.Api.AeccPoint_GetPointNumberAsString(drawing.Session, drawing.Api.AeccPoint_Create(drawing.Session, "1", "TIN", 0.0, 0.0, 1.0));
                drawing.Api.AeccPoint_Create(drawing.Session, "2", "TIN", 0.0, 10.0, 2.0);
                string last = drawing.Api.AeccPoint_GetPointNumberAsString(drawing.Session, drawing.Api.AeccPoint_Create(drawing.Session, "3", "TIN", 10.0, 0.0, 3.0));
                string hSurface = drawing.Api.Surface_Create(drawing.Session, "ground", "TIN");
                // A second surface shows that the style is shared: both surfaces carry it and the
                // document holds it once.
                string hSecond = drawing.Api.Surface_Create(drawing.Session, "ground 2", "TIN");

                // Only the first and last numbers are passed, yet the group must hold all three
                // points.
                drawing.Api.Surface_AddPoints(drawing.Session, hSurface, first, last);

                AeccTinSurface surface = Drawing.Civil<AeccTinSurface>(hSurface);
                Assert.Equal(new[] { "ground", "TIN", "Selvatro Surface Style" }, new[] { surface.Name, surface.Layer, surface.Style });
                Assert.Equal("Selvatro Surface Style", Drawing.Civil<AeccTinSurface>(hSecond).Style);
                IAeccDocument document = (IAeccDocument)Application.DocumentManager.MdiActiveDocument.AcadDocument;
                Assert.Single(document.SurfaceStyles, style => style.Name == "Selvatro Surface Style");
                AeccPointGroup group = surface.PointGroups.Single();
                // The bounds are joined by a hyphen, so point numbers 1 and 3 would give 1-3.
                Assert.Equal(first + "-" + last, group.QueryBuilder.IncludeNumbers);
                Assert.Equal(3, group.PointCount);
                // The group is also listed among the document's own point groups.
                Assert.Contains(group, document.PointGroups);
            }
        }

        [Fact]
        public void PolyFaceMesh_AddTriangle_ConnectsTheVerticesOfTheMesh()
        {
            using (Drawing drawing = new Drawing())
            {
                string hMesh = drawing.Api.PolyFaceMesh_Create(drawing.Session, "MESH");
                string hVertex = drawing.Api.PolyFaceMesh_AddVertex(drawing.Session, hMesh, 5000.0, 2000.0, 10.0);
                drawing.Api.PolyFaceMesh_AddVertex(drawing.Session, hMesh, 5000.0, 2010.0, 11.0);
                drawing.Api.PolyFaceMesh_AddVertex(drawing.Session, hMesh, 5010.0, 2000.0, 12.0);
                // Indices are 1-based vertex positions. The -3 stays negative, which AutoCAD reads
                // as an invisible edge, and 0 leaves the fourth corner unused, making a triangle.
                string hFace = drawing.Api.PolyFaceMesh_AddTriangle(drawing.Session, hMesh, 1, 2, -3, 0);

                PolyFaceMesh mesh = drawing.Read<PolyFaceMesh>(hMesh);
                Assert.Equal("MESH", mesh.Layer);
                // Three vertices plus one face record make four sub-entities.
                Assert.Equal(4, mesh.Cast<ObjectId>().Count());
                PolyFaceMeshVertex vertex = drawing.Read<PolyFaceMeshVertex>(hVertex);
                // Northing comes first: the 5000 passed first is read back as Y, and the 2000 as
                // X.
                Assert.Equal(new[] { 2000.0, 5000.0, 10.0 }, new[] { vertex.Position.X, vertex.Position.Y, vertex.Position.Z });
                FaceRecord face = drawing.Read<FaceRecord>(hFace);
                Assert.Equal(new short[] { 1, 2, -3, 0 }, new short[] { 0, 1, 2, 3 }.Select(i => face.GetVertexAt(i)));
            }
        }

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
                // No Layer_Create is called, yet ROAD must be in the layer table after the two
                // create calls.
                Assert.True(drawing.Read<LayerTable>(Drawing.Database.LayerTableId).Has("ROAD"));
            }
        }
    }
}
