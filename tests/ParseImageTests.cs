/*
 * Builds small ImageDisk images in memory, splits them with ParseImage and checks the side files
 * and the warning text byte for byte. Each test instance gets its own GUID-named temporary folder
 * from the constructor and removes it in Dispose, so tests never share output files. Expected
 * outputs are built with the same Track helper as inputs and differ only in head flag bytes and
 * maps.
 */
namespace IMDSplit.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using Xunit;

    public sealed class ParseImageTests : IDisposable
    {
        private static readonly byte[] Header = Text("IMD 1.18: test\r\n\x1a");
        /// <summary>
        /// Sector 1 is full data, type 1 with 128 bytes of 0x41, and sector 2 is compressed, type 2
        /// with fill 0xe5; so a side using it is not blank.
        /// </summary>
        private static readonly byte[] Sectors = Join(new byte[] { 1 }, Enumerable.Repeat((byte) 0x41, 128).ToArray(), new byte[] { 2, 0xe5 });
        /// <summary>
        /// Both sectors are compressed fill only, so a side made of these is reported as blank.
        /// </summary>
        private static readonly byte[] BlankSectors = { 2, 0xe5, 2, 0xe5 };
        private static readonly byte[] UnavailableSector = { 0, 2, 0xe5 };
        private static readonly byte[] NoMaps = new byte[0];
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ParseImageTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static byte[] Text(string text)
        {
            return text.Select(c => (byte) c).ToArray();
        }

        private static byte[] Join(params byte[][] parts)
        {
            return parts.SelectMany(part => part).ToArray();
        }

        // A track of two 128-byte sectors, numbered 1 and 2, with the maps that its head byte's flags announce.
        private static byte[] Track(byte cylinder, byte head, byte[] maps, byte[] sectors)
        {
            // Mode 5, cylinder, head/flags byte, two sectors, size code 0 for 128-byte sectors,
            // and numbering map 1, 2; any cylinder map comes before a head map.
            return Join(new byte[] { 5, cylinder, head, 2, 0, 1, 2 }, maps, sectors);
        }

        /// <summary>
        /// Returns the path without its extension so callers can append -1.imd or -2.imd.
        /// </summary>
        private string Split(byte[] image, out string errtext)
        {
            string file = Path.Combine(folder, "disk.imd");
            File.WriteAllBytes(file, image);
            errtext = null;
            Module1.ParseImage(file, ref errtext);
            return Path.Combine(folder, "disk");
        }

        [Fact]
        public void SplitsTwoSidedImageIntoOneFileASide()
        {
            // Side 2 expects 0x01 to become 0x00 and 0x81 to become 0x80. It expects 0xc1 with
            // head map 0,0 to become 0x80 without that map, and 0xc1 with 1,1 to become 0xc0 with
            // it. Head-0 tracks keep their order unchanged.
            byte[] image = Join(
                Header,
                Track(0, 0x00, NoMaps, Sectors),
                Track(0, 0x01, NoMaps, Sectors),
                Track(1, 0x81, new byte[] { 1, 1 }, Sectors),
                Track(2, 0xc1, new byte[] { 2, 2, 0, 0 }, Sectors),
                Track(1, 0x80, new byte[] { 1, 1 }, Sectors),
                Track(3, 0xc1, new byte[] { 3, 3, 1, 1 }, Sectors),
                Track(2, 0x00, NoMaps, UnavailableSector));

            string name = Split(image, out string errtext);

            Assert.Equal("", errtext);
            Assert.Equal(Join(
                Text("IMD 1.18: test\r\nSide-1\r\n\x1a"),
                Track(0, 0x00, NoMaps, Sectors),
                Track(1, 0x80, new byte[] { 1, 1 }, Sectors),
                Track(2, 0x00, NoMaps, UnavailableSector)), File.ReadAllBytes(name + "-1.imd"));
            Assert.Equal(Join(
                Text("IMD 1.18: test\r\nSide-2\r\n\x1a"),
                Track(0, 0x00, NoMaps, Sectors),
                Track(1, 0x80, new byte[] { 1, 1 }, Sectors),
                Track(2, 0x80, new byte[] { 2, 2 }, Sectors),
                Track(3, 0xc0, new byte[] { 3, 3, 1, 1 }, Sectors)), File.ReadAllBytes(name + "-2.imd"));
        }

        [Fact]
        public void CommandLineSplitsAPathWithSpaces()
        {
            string file = Path.Combine(folder, "my disk.imd");
            File.WriteAllBytes(file, Join(Header, Track(0, 0x00, NoMaps, Sectors), Track(0, 0x01, NoMaps, Sectors)));

            // A single argument longer than one character skips the dialog and is split directly.
            Module1.Main(new[] { file });

            Assert.True(File.Exists(Path.Combine(folder, "my disk-1.imd")));
            Assert.True(File.Exists(Path.Combine(folder, "my disk-2.imd")));
        }

        [Fact]
        public void SingleSidedImageWarnsAndLeavesNoSide2()
        {
            byte[] image = Join(Header, Track(0, 0x00, NoMaps, Sectors));

            string name = Split(image, out string errtext);

            Assert.Equal("Single-sided disk, side 2 not written\r\n", errtext);
            Assert.True(File.Exists(name + "-1.imd"));
            Assert.False(File.Exists(name + "-2.imd"));
        }

        [Fact]
        public void BlankSidesWarnEachOnItsOwnLine()
        {
            byte[] image = Join(Header, Track(0, 0x00, NoMaps, BlankSectors), Track(0, 0x01, NoMaps, BlankSectors));

            Split(image, out string errtext);

            // The side-2 warning is expected before the side-1 warning.
            Assert.Equal("Side 2 appears to be formatted blank\r\nSide 1 appears to be formatted blank\r\n", errtext);
        }

        [Fact]
        public void MissingFileIsReported()
        {
            string errtext = null;

            Module1.ParseImage(Path.Combine(folder, "missing.imd"), ref errtext);

            Assert.Equal("File not found or invalid format", errtext);
        }
    }
}
