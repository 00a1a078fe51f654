using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppScale;
using CL_Works_Pro;
using CL_Works_Pro_LabelEditor;
using CommManager;
using ScaleStandIn;
using Xunit;
using static Zaldetor.Scale.Data.Structure;
using AppDefines = AlteVik.AppDefines;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// Label formats: a label file decoded by PrtRender (through LabelForm.LoadLabelFile) into its
    /// fields, and the same file downloaded to the stand-in CL5000J scale through
    /// frmMain.SendTransDataToScale.
    /// </summary>
    [Collection("AppPath")]
    public class LabelTests : IDisposable
    {
        private const byte ESC = 0x1B;
        private const int LABEL_ID = 7;
        private const int IMAGE_ID = 1;
        /// <summary>
        /// A multiple of 8 pixels, so each image row packs into IMAGE_WIDTH / 8 = 8 bytes;
        /// MakeImage and the header's image entry both rely on that.
        /// </summary>
        private const int IMAGE_WIDTH = 64;
        private const int IMAGE_HEIGHT = 80;      // 8 x 80 = 640 image bytes: three 'WJ' pieces

        private readonly string m_strDir;
        private readonly List<System.Action> m_stops = new List<System.Action>();

        public LabelTests()
        {
            // The working path stays at the build output while the document path moves to the
            // temporary folder, which gets a copy of every file in the build output's Config
            // folder before AppPath is changed.
            string strWork = AppDomain.CurrentDomain.BaseDirectory;
            // xUnit creates a new instance of the class for each test, so each test gets its own
            // folder under a fresh GUID.
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-label-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            foreach (string strFile in Directory.GetFiles(Path.Combine(strWork, "Config")))
            {
                File.Copy(strFile, Path.Combine(m_strDir, "Config", Path.GetFileName(strFile)));
            }
            AppPath.AppWorkingPath = strWork;
            AppPath.AppDocumentPath = m_strDir;
        }

        public void Dispose()
        {
            foreach (System.Action stop in m_stops)
            {
                stop();
            }
            ScaleManager.ClearScaleList();
            // Deleting can throw IOException, for example while a file in the folder is still
            // open; it is swallowed so cleanup does not replace the test's own result.
            try { Directory.Delete(m_strDir, true); } catch (IOException) { }
        }

        #region the label format file

        /// <summary>
        /// Encodes n as the high-byte-first word of the command block, keeping only its low 16
        /// bits; 309 gives 0x01, 0x35.
        /// </summary>
        private static byte[] Word(int n)
        {
            return new byte[] { (byte)(n >> 8), (byte)n };
        }

        /// <summary>
        /// A label format file as the label editor writes it: the 128-byte header, the 4096-byte
        /// command block at 128 (ESC groups S/B/L/G, sub-commands after commas, words high byte
        /// first) and the image bytes after it.
        /// </summary>
        private static byte[] MakeLabelFile(byte[] image, byte nNameField = 29)
        {
            // Settings persist within one ESC group. The second F in the S group starts the unit
            // price item with the name item's X, W, H and bold, so only Y is sent again. The L
            // group's second X and Y belong to the box that follows the line.
            List<byte> cmd = new List<byte>();
            // PLU name field (29 unless told) at 10,20, 200 x 40
            cmd.AddRange(new byte[] { ESC, (byte)'S', (byte)'X' }); cmd.AddRange(Word(10));
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(20));
            cmd.AddRange(new byte[] { (byte)',', (byte)'W' }); cmd.AddRange(Word(200));
            cmd.AddRange(new byte[] { (byte)',', (byte)'H' }); cmd.AddRange(Word(40));
            cmd.AddRange(new byte[] { (byte)',', (byte)'*' });                  // bold
            cmd.AddRange(new byte[] { (byte)',', (byte)'F', nNameField });
            // unit price field (6) below it, still bold
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(70));
            cmd.AddRange(new byte[] { (byte)',', (byte)'F', 6 });
            // barcode 0 (EAN, type 0) at 10,120: full 80, bars 60, text 20
            cmd.AddRange(new byte[] { ESC, (byte)'B', (byte)'X' }); cmd.AddRange(Word(10));
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(120));
            cmd.AddRange(new byte[] { (byte)',', (byte)'T', 0 });
            // In a barcode group H takes three words, full height, bar height and text height,
            // while T, W and F take one byte each.
            cmd.AddRange(new byte[] { (byte)',', (byte)'H' }); cmd.AddRange(Word(80)); cmd.AddRange(Word(60)); cmd.AddRange(Word(20));
            cmd.AddRange(new byte[] { (byte)',', (byte)'W', 2 });
            cmd.AddRange(new byte[] { (byte)',', (byte)'F', 0 });
            // a horizontal line 10..309 at y 110, 3 thick, and a box 5,5 - 314,214
            cmd.AddRange(new byte[] { ESC, (byte)'L', (byte)'X' }); cmd.AddRange(Word(10));
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(110));
            // H takes a thickness byte, a zero byte and the end X; ends are inclusive, so 10 to
            // 309 decodes as a width of 309 - 10 + 1 = 300.
            cmd.AddRange(new byte[] { (byte)',', (byte)'H', 3, 0 }); cmd.AddRange(Word(309));
            cmd.AddRange(new byte[] { (byte)',', (byte)'X' }); cmd.AddRange(Word(5));
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(5));
            // B takes a type byte (2, which the decoded box reports as its Type), a zero byte and
            // the far corner; 5,5 to 314,214 gives 314 - 5 + 1 = 310 by 214 - 5 + 1 = 210.
            cmd.AddRange(new byte[] { (byte)',', (byte)'B', 2, 0 }); cmd.AddRange(Word(314)); cmd.AddRange(Word(214));
            // image 1 at 240,120
            cmd.AddRange(new byte[] { ESC, (byte)'G', (byte)'X' }); cmd.AddRange(Word(240));
            cmd.AddRange(new byte[] { (byte)',', (byte)'Y' }); cmd.AddRange(Word(120));
            cmd.AddRange(new byte[] { (byte)',', (byte)'{', IMAGE_ID });
            // Six items: name, unit price, barcode, line, box and image, the count written at
            // header offset 56 and expected by the decode test.
            int nItems = 6;

            // Header numbers go through BitConverter, which uses the machine's byte order
            // (little-endian on x86 and x64), unlike the high-byte-first words of the command
            // block.
            byte[] header = new byte[128];
            Encoding.ASCII.GetBytes(".LBL.").CopyTo(header, 0);
            header[6] = 1;
            Encoding.ASCII.GetBytes("ZALDETOR").CopyTo(header, 8);
            Encoding.ASCII.GetBytes("LBL").CopyTo(header, 22);
            BitConverter.GetBytes((short)LABEL_ID).CopyTo(header, 26);
            BitConverter.GetBytes((short)320).CopyTo(header, 28);
            BitConverter.GetBytes((short)220).CopyTo(header, 30);
            Encoding.ASCII.GetBytes("PRICE LABEL").CopyTo(header, 32);
            // Offset 48 holds the whole file size and offset 52 the command block's start; with
            // 640 image bytes the size is 128 + 4096 + 640 = 4864.
            BitConverter.GetBytes(128 + 4096 + image.Length).CopyTo(header, 48);
            BitConverter.GetBytes(128).CopyTo(header, 52);
            BitConverter.GetBytes((short)nItems).CopyTo(header, 56);
            // image entry 0: address, size, id, width, height
            BitConverter.GetBytes(128 + 4096).CopyTo(header, 58);
            BitConverter.GetBytes(image.Length).CopyTo(header, 62);
            BitConverter.GetBytes((short)IMAGE_ID).CopyTo(header, 66);
            BitConverter.GetBytes((short)IMAGE_WIDTH).CopyTo(header, 68);
            BitConverter.GetBytes((short)IMAGE_HEIGHT).CopyTo(header, 70);

            // The command list is copied to offset 128 as it is, so it must fit in 4096 bytes; the
            // unused rest of the block stays zero.
            byte[] file = new byte[128 + 4096 + image.Length];
            header.CopyTo(file, 0);
            cmd.CopyTo(file, 128);
            image.CopyTo(file, 128 + 4096);
            return file;
        }

        private static byte[] MakeImage()
        {
            // Each byte is (i * 7 + i / 256) cut to 8 bits, so the 640 bytes are not uniform and a
            // piece dropped or sent out of order changes the final comparison of the download
            // test; for i = 300 that is 2101 & 0xFF = 53.
            byte[] image = new byte[IMAGE_WIDTH / 8 * IMAGE_HEIGHT];
            for (int i = 0; i < image.Length; i++)
            {
                image[i] = (byte)(i * 7 + i / 256);
            }
            return image;
        }

        private string WriteLabelFile(byte[] image, byte nNameField = 29)
        {
            // Every call writes the same file name, replacing any earlier file in the folder.
            string strPath = Path.Combine(m_strDir, "price.lbl");
            File.WriteAllBytes(strPath, MakeLabelFile(image, nNameField));
            return strPath;
        }

        #endregion

        [Fact]
        public void LabelFileIsDecodedIntoItsFields()
        {
            LabelForm form = new LabelForm();
            form.LoadLabelFile(WriteLabelFile(MakeImage()));

            Assert.Equal(LABEL_ID, form.m_clLabelHeader.id);
            Assert.Equal("PRICE LABEL", form.m_clLabelHeader.name);
            Assert.Equal(6, form.m_clLabelHeader.itemCount);
            Assert.Equal(IMAGE_WIDTH, form.m_clLabelHeader.labelImageInfo[0].width);

            // m_arrList holds the decoded shapes in command-block order, so index 0 is the name
            // field and index 5 the image.
            List<Ele> items = form.m_shapes.m_arrList.Cast<Ele>().ToList();
            Assert.Equal(new[] { Define.FieldType.String, Define.FieldType.String, Define.FieldType.Barcode, Define.FieldType.Line, Define.FieldType.Rect, Define.FieldType.Image },
                items.Select(e => e.fieldType).ToArray());

            // a field shows the sample text of its field code; position and style carry over
            PropertyString name = (PropertyString)items[0].GetPropertyData();
            Assert.Equal(29, name.FieldType);
            Assert.Equal("French Bread", name.Text);
            Assert.Equal(new[] { 10, 20, 200, 40 }, new[] { name.Left, name.Top, name.Width, name.Height });
            PropertyString price = (PropertyString)items[1].GetPropertyData();
            Assert.Equal(6, price.FieldType);
            Assert.Equal("999999", price.Text);
            Assert.Equal(70, price.Top);
            Assert.Equal(1, price.Bold);

            PropertyBarcode barcode = (PropertyBarcode)items[2].GetPropertyData();
            Assert.Equal(new[] { 80, 60, 20 }, new[] { barcode.FullHeight, barcode.BarHeight, barcode.TextHeight });
            Assert.Equal(Define.BarcodeTextTable[0], barcode.SampleNumber);

            // line ends are inclusive: 10..309 is 300 long; the box 5,5 - 314,214 is 310 x 210
            PropertyBoxLine line = (PropertyBoxLine)items[3].GetPropertyData();
            Assert.Equal(new[] { 10, 110, 300 }, new[] { line.Left, line.Top, line.Width });
            PropertyBoxLine box = (PropertyBoxLine)items[4].GetPropertyData();
            Assert.Equal(new[] { 2, 5, 5, 310, 210 }, new[] { (int)box.Type, box.Left, box.Top, box.Width, box.Height });

            Assert.Equal(IMAGE_ID, ((PropertyImage)items[5].GetPropertyData()).ID);
        }

        [Fact]
        public void VitaminDAndLotNumberFieldsShowTheirOwnSamples()
        {
            // each field code names one field: Vitamin D (217) and LOT Number (227)
            foreach (KeyValuePair<byte, string> field in new Dictionary<byte, string>() { { 217, "999" }, { 227, "LOT Number" } })
            {
                LabelForm form = new LabelForm();
                form.LoadLabelFile(WriteLabelFile(MakeImage(), field.Key));
                // First() is the name item, since the S group's first F carries the field code
                // passed in.
                PropertyString text = (PropertyString)form.m_shapes.m_arrList.Cast<Ele>().First().GetPropertyData();
                Assert.Equal(field.Key, text.FieldType);
                Assert.Equal(field.Value, text.Text);
            }
        }

        [Fact]
        public void StringPropertiesOkWithoutEditKeepsArabicAndKazakhText()
        {
            // these countries show digits or some letters in other characters; OK unedited keeps the text
            foreach (KeyValuePair<string, string> country in new Dictionary<string, string>() { { "AR", "Price 12.50" }, { "KZ", "\u00AD®ЇЅѕ" } })
            {
                // The country is written into the INI file at AppConfigFilePath before the form is
                // made; the second pass overwrites the first pass's value.
                WinAPI.SetInIValue("APP", "COUNTRY", country.Key, AppPath.AppConfigFilePath);
                LabelForm form = new LabelForm();
                form.LoadLabelFile(WriteLabelFile(MakeImage()));
                PropertyString name = (PropertyString)form.m_shapes.m_arrList.Cast<Ele>().First().GetPropertyData();
                name.Text = country.Value;
                name.MagnitudeX = name.MagnitudeY = 1;     // a font and magnitude the dialog lists
                name.SingleFontID = name.DoubleFontID = 3;
                DataTable dtTTFFont = new DataTable();
                dtTTFFont.Columns.Add("FontID", typeof(int));
                dtTTFFont.Columns.Add("FontName", typeof(string));
                using (frmStringProperties dlg = new frmStringProperties(name, dtTTFFont))
                {
                    dlg.Show();
                    // For these countries the text box shows the stored text in other characters,
                    // so it differs from name.Text; clicking OK without touching it must report no
                    // update and hand back the original text, not a conversion of what the box
                    // shows.
                    Assert.NotEqual(country.Value, dlg.Controls.Find("txtText", true).Single().Text);
                    ((Button)dlg.Controls.Find("btnOK", true).Single()).PerformClick();
                    Assert.False(dlg.IsUpdated());
                    Assert.Equal(country.Value, dlg.GetProperties().Text);
                }
            }
        }

        [Fact]
        public void LabelFormatDownloadedToCl5000JReachesItWhole()
        {
            Cl5kJrScale standIn = new Cl5kJrScale();
            standIn.Start(0);
            m_stops.Add(standIn.Stop);
            ScaleInfo scale = CommManagerTests.UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);

            byte[] image = MakeImage();
            Label_info label = new Label_info() { nNo = 1, strName = WriteLabelFile(image) };
            SendState? state = null;
            // A Windows Forms timer ticks on the UI thread's message loop, so it can operate the
            // frmTransmit window while SendTransDataToScale has not yet returned.
            using (frmMain main = new frmMain())
            using (Timer timer = new Timer() { Interval = 100 })
            {
                DateTime deadline = DateTime.Now.AddSeconds(90);
                bool bStarted = false;
                // Ticks do nothing until the transmit window is visible; the first visible tick
                // presses Start. A later tick that sees the transfer finished or the 90 seconds
                // gone stops the timer, reads this scale's state while the window is still open,
                // cancels an unfinished transfer and closes the window. After a timeout, state is
                // whatever the window reported, short of Complete.
                timer.Tick += delegate
                {
                    frmTransmit wnd = Application.OpenForms.OfType<frmTransmit>().FirstOrDefault();
                    if (wnd == null || !wnd.Visible)
                        return;
                    if (!bStarted)
                    {
                        bStarted = true;
                        ((Button)wnd.Controls.Find("btnStart", true).Single()).PerformClick();
                        return;
                    }
                    if (wnd.IsFinished || DateTime.Now > deadline)
                    {
                        timer.Stop();
                        state = wnd.GetState(scale.strScaleKey);
                        if (!wnd.IsFinished)
                            ((Button)wnd.Controls.Find("btnCancel", true).Single()).PerformClick();
                        ((Button)wnd.Controls.Find("btnClose", true).Single()).PerformClick();
                    }
                };
                timer.Start();
                // Both the return value 1 and, below, SendState.Complete must hold; state stays
                // null if the window never became visible.
                Assert.Equal(1, main.SendTransDataToScale(TransType.Download, AppDefines.DataType.DATA_LABEL, label));
            }
            Assert.Equal(SendState.Complete, state);

            // the layout block: 32-byte head, 80 string, 5 barcode, 15 line and 5 image records
            byte[] layout = standIn.GetLabel(LABEL_ID);
            // 3072 = 32 + 80 * 32 + 5 * 32 + 15 * 16 + 5 * 16, the head plus the record counts and
            // sizes listed above.
            Assert.Equal(3072, layout.Length);
            // The first four bytes hold the header's label width, 320, and bytes 8 to 31 the
            // NUL-padded name.
            Assert.Equal(320, BitConverter.ToInt32(layout, 0));
            Assert.Equal("PRICE LABEL", Encoding.ASCII.GetString(layout, 8, 24).TrimEnd('\0'));
            // used returns the indices of the nCount records of nSize bytes from nStart whose byte
            // at nFlag is 1; for the string records (start 32, size 32, 80 records, flag byte 27)
            // slot 2's flag is layout[32 + 64 + 27] = layout[123].
            Func<int, int, int, int, int[]> used = (nStart, nSize, nCount, nFlag) =>
                Enumerable.Range(0, nCount).Where(i => layout[nStart + i * nSize + nFlag] == 1).ToArray();
            // PLU name in slot 2, unit price in slot 36, barcode 0's text in slot 75
            Assert.Equal(new[] { 2, 36, 75 }, used(32, 32, 80, 27));
            // both fields are bold: typeface bit 0x40 (byte 15 of a string record)
            Assert.Equal(new[] { 0x40, 0x40 }, new[] { layout[32 + 2 * 32 + 15], layout[32 + 36 * 32 + 15] }.Select(b => (int)b).ToArray());
            // Barcode records start at 32 + 2560 = 2592, line records at 2752 and image records at
            // 2992; the line and the box each fill a line record, and image id 1 takes slot 0.
            Assert.Equal(new[] { 0 }, used(32 + 80 * 32, 32, 5, 21));
            Assert.Equal(new[] { 0, 1 }, used(32 + 80 * 32 + 5 * 32, 16, 15, 11));
            Assert.Equal(new[] { IMAGE_ID - 1 }, used(32 + 80 * 32 + 5 * 32 + 15 * 16, 16, 5, 5));

            // the image, every byte of it
            Cl5kJrScale.LabelImage held = standIn.GetLabelImage(IMAGE_ID);
            Assert.Equal(new[] { IMAGE_WIDTH, IMAGE_HEIGHT }, new[] { held.Width, held.Height });
            // Width and height come from the header's image entry, and Data must equal all 640
            // bytes MakeImage produced, in order.
            Assert.Equal(image, held.Data);
        }
    }
}
