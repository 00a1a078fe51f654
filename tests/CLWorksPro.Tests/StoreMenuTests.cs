using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppScale;
using CL_Works_Pro;
using CommManager;
using DBManager;
using Newtonsoft.Json.Linq;
using ScaleStandIn;
using Xunit;
using AppDefines = AlteVik.AppDefines;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The store menu (frmStore) and its pages on a main database made from the schema.
    /// </summary>
    [Collection("AppPath")]
    public class StoreMenuTests : IDisposable
    {
        private readonly string m_strDir;
        private readonly List<System.Action> m_stops = new List<System.Action>();
        /// <summary>
        /// Field initializers run before the constructor body replaces ShowMessage, so these hold
        /// the hooks as they were; Dispose writes them back so one test's replacements do not leak
        /// into the next.
        /// </summary>
        private readonly Func<string, MessageBoxButtons, MessageBoxIcon, DialogResult> m_showMessage = frmDataTable.ShowMessage;
        private readonly Action<frmEditScanner> m_showEditScanner = frmStoreScanner.ShowEditDialog;
        private readonly Func<frmEditSlideShow, DialogResult> m_showSlideShow = frmStoreSlideShow.ShowFileDialog;

        public StoreMenuTests()
        {
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-store-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            foreach (string strFile in Directory.GetFiles(Path.Combine(strBin, "Config")))
            {
                File.Copy(strFile, Path.Combine(m_strDir, "Config", Path.GetFileName(strFile)));
            }

            AppPath.AppConfigDBPath = null;
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            Assert.True(CDBCreator.CreateDatabaseFiles());
            Assert.True(AppInitialize.LoadAppConfiguration());
            // Every message box answers Yes, so confirmation prompts go ahead without showing a
            // window.
            frmDataTable.ShowMessage = (text, buttons, icon) => DialogResult.Yes;
        }

        public void Dispose()
        {
            foreach (System.Action stop in m_stops)
            {
                stop();
            }
            ScaleManager.ClearScaleList();
            // The hooks are restored even where a test did not replace them; putting back an
            // unchanged value does no harm.
            frmDataTable.ShowMessage = m_showMessage;
            frmStoreScanner.ShowEditDialog = m_showEditScanner;
            frmStoreSlideShow.ShowFileDialog = m_showSlideShow;
            try { Directory.Delete(m_strDir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Returns the handle of a newly opened main database connection, failing the test unless
        /// OpenDB returns 1; the caller closes it.
        /// </summary>
        private static int OpenDB(CDBManager manager)
        {
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            return nDBID;
        }

        /// <summary>
        /// Reads the whole table through a new connection, so it sees what a page wrote to the
        /// database rather than the page's own in-memory table.
        /// </summary>
        private static DataTable ReadTable(string strTable)
        {
            CDBManager manager = new CDBManager();
            int nDBID = OpenDB(manager);
            DataTable dt;
            Assert.Equal(1, manager.SelectCmd(nDBID, strTable, out dt));
            manager.CloseDB(nDBID);
            return dt;
        }

        /// <summary>
        /// nameValues alternates column name and value: "Code", 3, "DeptName", "Fruit" sets Code=3
        /// and DeptName=Fruit.
        /// </summary>
        private static void AddRow(string strTable, params object[] nameValues)
        {
            CDBManager manager = new CDBManager();
            int nDBID = OpenDB(manager);
            DataTable dt;
            Assert.Equal(1, manager.SelectCmd(nDBID, strTable, out dt));
            DataRow dr = dt.NewRow();
            for (int i = 0; i < nameValues.Length; i += 2)
                dr[(string)nameValues[i]] = nameValues[i + 1];
            dt.Rows.Add(dr);
            Assert.Equal(1, manager.ExcuteCmd(nDBID, strTable, dt));
            manager.CloseDB(nDBID);
        }

        private static T Find<T>(Control parent, string strName) where T : Control
        {
            return (T)parent.Controls.Find(strName, true).Single();
        }

        /// <summary>
        /// The as cast gives null for a page of another type, which the NotNull assert turns into a
        /// failure; DoEvents then handles pending window messages so the page can settle before the
        /// test uses it.
        /// </summary>
        private static T OpenPage<T>(frmStore store, AppDefines.StoreSubMenuCode code) where T : Form
        {
            T page = store.LoadSubForm(code) as T;
            Assert.NotNull(page);
            Application.DoEvents();
            return page;
        }

        [Fact]
        public void ScannerMapRowAddedThroughEditScannerAndRefusedWhenScanCodeExists()
        {
            // One department with one PLU in it, so the edit dialog's PLU grid has a row 0 to
            // pick.
            AddRow("TbDepartment", "Code", 3, "DeptName", "Fruit");
            AddRow("TbPlu", "DeptNo", 3, "PluNo", 101, "Name1", "APPLE", "PluType", 1, "UnitPrice", 2500, "Pieces", 0);

            using (frmMain main = new frmMain())
            using (frmStore store = new frmStore(main))
            {
                store.Show();
                Application.DoEvents();
                frmStoreScanner page = OpenPage<frmStoreScanner>(store, AppDefines.StoreSubMenuCode.ScannerMap);

                string strMessage = null;
                bool blClosed = false;
                bool blRefused = false;
                // Stands in for the modal edit dialog: shows it modelessly, fills it in and
                // presses OK. A dialog still open after OK means the entry was refused, and its
                // message is kept.
                frmStoreScanner.ShowEditDialog = frm =>
                {
                    blClosed = false;
                    frm.FormClosed += (s, e) => blClosed = true;
                    frm.Show();
                    Application.DoEvents();
                    // On the first call the page has no rows and mapping code 2000101 is entered;
                    // on the second, scan code 1 is reused with 2000102.
                    bool blSecond = page.m_dtData.Rows.Count > 0;
                    if (blSecond)
                        Find<TextBox>(frm, "txtScanCode").Text = "1";    // the code the first row took
                    Find<TextBox>(frm, "txtMappingCode").Text = blSecond ? "2000102" : "2000101";
                    DataGridView dgvPlu = Find<DataGridView>(frm, "dgvEditView");
                    dgvPlu.CurrentCell = dgvPlu.Rows[0].Cells[0];
                    dgvPlu.Rows[0].Selected = true;
                    Find<Button>(frm, "btnOk").PerformClick();
                    Application.DoEvents();
                    blRefused = !blClosed;
                    if (blRefused)
                    {
                        strMessage = Find<Label>(frm, "lblMessage").Text;
                        frm.Close();
                    }
                };

                page.AddScannerMap();
                Assert.False(blRefused);
                DataRow dr = page.m_dtData.Rows.Cast<DataRow>().Single();
                // The first row is expected to get scan code 1 without one being typed in.
                Assert.Equal(1, Convert.ToInt32(dr["Code"]));
                Assert.Equal("2000101", dr["MappingCode"]);
                Assert.Equal(3, Convert.ToInt32(dr["DeptNo"]));
                Assert.Equal(101, Convert.ToInt32(dr["PluNo"]));
                Assert.Equal("APPLE", dr["PluName"]);
                // SaveData writes the page's table, and ReadTable confirms the row reached
                // TbScannerMap.
                Assert.True(page.SaveData());
                Assert.Equal("2000101", ReadTable("TbScannerMap").Rows[0]["MappingCode"]);

                // A new mapping code under the scan code already used is refused; the dialog stays open.
                page.AddScannerMap();
                Assert.True(blRefused);
                Assert.Equal("The code already exists.", strMessage);
                // Still one row: the refused entry was not added to the page.
                Assert.Single(page.m_dtData.Rows.Cast<DataRow>());
                store.Close();
            }
        }

        /// <summary>
        /// Presses Start in the transfer window as soon as it shows, then Close once it is done.
        /// </summary>
        private class TransmitDriver : IDisposable
        {
            /// <summary>
            /// A WinForms timer, so ticks happen only while the UI thread pumps messages, as it
            /// does while the transfer window is up.
            /// </summary>
            private readonly Timer m_timer = new Timer();
            private readonly string m_strKey;
            /// <summary>
            /// Set when the driver is made: a transfer still running 90 seconds later is cancelled
            /// and closed.
            /// </summary>
            private readonly DateTime m_deadline = DateTime.Now.AddSeconds(90);
            /// <summary>
            /// Set when Start is pressed and never reset, since the timer stops after the first
            /// window.
            /// </summary>
            private bool m_started;
            public SendState? State;

            public TransmitDriver(string strKey)
            {
                m_strKey = strKey;
                m_timer.Interval = 100;
                m_timer.Tick += Tick;
                m_timer.Start();
            }

            private static void Press(Form wnd, string strButton)
            {
                ((Button)wnd.Controls.Find(strButton, true).Single()).PerformClick();
            }

            private void Tick(object sender, EventArgs e)
            {
                frmTransmit wnd = Application.OpenForms.OfType<frmTransmit>().FirstOrDefault();
                if (wnd == null || !wnd.Visible)
                    return;
                if (!m_started)
                {
                    m_started = true;
                    Press(wnd, "btnStart");
                    return;
                }
                if (wnd.IsFinished || DateTime.Now > m_deadline)
                {
                    // The timer stops after the first window that is done, so one driver handles
                    // one transfer.
                    m_timer.Stop();
                    State = wnd.GetState(m_strKey);
                    if (!wnd.IsFinished)
                        Press(wnd, "btnCancel");
                    Press(wnd, "btnClose");
                }
            }

            public void Dispose()
            {
                m_timer.Dispose();
            }
        }

        [Fact]
        public void ClerkRowSentToTheScaleIsHeldThere()
        {
            Cl5kJrScale standIn = new Cl5kJrScale();
            standIn.Start(0);
            m_stops.Add(standIn.Stop);
            ScaleInfo scale = CommManagerTests.UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);

            using (frmMain main = new frmMain())
            using (frmStore store = new frmStore(main))
            {
                store.Show();
                Application.DoEvents();
                frmStoreClerk page = OpenPage<frmStoreClerk>(store, AppDefines.StoreSubMenuCode.Clerk);
                // AddNewRow returns the page's new row, filled in directly without the page's
                // editors.
                DataRow dr = page.AddNewRow();
                dr["UserName"] = "KIM";
                dr["Nickname"] = "K";
                dr["UserLevel"] = 2;

                using (TransmitDriver driver = new TransmitDriver(scale.strScaleKey))
                {
                    // Besides the Complete state, the check below expects the send to have saved
                    // the row to TbUser first.
                    Assert.True(page.SendToScale());
                    Assert.Equal(SendState.Complete, driver.State);
                }
                // sending saved the row first
                Assert.Equal("KIM", ReadTable("TbUser").Rows[0]["UserName"]);

                // the scale holds clerk 1 ('c' records): read it back as the scale is asked for it
                byte[] reply;
                using (TcpClient client = new TcpClient("127.0.0.1", standIn.Port))
                {
                    NetworkStream stream = client.GetStream();
                    byte[] request = Cl5kJrScale.Frame('R', 'c', 0, BitConverter.GetBytes(1u));
                    stream.Write(request, 0, request.Length);
                    List<byte> received = new List<byte>();
                    byte[] buffer = new byte[1024];
                    client.ReceiveTimeout = 5000;
                    // Keeps reading until the reply is complete: at least 10 bytes, then the
                    // UInt16 at offset 7 plus 13 more. A value of 40 there means reading until 53
                    // bytes; the first check ensures offset 7 can be read at all.
                    while (received.Count < 10 || received.Count < BitConverter.ToUInt16(received.ToArray(), 7) + 13)
                    {
                        int n = stream.Read(buffer, 0, buffer.Length);
                        // A read of 0 bytes means the connection closed before the reply was
                        // complete; the 5-second ReceiveTimeout makes a stalled read throw instead
                        // of hanging.
                        Assert.True(n > 0);
                        received.AddRange(buffer.Take(n));
                    }
                    reply = received.ToArray();
                }
                // The reply is expected as a 'W' frame for 'c' records, carrying clerk number 1 at
                // offset 10 and the name somewhere in its bytes.
                Assert.Equal((byte)'W', reply[0]);
                Assert.Equal((byte)'c', reply[1]);
                Assert.Equal(1u, BitConverter.ToUInt32(reply, 10));
                Assert.Contains("KIM", Encoding.ASCII.GetString(reply));
                store.Close();
            }
        }

        [Fact]
        public void SlideShowFilesChosenAreCopiedAndListedOnTheRow()
        {
            string strSource = Path.Combine(m_strDir, "pick");
            Directory.CreateDirectory(strSource);
            // Contents are only a few bytes; the test checks where the files are copied, not what
            // is in them.
            File.WriteAllBytes(Path.Combine(strSource, "sale.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            File.WriteAllBytes(Path.Combine(strSource, "promo.mp4"), new byte[] { 1, 2, 3 });

            using (frmMain main = new frmMain())
            using (frmStore store = new frmStore(main))
            {
                store.Show();
                Application.DoEvents();
                frmStoreSlideShow page = OpenPage<frmStoreSlideShow>(store, AppDefines.StoreSubMenuCode.SlideShow);

                List<string> listGiven = null;
                frmStoreSlideShow.ShowFileDialog = frm =>
                {
                    frm.Show();
                    Application.DoEvents();
                    // Records the list the page handed to the dialog before files are added; for a
                    // row without files it must be empty.
                    listGiven = new List<string>(frm.m_lstFiles);
                    // the files as the open-file dialog hands them over
                    frm.m_lstFiles.Add(Path.Combine(strSource, "sale.jpg"));
                    frm.m_lstFiles.Add(Path.Combine(strSource, "promo.mp4"));
                    Find<Button>(frm, "btnOK").PerformClick();
                    return frm.DialogResult;
                };

                // On OK the page returns the edited row, whose File column is expected to hold the
                // chosen names joined by commas.
                DataRow dr = page.EditFilesOfCurrentRow();
                Assert.NotNull(dr);
                Assert.Empty(listGiven);
                Assert.Equal("sale.jpg,promo.mp4", dr["File"]);
                // The .jpg is expected in the image folder and the .mp4 in the video folder.
                Assert.True(File.Exists(Path.Combine(AppPath.AppImagePath, "sale.jpg")));
                Assert.True(File.Exists(Path.Combine(AppPath.AppVideoPath, "promo.mp4")));

                // opened again, the dialog is given the row's files in the image and video folders
                frmStoreSlideShow.ShowFileDialog = frm =>
                {
                    listGiven = new List<string>(frm.m_lstFiles);
                    return DialogResult.Cancel;
                };
                // On Cancel the method returns null.
                Assert.Null(page.EditFilesOfCurrentRow());
                // The dialog is expected to get full paths rebuilt from the row's names, in the
                // row's order, each in the folder for its kind.
                Assert.Equal(new[] { Path.Combine(AppPath.AppImagePath, "sale.jpg"), Path.Combine(AppPath.AppVideoPath, "promo.mp4") },
                             listGiven.ToArray());
                store.Close();
            }
        }

        [Fact]
        public void SlideShowSentToThe8000CarriesItsImageFiles()
        {
            HttpScale standIn = new HttpScale();
            standIn.Start(0);
            m_stops.Add(standIn.Stop);
            ScaleInfo scale = CommManagerTests.UseScale("CL8000", "1.0.0.0", standIn.Port);
            // the images as the slide show editor left them in the image folder
            Directory.CreateDirectory(AppPath.AppImagePath);
            File.WriteAllBytes(Path.Combine(AppPath.AppImagePath, "sale.png"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(AppPath.AppImagePath, "fish.png"), new byte[] { 4, 5 });

            using (frmMain main = new frmMain())
            using (frmStore store = new frmStore(main))
            {
                store.Show();
                Application.DoEvents();
                frmStoreSlideShow page = OpenPage<frmStoreSlideShow>(store, AppDefines.StoreSubMenuCode.SlideShow);
                // Only the File column is set; both names refer to files written into the image
                // folder above.
                page.AddNewRow()["File"] = "sale.png,fish.png";

                using (TransmitDriver driver = new TransmitDriver(scale.strScaleKey))
                {
                    Assert.True(page.SendToScale());
                    Assert.Equal(SendState.Complete, driver.State);
                }
                // the scale holds the slide show's entry and each image file with its bytes
                using (WebClient client = new WebClient())
                {
                    string strUrl = string.Format("http://127.0.0.1:{0}/", standIn.Port);
                    // Page 1 of the slide show list, 10 per page; exactly one entry is expected,
                    // carrying the same comma-joined names.
                    JToken entries = JObject.Parse(client.DownloadString(strUrl + "slideshow?page=1&size=10"))["data"]["content"];
                    Assert.Equal("sale.png,fish.png", (string)entries.Single()["fileName"]);
                    JToken files = JObject.Parse(client.DownloadString(strUrl + "movie"))["data"];
                    // Each image must have arrived with its byte count as written above: fish.png
                    // 2, sale.png 3.
                    Assert.Equal(new[] { "fish.png 2", "sale.png 3" }, files.Select(f => f["fileName"] + " " + f["size"]).OrderBy(f => f).ToArray());
                }
                store.Close();
            }
        }
    }
}
