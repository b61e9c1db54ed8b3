/*
 * Covers the three aci2rgb forms (string key, int index, list of keys) and CFF_COLORS, which reads
 * colour indexes from a file or falls back to a 256-entry table.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Teltano.Utils.Tests
{
    public class AutoCADTests
    {
        [Fact]
        public void Aci2rgb_GivesRgbForEachForm()
        {
            Assert.Equal("255,0,0", AutoCAD.aci2rgb("1"));
            Assert.Equal("255,255,255", AutoCAD.aci2rgb(7));
            Assert.Equal(new List<string> { "0,0,255", "51,51,51" }, AutoCAD.aci2rgb(new List<string> { "5", "250" }));
        }

        [Fact]
        public void Aci2rgb_UnknownKeyThrowsAndOutOfRangeIndexIsNull()
        {
            // String keys match exactly, so "007" is not "7" and throws, and a list holding the
            // unknown "256" throws too. The int form instead answers null outside 0 to 255.
            Assert.Throws<KeyNotFoundException>(() => AutoCAD.aci2rgb("007"));
            Assert.Throws<KeyNotFoundException>(() => AutoCAD.aci2rgb(new List<string> { "1", "256" }));
            Assert.Null(AutoCAD.aci2rgb(256));
            Assert.Null(AutoCAD.aci2rgb(-1));
        }

        [Fact]
        public void CffColors_ReadsIndexesInFileOrder()
        {
            // GetTempFileName already creates the file, so WriteAllLines only fills it; the
            // expected colours follow file order, 3 then 1.
            var file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "3", "1" });

            Assert.Equal(new List<string> { "0,255,0", "255,0,0" }, AutoCAD.CFF_COLORS(file));
        }

        [Fact]
        public void CffColors_MissingOrEmptyFileGivesBuiltInTable()
        {
            // An empty temp file and a path that does not exist should both give the full table:
            // index 0 black, 10 red, 255 white.
            var empty = Path.GetTempFileName();
            foreach (var file in new[] { empty, empty + ".missing" })
            {
                var colors = AutoCAD.CFF_COLORS(file);
                Assert.Equal(256, colors.Count);
                Assert.Equal("0,0,0", colors[0]);
                Assert.Equal("255,0,0", colors[10]);
                Assert.Equal("255,255,255", colors[255]);
            }
        }
    }
}
