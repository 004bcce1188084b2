/*
 * Tests DXF reading and writing through the WW.Cad model and reader. One test writes a hand-built
 * DXF to a temporary file, reads it, and checks entities, units, layer state and colour, arc
 * angles, bulges, a block insert and the drawing's bounds. A theory builds a model in code, writes
 * it to memory as R2000-style and R12, reads it back, and compares the result. A last test checks
 * that DWG reading throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Cad.Drawing;
using WW.Math;
using Xunit;

namespace NestFab.Tests
{
    // The WW.Cad stand-in (stubs/WW.Cad): DXF read, write and read back, through the reader alone.
    public class DxfTests
    {
        /// <summary>
        /// Each group code and its value go on lines of their own, joined by CRLF, with a closing
        /// CRLF so the final EOF line is terminated.
        /// </summary>
        private static string Dxf(params string[] codesAndValues)
        {
            return string.Join("\r\n", codesAndValues) + "\r\n";
        }

        [Fact]
        public void ReaderReadsLineArcCircleBulgedPolylineAndBlockInsert()
        {
            // The "N" format gives 32 hex digits without hyphens, so concurrent runs get distinct
            // files.
            string path = Path.Combine(Path.GetTempPath(), "wwcad-read-" + Guid.NewGuid().ToString("N") + ".dxf");
            // The colour number -1 on layer CUT marks the layer off in DXF. $INSUNITS 4 is
            // millimetres, and angles 50/51 are given in degrees. The polyline's 90/70 say four
            // vertices and closed, and only its first vertex has a bulge, 42 = 1, a half circle.
            // The insert scales the block by 2 and turns it 90 degrees.
            File.WriteAllText(path, Dxf(
                "0", "SECTION", "2", "HEADER", "9", "$ACADVER", "1", "AC1015", "9", "$INSUNITS", "70", "4", "0", "ENDSEC",
                "0", "SECTION", "2", "TABLES", "0", "TABLE", "2", "LAYER", "70", "1",
                "0", "LAYER", "2", "CUT", "70", "0", "62", "-1", "6", "CONTINUOUS", "0", "ENDTAB", "0", "ENDSEC",
                "0", "SECTION", "2", "BLOCKS", "0", "BLOCK", "8", "0", "2", "HOLE", "70", "0", "10", "5", "20", "0", "30", "0",
                "0", "CIRCLE", "8", "0", "10", "5", "20", "0", "30", "0", "40", "1", "0", "ENDBLK", "8", "0", "0", "ENDSEC",
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "CUT", "10", "0", "20", "0", "30", "0", "11", "100", "21", "0", "31", "0",
                "0", "ARC", "8", "CUT", "62", "5", "10", "50", "20", "50", "30", "0", "40", "20", "50", "0", "51", "90",
                "0", "CIRCLE", "8", "CUT", "10", "30", "20", "30", "30", "0", "40", "5",
                "0", "LWPOLYLINE", "8", "CUT", "90", "4", "70", "1", "10", "0", "20", "0", "42", "1", "10", "10", "20", "0",
                "10", "10", "20", "10", "10", "0", "20", "10",
                "0", "INSERT", "8", "CUT", "2", "HOLE", "10", "60", "20", "60", "30", "0", "41", "2", "42", "2", "50", "90",
                "0", "ENDSEC", "0", "EOF"));
            DxfModel model;
            using (DxfReader reader = new DxfReader(path))
            {
                model = reader.Read();
            }
            // The file is removed before any assertion runs, so a failing check leaves nothing
            // behind.
            File.Delete(path);

            Assert.Equal(new[] { "LINE", "ARC", "CIRCLE", "LWPOLYLINE", "INSERT" }, model.Entities.Select(e => e.EntityType));
            Assert.Equal(DrawingUnits.Millimeters, model.Header.InsUnits);
            DxfLayer cut = model.Layers["CUT"];
            // The negative colour number is read as the layer being off.
            Assert.False(cut.Enabled);
            // Its absolute value, index 1, is red.
            Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0).ToArgb(), cut.Color.ToSystemDrawingColor().ToArgb());
            // The entity's layer must be the very object held in the layer table, not a copy by
            // name.
            Assert.Same(cut, model.Entities[0].Layer);
            DxfArc arc = (DxfArc)model.Entities[1];
            // The 90 degrees in the file come back as radians, checked to 12 digits.
            Assert.Equal(Math.PI / 2.0, arc.EndAngle, 12);
            // The arc's own code 62 gives it an indexed colour rather than a by-layer one.
            Assert.Equal(ColorType.ByColorIndex, arc.Color.ColorType);
            DxfLwPolyline polyline = (DxfLwPolyline)model.Entities[3];
            Assert.True(polyline.Closed);
            // Vertices without code 42 read as bulge 0.
            Assert.Equal(new[] { 1.0, 0.0, 0.0, 0.0 }, polyline.Vertices.Select(v => v.Bulge));
            DxfInsert insert = (DxfInsert)model.Entities[4];
            // The insert is resolved to the table's block object, whose base point 5 is what lets
            // the circle at x = 5 land on the insertion point.
            Assert.Same(model.Blocks["HOLE"], insert.Block);
            Assert.Equal(5.0, insert.Block.BasePoint.X);
            Assert.IsType<DxfCircle>(insert.Block.Entities.Single());

            // Bounds come from the flattened drawing: the bulge arcs below y = 0 and the block circle
            // (radius 1 scaled by 2) lands at the insertion point.
            cut.Enabled = true;
            BoundsCalculator bounds = new BoundsCalculator();
            bounds.GetBounds(model);
            // Max x 100 comes from the line's end and max y 70 from the arc's top (50 + 20). The
            // insert's circle spans 58 to 62, inside those limits.
            Assert.Equal(new[] { 0.0, -5.0, 100.0, 70.0 }, new[] { bounds.Bounds.Corner1.X, bounds.Bounds.Corner1.Y, bounds.Bounds.Corner2.X, bounds.Bounds.Corner2.Y }.Select(v => Math.Round(v, 6)));
        }

        [Theory]
        [InlineData(DxfVersion.Dxf15)]
        [InlineData(DxfVersion.Dxf12)]
        public void WrittenModelReadsBackWithTheSameEntities(DxfVersion version)
        {
            DxfModel model = new DxfModel(version);
            // A non-ASCII layer name checks that names survive the write and read in both
            // versions.
            DxfLayer cut = new DxfLayer("切割") { Color = WW.Cad.Model.Color.CreateFromColorIndex(1) };
            model.Layers.Add(cut);
            DxfBlock block = new DxfBlock("HOLE") { BasePoint = new Vector3D(5.0, 0.0, 0.0) };
            block.Entities.Add(new DxfCircle(new Point3D(5.0, 0.0, 0.0), 1.0));
            model.Blocks.Add(block);
            DxfLwPolyline polyline = new DxfLwPolyline { Closed = true, Layer = cut };
            polyline.Vertices.Add(new DxfLwPolyline.Vertex(0.0, 0.0, 1.0));
            polyline.Vertices.Add(new DxfLwPolyline.Vertex(10.0, 0.0, 0.0));
            polyline.Vertices.Add(new DxfLwPolyline.Vertex(10.0, 10.0, 0.0));
            model.Entities.Add(new DxfLine(new Point2D(0.0, 0.0), new Point2D(100.0, 0.0)) { Layer = cut });
            // RGB 10, 20, 30 is 0x0A141E, the value expected back where true colour is kept.
            model.Entities.Add(new DxfArc(new Point3D(50.0, 50.0, 0.0), 20.0, 0.0, Math.PI / 2.0) { Color = EntityColor.CreateFromRgb(10, 20, 30) });
            model.Entities.Add(new DxfCircle(new Point3D(30.0, 30.0, 0.0), 5.0));
            model.Entities.Add(polyline);
            model.Entities.Add(new DxfInsert(block, new Point3D(60.0, 60.0, 0.0)) { Rotation = Math.PI / 2.0 });
            model.Entities.Add(new DxfText("零件 A", new Point3D(1.0, 2.0, 0.0), 2.5));

            MemoryStream stream = new MemoryStream();
            new DxfWriter(stream, model, false).Write();
            // The stream is rewound so the reader starts at the first group code.
            stream.Position = 0;
            DxfModel read = DxfReader.Read(stream);

            // A lightweight polyline may come back as POLYLINE, so that name is mapped before the
            // type lists are compared.
            Assert.Equal(model.Entities.Select(e => e.EntityType), read.Entities.Select(e => e.EntityType).Select(t => t == "POLYLINE" ? "LWPOLYLINE" : t));
            Assert.Equal("切割", read.Entities[0].Layer.Name);
            Assert.Equal(1, read.Layers["切割"].Color.ColorIndex);
            DxfArc arc = (DxfArc)read.Entities[1];
            Assert.Equal(Math.PI / 2.0, arc.EndAngle, 12);
            // R12 has no true colours: the nearest colour index is written instead.
            int nearest = WW.Cad.Model.Color.CreateFromColorIndex(EntityColor.CreateFromRgb(10, 20, 30).ColorIndex).Rgb;
            Assert.Equal(version == DxfVersion.Dxf12 ? nearest : 0x0A141E, arc.Color.Rgb);
            // Either polyline class is viewed through IVertex2D so one check covers both versions.
            IList<IVertex2D> vertices = read.Entities[3] is DxfLwPolyline
                ? ((DxfLwPolyline)read.Entities[3]).Vertices.ConvertAll<IVertex2D>(v => v)
                : ((DxfPolyline2D)read.Entities[3]).Vertices.ConvertAll<IVertex2D>(v => v);
            // X positions 0, 10, 10 come first, then bulges 1, 0, 0, matching the vertices added
            // above.
            Assert.Equal(new[] { 0.0, 10.0, 10.0, 1.0, 0.0, 0.0 }, vertices.Select(v => v.Position.X).Concat(vertices.Select(v => v.Bulge)));
            DxfInsert insert = (DxfInsert)read.Entities[4];
            Assert.Equal("HOLE", insert.Block.Name);
            Assert.Equal(Math.PI / 2.0, insert.Rotation, 12);
            Assert.Equal(5.0, ((DxfCircle)insert.Block.Entities.Single()).Center.X);
            Assert.Equal("零件 A", ((DxfText)read.Entities[5]).Text);
        }

        [Fact]
        public void DwgIsRefusedWithAClearMessage()
        {
            // Only reading a .dwg path is attempted, and it is expected to fail with
            // NotSupportedException.
            NotSupportedException error = Assert.Throws<NotSupportedException>(() => new DwgReader("part.dwg").Read());
            Assert.Contains("DWG is not supported", error.Message);
        }
    }
}
