/*
 * Splits a two-sided ImageDisk (.imd) image into two single-sided images, one per head. The path
 * comes from the command line or from a file dialog. Main picks the mode. ParseImage reads the
 * input in one forward pass and reports through errtext, which Main shows in a message box or on
 * the console. The text header goes to both outputs with a side tag. Each track is then routed by
 * head, and head-1 track headers are rewritten so the second file reads as head 0.
 */
namespace IMDSplit
{
    using IMDSplit.My;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [StandardModule]
    sealed class Module1
    {
        /// <summary>
        /// AttachConsole with -1 joins the parent process's console, so a run from a command prompt
        /// can print there; FreeConsole leaves it.
        /// </summary>
        [DllImport("kernel32.dll", CharSet=CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern bool AttachConsole(int dwProcessId);
        [DllImport("kernel32.dll", CharSet=CharSet.Ansi, SetLastError=true, ExactSpelling=true)]
        public static extern bool FreeConsole();
        [STAThread]
        public static void Main(string[] args)
        {
            // Rejoining the arguments with single spaces restores a path that the shell split at
            // spaces, though runs of spaces inside it collapse to one.
            string commandLine = string.Join(" ", args);
            string errtext = "";
            // An empty or one-character command line opens the file dialog; anything longer is
            // taken as the path.
            if (commandLine.Length <= 1)
            {
                try
                {
                    // A cancelled dialog yields an empty path, which File.Open rejects, so the
                    // failure message is shown.
                    string filelong = Conversions.ToString(prompt("*.imd"));
                    ParseImage(filelong, ref errtext);
                    if (errtext != "")
                    {
                        Interaction.MsgBox(errtext, MsgBoxStyle.OkOnly, null);
                    }
                    return;
                }
                catch (Exception)
                {
                    return;
                }
            }
            AttachConsole(-1);
            ParseImage(commandLine, ref errtext);
            if (errtext != "")
            {
                Console.WriteLine();
                Console.WriteLine(errtext);
                FreeConsole();
            }
        }

        /// <summary>
        /// Writes &lt;name&gt;-1.imd and &lt;name&gt;-2.imd beside the input, replacing any
        /// existing ones. errtext comes back empty, with one or two warning lines, or with a single
        /// failure message if anything throws.
        /// </summary>
        public static void ParseImage(string filelong, ref string errtext)
        {
            byte RecordType = 0;
            byte RecordTypeExtra = 0;
            int blen = 0;
            bool side2_original_head_bit_set = false;
            bool disk1_not_blank = false;
            bool disk2_not_blank = false;
            // The maps are replaced only when a track's flags announce them; otherwise they keep
            // the previous track's bytes, or zeros before any.
            byte[] Cylinder_Map = new byte[0x1b];
            byte[] Head_Map = new byte[0x1b];
            byte[] Sector_Numbers = new byte[0x1b];
            byte[] Buffer = new byte[0x401];
            errtext = "";
            try
            {
                BinaryReader reader = new BinaryReader(File.Open(filelong, FileMode.Open, FileAccess.Read, FileShare.Read));
                // The base name is cut at the last .imd in any letter case, so C:\disks\Boot.IMD
                // gives C:\disks\Boot-1.imd. Without one, LastIndexOf gives -1 and Substring
                // throws into the catch.
                string Filename1 = filelong.Substring(0, filelong.ToUpper().LastIndexOf(".IMD")) + "-1.imd";
                string Filename2 = filelong.Substring(0, filelong.ToUpper().LastIndexOf(".IMD")) + "-2.imd";
                BinaryWriter writer_side_1 = new BinaryWriter(File.Open(Filename1, FileMode.Create, FileAccess.Write));
                BinaryWriter writer_side_2 = new BinaryWriter(File.Open(Filename2, FileMode.Create, FileAccess.Write));
                string header = "";
                char headerChar = '\0';
                // Reads the header text up to and including its 0x1A terminator, or to end of file
                // if there is none.
                while ((headerChar != '\x001a') && (reader.BaseStream.Position != reader.BaseStream.Length))
                {
                    headerChar = reader.ReadChar();
                    header = header + headerChar;
                }
                // The terminator is dropped, a side tag line is added and the terminator is put
                // back. An empty header makes Substring get -1 and throw into the catch.
                writer_side_1.Write((header.Substring(0, header.Length - 1) + "Side-1\r\n\x001a").ToCharArray());
                writer_side_2.Write((header.Substring(0, header.Length - 1) + "Side-2\r\n\x001a").ToCharArray());
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    // A track opens with a mode byte; a mode of zero is followed by one more byte,
                    // copied unchanged.
                    RecordType = reader.ReadByte();
                    if (RecordType == 0)
                    {
                        RecordTypeExtra = reader.ReadByte();
                    }
                    byte cylinder = reader.ReadByte();
                    // The low six bits are the head number; bit 7 announces a cylinder map and bit
                    // 6 a head map, each one byte per sector.
                    byte flags = reader.ReadByte();
                    byte head = (byte) (flags & 0x3f);
                    byte sectorCount = reader.ReadByte();
                    byte sizeCode = reader.ReadByte();
                    // Sector size is 128 times two to the size code: code 0 gives 128 bytes, code
                    // 3 gives 1024.
                    blen = (int) Math.Round(128.0 * Math.Pow(2.0, sizeCode));
                    Sector_Numbers = reader.ReadBytes(sectorCount);
                    if ((flags & 0x80) != 0)
                    {
                        Cylinder_Map = reader.ReadBytes(sectorCount);
                    }
                    if ((flags & 0x40) != 0)
                    {
                        Head_Map = reader.ReadBytes(sectorCount);
                    }
                    // Head-0 tracks are copied unchanged; tracks with any head other than 0 or 1
                    // are read past and written nowhere.
                    if (head == 0)
                    {
                        writer_side_1.Write(RecordType);
                        if (RecordType == 0)
                        {
                            writer_side_1.Write(RecordTypeExtra);
                        }
                        writer_side_1.Write(cylinder);
                        writer_side_1.Write(flags);
                        writer_side_1.Write(sectorCount);
                        writer_side_1.Write(sizeCode);
                        writer_side_1.Write(Sector_Numbers);
                        if ((flags & 0x80) != 0)
                        {
                            writer_side_1.Write(Cylinder_Map, 0, sectorCount);
                        }
                        if ((flags & 0x40) != 0)
                        {
                            writer_side_1.Write(Head_Map, 0, sectorCount);
                        }
                    }
                    if (head == 1)
                    {
                        writer_side_2.Write(RecordType);
                        if (RecordType == 0)
                        {
                            writer_side_2.Write(RecordTypeExtra);
                        }
                        // An all-zero head map picks 0xbe, clearing the head bit and bit 6 so the
                        // map is dropped; otherwise 0xfe clears only the head bit. E.g. 0xc1 with
                        // map 0,0 becomes 0x80, with 1,1 becomes 0xc0. When bit 6 is clear both
                        // masks agree.
                        bool headMapEmpty = true;
                        for (int i = 0; i < Head_Map.Length; i++)
                        {
                            if (Head_Map[i] != 0)
                            {
                                headMapEmpty = false;
                            }
                        }
                        byte side2Flags;
                        if (headMapEmpty)
                        {
                            side2Flags = (byte) (flags & 0xbe);
                        }
                        else
                        {
                            side2Flags = (byte) (flags & 0xfe);
                        }
                        writer_side_2.Write(cylinder);
                        writer_side_2.Write(side2Flags);
                        writer_side_2.Write(sectorCount);
                        writer_side_2.Write(sizeCode);
                        writer_side_2.Write(Sector_Numbers);
                        if ((side2Flags & 0x80) != 0)
                        {
                            writer_side_2.Write(Cylinder_Map, 0, sectorCount);
                        }
                        if ((side2Flags & 0x40) != 0)
                        {
                            writer_side_2.Write(Head_Map, 0, sectorCount);
                        }
                        side2_original_head_bit_set = true;
                    }
                    for (int j = 1; j <= sectorCount; j++)
                    {
                        byte SectorRecordType = reader.ReadByte();
                        if (head == 0)
                        {
                            writer_side_1.Write(SectorRecordType);
                        }
                        if (head == 1)
                        {
                            writer_side_2.Write(SectorRecordType);
                        }
                        // Odd types carry a full sector of blen bytes, and only these mark a side
                        // as holding data.
                        if ((SectorRecordType > 0) && ((SectorRecordType % 2) != 0))
                        {
                            Buffer = reader.ReadBytes(blen);
                            if (head == 0)
                            {
                                writer_side_1.Write(Buffer, 0, blen);
                                disk1_not_blank = true;
                            }
                            if (head == 1)
                            {
                                writer_side_2.Write(Buffer, 0, blen);
                                disk2_not_blank = true;
                            }
                        }
                        else if ((((SectorRecordType == 2) || (SectorRecordType == 4)) || (SectorRecordType == 6)) || (SectorRecordType == 8))
                        {
                            Buffer = reader.ReadBytes(1);
                            if (head == 0)
                            {
                                writer_side_1.Write(Buffer, 0, 1);
                            }
                            if (head == 1)
                            {
                                writer_side_2.Write(Buffer, 0, 1);
                            }
                        }
                        else if (SectorRecordType != 0)
                        {
                            // Any other nonzero type has one byte stepped over without being
                            // copied; type 0 carries no data.
                            reader.BaseStream.Seek(reader.BaseStream.Position + 1L, SeekOrigin.Begin);
                        }
                    }
                }
                // The writers are closed before the delete so the side-2 file is no longer held
                // open.
                reader.Close();
                writer_side_1.Close();
                writer_side_2.Close();
                // Side-2 text comes first. An output with no head-1 track is deleted, and one with
                // no full-data sector is kept with a warning. A side-1 warning is then appended.
                if (!side2_original_head_bit_set)
                {
                    MyProject.Computer.FileSystem.DeleteFile(Filename2);
                    errtext = "Single-sided disk, side 2 not written\r\n";
                }
                else if (!disk2_not_blank)
                {
                    errtext = "Side 2 appears to be formatted blank\r\n";
                }
                if (!disk1_not_blank)
                {
                    errtext = errtext + "Side 1 appears to be formatted blank\r\n";
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing file, a bad path or a truncated image, gives this
                // single message and replaces any warning.
                errtext = "File not found or invalid format";
            }
        }

        /// <summary>
        /// Shows a single-choice open dialog filtered to the pattern and returns the chosen path,
        /// or an empty string on cancel; the dialog is disposed either way.
        /// </summary>
        public static object prompt(string filter)
        {
            OpenFileDialog dialog = new OpenFileDialog {
                Multiselect = false,
                Title = "Open Imagedisk Image",
                Filter = "Image|" + filter
            };
            try
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.FileName;
                }
                return "";
            }
            finally
            {
                if (dialog != null)
                {
                    dialog.Dispose();
                }
            }
        }
    }
}
