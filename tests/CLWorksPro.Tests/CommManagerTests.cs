using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppScale;
using CL_Works_Pro;
using CommManager;
using Newtonsoft.Json.Linq;
using ScaleStandIn;
using Xunit;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using AppDefines = AlteVik.AppDefines;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// Transfers through frmMain.SendTransDataToScale against the stand-in scales (stubs/ScaleStandIn),
    /// with the transfer window (frmTransmit) driven as a user would: Start, wait, Close.
    /// </summary>
    [Collection("AppPath")]
    public class CommManagerTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, named "clw-comm-" plus a GUID in "N" form (32 hex
        /// digits, no hyphens), so tests never share document files.
        /// </summary>
        private readonly string m_strDir;
        private readonly List<System.Action> m_stops = new List<System.Action>();

        /// <summary>
        /// Only the top-level files of the output folder's Config directory are copied, because
        /// Directory.GetFiles is not recursive, so its subfolders are left out of the copy.
        /// </summary>
        public CommManagerTests()
        {
            string strWork = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-comm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            foreach (string strFile in Directory.GetFiles(Path.Combine(strWork, "Config")))
            {
                File.Copy(strFile, Path.Combine(m_strDir, "Config", Path.GetFileName(strFile)));
            }
            // The working path stays the test output folder. Only the document path moves to the
            // temporary copy made above.
            AppPath.AppWorkingPath = strWork;
            AppPath.AppDocumentPath = m_strDir;
        }

        /// <summary>
        /// The stops run before the scale list is cleared. An IOException while deleting is
        /// swallowed, which leaves the folder behind instead of failing a test that already passed.
        /// </summary>
        public void Dispose()
        {
            foreach (System.Action stop in m_stops)
            {
                stop();
            }
            ScaleManager.ClearScaleList();
            try { Directory.Delete(m_strDir, true); } catch (IOException) { }
        }

        #region stand-in scales and the scale list

        private Cl5kJrScale StartCl5kJr()
        {
            Cl5kJrScale scale = new Cl5kJrScale();
            scale.Start(0);
            m_stops.Add(scale.Stop);
            return scale;
        }

        private HttpScale StartHttp()
        {
            HttpScale scale = new HttpScale();
            scale.Start(0);
            m_stops.Add(scale.Stop);
            return scale;
        }

        /// <summary>The rows an 8000 stand-in holds in a table, read as a client reads them.</summary>
        private static JToken[] Held(HttpScale scale, string strTable)
        {
            using (WebClient client = new WebClient())
            {
                // Asks only for page 1 with size 50, so a table holding more than 50 rows would
                // come back cut at 50.
                string strReply = client.DownloadString(string.Format("http://127.0.0.1:{0}/{1}?page=1&size=50", scale.Port, strTable));
                return JObject.Parse(strReply)["data"]["content"].ToArray();
            }
        }

        internal static ScaleInfo UseScale(string strModel, string strVersion, int nPort)
        {
            ScaleInfo scale = new ScaleInfo();
            scale.ScaleCommType = ScaleNetworkType.TCPIP;
            scale.strModel = strModel;
            scale.strName = "Scale " + nPort;
            scale.strVersion = strVersion;
            scale.strIPAddress = "127.0.0.1";
            scale.nTcpPort = nPort;
            scale.strScaleKey = string.Format("{0}_{1}", scale.strIPAddress, scale.nTcpPort);
            ScaleManager.SetScaleList(new List<ScaleInfo> { scale });
            return scale;
        }

        #endregion

        #region the page that asked, and the transfer window

        /// <summary>The screen hosted in frmMain: keeps what ReceiveDataFromMain is given.</summary>
        private class ReceivingPage : AppDefines.IDataTransaction
        {
            /// <summary>
            /// Gets one entry for each ReceiveDataFromMain call. Tests that reuse a page clear it
            /// between transfers so that older uploads do not mix in.
            /// </summary>
            public List<AppDefines.StRecvDataFromScale> Received = new List<AppDefines.StRecvDataFromScale>();
            /// <summary>
            /// The other interface members do nothing and agree to everything, so the page never
            /// blocks a call or the closing of a form.
            /// </summary>
            public bool OnCallFunctions(AppDefines.AppFuncCode functions) { return true; }
            public bool SendDataToMain(AppDefines.AppFuncCode functions) { return true; }
            public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData) { Received.Add(recvData); }
            public void LoadCaption() { }
            public bool ConfirmCloseForm() { return true; }

            /// <summary>
            /// Flattens objRecvData of every received entry that is an IEnumerable&lt;IData&gt;. An
            /// entry holding anything else, or null, adds nothing, because "as" yields null and
            /// "??" swaps in an empty array.
            /// </summary>
            public List<IData> Records()
            {
                return Received.SelectMany(r => (r.objRecvData as IEnumerable<IData>) ?? new IData[0]).ToList();
            }
        }

        /// <summary>
        /// Presses Start in the transfer window as soon as it shows, then Close once no scale is
        /// working (or after the time limit), keeping each scale's final state.
        /// </summary>
        private class TransmitDriver : IDisposable
        {
            /// <summary>
            /// This is the Windows Forms Timer, so Tick runs on the UI thread, where it may touch
            /// the transfer window's controls. It fires only while that thread is pumping messages.
            /// </summary>
            private readonly Timer m_timer = new Timer();
            private readonly string[] m_keys;
            /// <summary>
            /// Counted from the moment the driver is built, not from when Start is pressed.
            /// </summary>
            private readonly DateTime m_deadline = DateTime.Now.AddSeconds(90);
            private bool m_started;
            public readonly Dictionary<string, SendState?> States = new Dictionary<string, SendState?>();
            public readonly Dictionary<string, string> Messages = new Dictionary<string, string>();

            public TransmitDriver(params string[] keys)
            {
                m_keys = keys;
                m_timer.Interval = 100;
                m_timer.Tick += Tick;
                m_timer.Start();
            }

            /// <summary>
            /// Controls.Find searches child controls at every depth. Single throws unless exactly
            /// one control has that name, and the cast throws if that control is not a Button, so a
            /// renamed button fails the test at once.
            /// </summary>
            private static void Press(Form wnd, string strButton)
            {
                ((Button)wnd.Controls.Find(strButton, true).Single()).PerformClick();
            }

            /// <summary>
            /// Works in three steps, one or more ticks apart. It waits until a visible transfer
            /// window exists, then presses Start once, then waits for IsFinished or the deadline
            /// before recording the results and closing the window.
            /// </summary>
            private void Tick(object sender, EventArgs e)
            {
                // Takes the first open frmTransmit. Each Send builds a new driver and waits for
                // its transfer to finish, so one window at a time is expected.
                frmTransmit wnd = Application.OpenForms.OfType<frmTransmit>().FirstOrDefault();
                if (wnd == null || !wnd.Visible)
                {
                    return;
                }
                if (!m_started)
                {
                    m_started = true;
                    Press(wnd, "btnStart");
                    // Returning here means the finish check runs at the earliest on the next tick,
                    // about 100 ms after Start was pressed.
                    return;
                }
                if (wnd.IsFinished || DateTime.Now > m_deadline)
                {
                    // The timer stops before anything is pressed, so a later tick cannot record
                    // the results again or press buttons on a window that is closing.
                    m_timer.Stop();
                    // The message is the COL_MESSAGE cell of the grid row whose Tag equals the
                    // scale key. Single requires exactly one such row for each key.
                    DataGridView grid = (DataGridView)wnd.Controls.Find("dgvScaleList", true).Single();
                    foreach (string key in m_keys)
                    {
                        States[key] = wnd.GetState(key);
                        Messages[key] = grid.Rows.Cast<DataGridViewRow>().Where(r => (string)r.Tag == key)
                            .Select(r => Convert.ToString(r.Cells[frmTransmit.COL_MESSAGE].Value)).Single();
                    }
                    // The window is cancelled only when the deadline ran out before it finished. A
                    // finished transfer goes straight to Close.
                    if (!wnd.IsFinished)
                    {
                        Press(wnd, "btnCancel");
                    }
                    Press(wnd, "btnClose");
                }
            }

            /// <summary>
            /// Disposing the timer stops it from ticking after Send has its results, even if the
            /// transfer window never appeared.
            /// </summary>
            public void Dispose()
            {
                m_timer.Dispose();
            }
        }

        /// <summary>
        /// Convenience overload that throws away the row message.
        /// </summary>
        private static int Send(frmMain main, ScaleInfo scale, TransType transType, AppDefines.DataType dataType, object obData, out SendState? state)
        {
            string strMessage;
            return Send(main, scale, transType, dataType, obData, out state, out strMessage);
        }

        /// <summary>
        /// The driver must exist before SendTransDataToScale is called, so that its timer is
        /// already running while that call drives the transfer. States is read by key straight
        /// after the call. If the driver never recorded that key, the indexer throws
        /// KeyNotFoundException and the test fails there. The return value is passed back
        /// unchanged: the tests expect 1 for a completed transfer and 0 for the silent scale.
        /// </summary>
        private static int Send(frmMain main, ScaleInfo scale, TransType transType, AppDefines.DataType dataType, object obData, out SendState? state, out string strMessage)
        {
            using (TransmitDriver driver = new TransmitDriver(scale.strScaleKey))
            {
                int nRet = main.SendTransDataToScale(transType, dataType, obData);
                state = driver.States[scale.strScaleKey];
                strMessage = driver.Messages[scale.strScaleKey];
                // The main window takes input again once the transfer window is gone.
                Assert.True(main.Enabled);
                return nRet;
            }
        }

        /// <summary>The records the CL5000J stand-in holds under a frame letter, read as the scale is asked ('R' + letter, 1, 2 ...).</summary>
        private static List<string> Held(Cl5kJrScale standIn, char cLetter)
        {
            List<string> lstHeld = new List<string>();
            using (TcpClient client = new TcpClient("127.0.0.1", standIn.Port))
            {
                NetworkStream stream = client.GetStream();
                // Reads that wait longer than 5 seconds throw, which fails the test instead of
                // hanging it.
                client.ReceiveTimeout = 5000;
                for (uint n = 1; ; n++)
                {
                    // The record number goes into the frame as four bytes from BitConverter, in
                    // the machine's byte order.
                    byte[] request = Cl5kJrScale.Frame('R', cLetter, 0, BitConverter.GetBytes(n));
                    stream.Write(request, 0, request.Length);
                    List<byte> received = new List<byte>();
                    byte[] buffer = new byte[1024];
                    // A reply is complete once it has at least 10 bytes and as many bytes as the
                    // 16-bit value at offset 7 plus 13. For example, a value of 20 means 33 bytes.
                    // The Count check comes first, so the value is only read once those bytes
                    // exist.
                    while (received.Count < 10 || received.Count < BitConverter.ToUInt16(received.ToArray(), 7) + 13)
                    {
                        int nRead = stream.Read(buffer, 0, buffer.Length);
                        Assert.True(nRead > 0);
                        received.AddRange(buffer.Take(nRead));
                    }
                    if (BitConverter.ToUInt32(received.ToArray(), 10) == 0)
                    {
                        return lstHeld;
                    }
                    // The record text is everything after the first 14 bytes, leaving out the last
                    // 3. For a 33-byte reply that is 16 ASCII characters.
                    lstHeld.Add(System.Text.Encoding.ASCII.GetString(received.ToArray(), 14, received.Count - 17));
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets the PLU type to 1. The second and third names and both ingredient fields get empty
        /// strings instead of being left unset.
        /// </summary>
        private static Plu NewPlu(ushort nDept, uint nPlu, string strName, uint nUnitPrice)
        {
            Plu plu = new Plu() { nDepart = nDept, nPLU = nPlu, nPLUType = 1, nUnitPrice = nUnitPrice };
            plu.strName1 = strName;
            plu.strName2 = plu.strName3 = plu.strDirectIngredient = plu.strDirectIngredient2 = "";
            return plu;
        }

        /// <summary>
        /// The CL5000J codec (007) holds no department record (a CL5000J keeps the department in
        /// each PLU), so the CL5000J download is shown with PLUs.
        /// </summary>
        [Fact]
        public void PlusDownloadedToCl5000JComeBackOnUpload()
        {
            ScaleInfo scale = UseScale("CL5000J", "2.1.8,1.7,1", StartCl5kJr().Port);
            using (frmMain main = new frmMain())
            {
                ReceivingPage page = new ReceivingPage();
                main.m_currentScreen = page;
                SendState? state;

                Plu[] plus = { NewPlu(1, 101, "APPLE", 2500), NewPlu(2, 7, "PEAR", 1800) };
                Assert.Equal(1, Send(main, scale, TransType.Download, AppDefines.DataType.DATA_PLU, plus, out state));
                Assert.Equal(SendState.Complete, state);
                // A download sends nothing back to the page.
                Assert.Empty(page.Received);

                Assert.Equal(1, Send(main, scale, TransType.UploadAll, AppDefines.DataType.DATA_PLU, null, out state));
                Assert.Equal(SendState.Complete, state);
                // Only records whose PLU number is above zero are compared. The expected order 101
                // then 7 is the download order, not a sorted one.
                Plu[] back = page.Records().OfType<Plu>().Where(p => p.nPLU > 0).ToArray();
                Assert.Equal(new uint[] { 101, 7 }, back.Select(p => p.nPLU).ToArray());
                Assert.Equal("PEAR", back[1].strName1);
                Assert.Equal((ushort)2, back[1].nDepart);
                // TransType is stored as an int, so the enum value is cast before comparing.
                Assert.Equal((int)TransType.UploadAll, page.Received[0].TransType);
            }
        }

        [Fact]
        public void ReportUploadedFromCl5000JReachesThePage()
        {
            Cl5kJrScale standIn = StartCl5kJr();
            ScaleInfo scale = UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);
            using (frmMain main = new frmMain())
            {
                ReceivingPage page = new ReceivingPage();
                main.m_currentScreen = page;
                SendState? state;

                Assert.Equal(1, Send(main, scale, TransType.Download, AppDefines.DataType.DATA_PLU, new Plu[] { NewPlu(1, 7, "BEEF", 1000) }, out state));
                // two sales on the scale: 500 g and 250 g of PLU 7
                Assert.True(standIn.Sell(1, 7, 500, 0));
                Assert.True(standIn.Sell(1, 7, 250, 0));

                // the report kinds as frmReport asks for them
                AppDefines.REPORT_DATA_TYPE[] kinds = { AppDefines.REPORT_DATA_TYPE.DEPART, AppDefines.REPORT_DATA_TYPE.PLU };
                Assert.Equal(1, Send(main, scale, TransType.SCALE_GET_REQUEST, AppDefines.DataType.REQUEST_REPORT_SUMMARY, kinds, out state));
                Assert.Equal(SendState.Complete, state);
                List<IData> records = page.Records();
                // Department 1 is the department given to PLU 7 by NewPlu above.
                Report_depart deptReport = records.OfType<Report_depart>().Single(r => r.nDeptNo == 1);
                Assert.Equal(2, deptReport.nAmountCount);
                Report_plu pluReport = records.OfType<Report_plu>().Single(r => r.nPluNo == 7);
                Assert.Equal(2, pluReport.nSaleCount);
                // 500 g + 250 g from the two sales gives 750.
                Assert.Equal(750, pluReport.nSaleWeight);
                Assert.Equal((int)TransType.SCALE_GET_REQUEST, page.Received[0].TransType);
            }
        }

        /// <summary>
        /// The report kinds as the report dialog opens (every kind ticked, "delete after upload" on):
        /// the CL5000J has no clerk or tax report, so those are passed over, and the delete runs.
        /// </summary>
        [Fact]
        public void ReportUploadWithDeleteEndsAndClearsTheCl5000J()
        {
            Cl5kJrScale standIn = StartCl5kJr();
            ScaleInfo scale = UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);
            using (frmMain main = new frmMain())
            {
                ReceivingPage page = new ReceivingPage();
                main.m_currentScreen = page;
                SendState? state;
                Assert.Equal(1, Send(main, scale, TransType.Download, AppDefines.DataType.DATA_PLU, new Plu[] { NewPlu(1, 7, "BEEF", 1000) }, out state));
                Assert.True(standIn.Sell(1, 7, 500, 0));

                // Casts the values 0 to 7 to REPORT_DATA_TYPE, one array entry for each.
                AppDefines.REPORT_DATA_TYPE[] kinds = Enumerable.Range(0, 8).Select(i => (AppDefines.REPORT_DATA_TYPE)i).ToArray();
                string strMessage;
                Assert.Equal(1, Send(main, scale, TransType.SCALE_GET_REQUEST, AppDefines.DataType.REQUEST_REPORT_SUMMARY, kinds, out state, out strMessage));
                Assert.Equal(SendState.Complete, state);
                // The transfer still ends Complete, while the row message names the unsupported
                // kinds.
                Assert.Contains("Not support in this model (-1007)", strMessage);
                Assert.Equal(500, page.Records().OfType<Report_plu>().Single(r => r.nPluNo == 7).nSaleWeight);

                // the scale holds no sales any more
                page.Received.Clear();
                // The second request asks only for the PLU report. The absence of PLU 7 is what
                // shows the delete ran during the first request.
                Assert.Equal(1, Send(main, scale, TransType.SCALE_GET_REQUEST, AppDefines.DataType.REQUEST_REPORT_SUMMARY, new[] { AppDefines.REPORT_DATA_TYPE.PLU }, out state));
                Assert.DoesNotContain(page.Records().OfType<Report_plu>(), r => r.nPluNo == 7);
            }
        }

        [Fact]
        public void DepartmentsDownloadTo8000ScaleComeBackOnUpload()
        {
            ScaleInfo scale = UseScale("CL8000", "1.0.0.0", StartHttp().Port);
            using (frmMain main = new frmMain())
            {
                ReceivingPage page = new ReceivingPage();
                main.m_currentScreen = page;
                SendState? state;

                Depart[] depts = { new Depart() { nNo = 3, strName = "Cheese" }, new Depart() { nNo = 4, strName = "Wine" } };
                Assert.Equal(1, Send(main, scale, TransType.Download, AppDefines.DataType.DATA_DEPARTMENT, depts, out state));
                Assert.Equal(SendState.Complete, state);

                Assert.Equal(1, Send(main, scale, TransType.UploadAll, AppDefines.DataType.DATA_DEPARTMENT, null, out state));
                Assert.Equal(SendState.Complete, state);
                // Sorted by number, so the test does not depend on the order in which the upload
                // returns the departments.
                Assert.Equal(new[] { "Cheese", "Wine" }, page.Records().OfType<Depart>().OrderBy(d => d.nNo).Select(d => d.strName).ToArray());
            }
        }

        [Fact]
        public void EveryOriginOfThePageReachesTheCl5000J()
        {
            Cl5kJrScale standIn = StartCl5kJr();
            ScaleInfo scale = UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);
            using (frmMain main = new frmMain())
            {
                SendState? state;
                Origin[] origins = { new Origin() { nNo = 1, strName = "NORWAY" }, new Origin() { nNo = 2, strName = "FRANCE" }, new Origin() { nNo = 3, strName = "SPAIN" } };
                Assert.Equal(1, Send(main, scale, TransType.Download, AppDefines.DataType.DATA_ORIGIN, origins, out state));
                // Three held records show that none were dropped, and checking the third shows the
                // last one arrived as well.
                List<string> held = Held(standIn, 'O');
                Assert.Equal(3, held.Count);
                Assert.Contains("SPAIN", held[2]);
            }
        }

        /// <summary>The scale acknowledges each scroll message with 'G': the codec must take that reply to go on.</summary>
        [Fact]
        public void EveryScrollMessageReachesTheCl5000J()
        {
            Cl5kJrScale standIn = StartCl5kJr();
            ScaleInfo scale = UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);
            using (frmMain main = new frmMain())
            {
                SendState? state;
                ScrollMsg[] messages = { new ScrollMsg() { nNo = 1, strMessage = "FRESH FISH" }, new ScrollMsg() { nNo = 2, strMessage = "CLOSED SUNDAY" } };
                Assert.Equal(1, Send(main, scale, TransType.Download, AppDefines.DataType.STORE_SCROLLMSG, messages, out state));
                Assert.Contains("CLOSED SUNDAY", Held(standIn, 'H')[1]);
            }
        }

        [Fact]
        public void NutritionReachesTheCl5000J()
        {
            Cl5kJrScale standIn = StartCl5kJr();
            ScaleInfo scale = UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);
            using (frmMain main = new frmMain())
            {
                SendState? state;
                Nutrition[] nutrition = { new Nutrition() { nNo = 1, strServingSize = "100 G" }, new Nutrition() { nNo = 2, strServingSize = "1 SLICE" } };
                Assert.Equal(1, Send(main, scale, TransType.Download, AppDefines.DataType.DATA_NUTRITION, nutrition, out state));
                Assert.Contains("1 SLICE", Held(standIn, 'C')[1]);
            }
        }

        [Fact]
        public void LabelCaptionsReachTheCl5000J()
        {
            Cl5kJrScale standIn = StartCl5kJr();
            ScaleInfo scale = UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);
            using (frmMain main = new frmMain())
            {
                SendState? state;
                Label_Caption[] captions = { new Label_Caption() { nNo = 1, strName = "PACKED ON" }, new Label_Caption() { nNo = 2, strName = "SELL BY" } };
                Assert.Equal(1, Send(main, scale, TransType.Download, AppDefines.DataType.STORE_LABELCAPTION, captions, out state));
                Assert.Contains("SELL BY", Held(standIn, 'X')[1]);
            }
        }

        /// <summary>
        /// Data Sync sends PLUs, departments, groups and taxes as one batch: the CL5000J codec has no
        /// department record, so those are passed over and named, and the rest still arrives.
        /// </summary>
        [Fact]
        public void DataSyncBatchPassesOverKindsTheCl5000JHasNoRecordFor()
        {
            Cl5kJrScale standIn = StartCl5kJr();
            ScaleInfo scale = UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);
            using (frmMain main = new frmMain())
            {
                SendState? state;
                string strMessage;
                IData[] batch = { NewPlu(1, 101, "APPLE", 2500), NewPlu(2, 7, "PEAR", 1800), new Depart() { nNo = 1, strName = "FRUIT" },
                                  new Depart() { nNo = 2, strName = "VEG" }, new Group() { nNo = 1, strName = "FRESH" }, new Tax() { nNo = 1, nValue = 750 } };
                Send(main, scale, TransType.STX_ETX_PACKET, AppDefines.DataType.DATA_PLU_MULTIDOWNLOAD, batch, out state, out strMessage);
                Assert.Equal(SendState.Complete, state);
                Assert.Contains("Not support in this model (-1007)", strMessage);
                // The two PLUs are counted across both frame letters together, so the test passes
                // whichever of the two the codec uses.
                Assert.Equal(2, Held(standIn, 'Q').Count + Held(standIn, 't').Count);

                // The page is set only after the batch, so it collects the upload alone.
                ReceivingPage page = new ReceivingPage();
                main.m_currentScreen = page;
                Assert.Equal(1, Send(main, scale, TransType.UploadAll, AppDefines.DataType.DATA_PLU, null, out state));
                Assert.Equal(new uint[] { 101, 7 }, page.Records().OfType<Plu>().Where(p => p.nPLU > 0).Select(p => p.nPLU).ToArray());
            }
        }

        /// <summary>
        /// The 8000 codec has no nutrition record: in a Data Sync batch that kind is passed over and
        /// named, and the stores after it still arrive.
        /// </summary>
        [Fact]
        public void DataSyncBatchPassesOverKindsThe8000HasNoRecordFor()
        {
            HttpScale standIn = StartHttp();
            ScaleInfo scale = UseScale("CL8000", "1.0.0.0", standIn.Port);
            using (frmMain main = new frmMain())
            {
                SendState? state;
                string strMessage;
                // one batch of the ticked tables, as Data Sync (frmMultiDown) sends it
                IData[] batch = { NewPlu(1, 101, "APPLE", 2500), NewPlu(2, 7, "PEAR", 1800),
                                  new Depart() { nNo = 1, strName = "Fruit" }, new Depart() { nNo = 2, strName = "Veg" },
                                  new Nutrition() { nNo = 1 }, new Store() { nNo = 1, strName = "Main St", strTel = "555", strDescription = "" } };
                Send(main, scale, TransType.STX_ETX_PACKET, AppDefines.DataType.DATA_PLU_MULTIDOWNLOAD, batch, out state, out strMessage);
                Assert.Equal(SendState.Complete, state);
                Assert.Contains("Not support in this model (-1007)", strMessage);
                // Each held product is formatted as "department-PLU name", so "1-101 APPLE" checks
                // the department, the PLU number and the first name together.
                Assert.Equal(new[] { "1-101 APPLE", "2-7 PEAR" }, Held(standIn, "products").Select(p => p["departmentId"] + "-" + p["productId"] + " " + p["name1"]).ToArray());
                Assert.Equal(new[] { "Fruit", "Veg" }, Held(standIn, "departments").Select(d => (string)d["name"]).ToArray());
                // The store in the batch comes after the nutrition record, which the 8000 codec
                // passes over, so this checks that the batch went on after the skipped kind.
                Assert.Equal(new[] { "Main St" }, Held(standIn, "storeInfo").Select(d => (string)d["name"]).ToArray());
            }
        }

        [Fact]
        public void ClerksOfTheStorePageReachThe8000()
        {
            HttpScale standIn = StartHttp();
            ScaleInfo scale = UseScale("CL8000", "1.0.0.0", standIn.Port);
            using (frmMain main = new frmMain())
            {
                SendState? state;
                Clerk[] clerks = { new Clerk() { nNo = 1, strName = "KIM", strNickName = "K", strPassword = "" },
                                   new Clerk() { nNo = 2, strName = "LEE", strNickName = "L", strPassword = "" } };
                Assert.Equal(1, Send(main, scale, TransType.Download, AppDefines.DataType.STORE_CLERK, clerks, out state));
                Assert.Equal(SendState.Complete, state);
                Assert.Equal(new[] { "1 KIM", "2 LEE" }, Held(standIn, "user").Select(c => c["code"] + " " + c["id"]).ToArray());
            }
        }

        [Fact]
        public void DateAndTimeSetOnThe8000AreReadBack()
        {
            ScaleInfo scale = UseScale("CL8000", "1.0.0.0", StartHttp().Port);
            using (frmMain main = new frmMain())
            {
                ReceivingPage page = new ReceivingPage();
                main.m_currentScreen = page;
                SendState? state;

                DateInfo date = new DateInfo() { nNo = 1 };
                // Six date and time bytes that must come back unchanged after the round trip.
                date.arrSystemDate = new byte[] { 24, 3, 5, 14, 7, 9 };
                // This round trip uses DOWNLOAD_DATA and UPLOAD_ALL_DATA, not the Download and
                // UploadAll types that the table tests use.
                Assert.Equal(1, Send(main, scale, TransType.DOWNLOAD_DATA, AppDefines.DataType.DATE_INFO, date, out state));
                Assert.Equal(SendState.Complete, state);

                Assert.Equal(1, Send(main, scale, TransType.UPLOAD_ALL_DATA, AppDefines.DataType.DATE_INFO, null, out state));
                Assert.Equal(SendState.Complete, state);
                // Only the first six bytes are compared, so a longer array from the upload still
                // passes.
                Assert.Equal(new byte[] { 24, 3, 5, 14, 7, 9 }, page.Records().OfType<DateInfo>().Single().arrSystemDate.Take(6).ToArray());
            }
        }

        [Fact]
        public void ScaleThatDoesNotAnswerEndsInFail()
        {
            // A scale that takes the connection but never replies.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free loopback port, which is read back from
            // LocalEndpoint below.
            silent.Start();
            List<TcpClient> accepted = new List<TcpClient>();
            // Accepts a single connection and keeps that client open, so the connection stays up
            // with nothing ever sent back. ObjectDisposedException is caught because Stop can end
            // the pending accept before any connection arrives.
            silent.BeginAcceptTcpClient(ar => { try { accepted.Add(silent.EndAcceptTcpClient(ar)); } catch (ObjectDisposedException) { } }, null);
            // The stop action closes the listener and every accepted client when Dispose runs.
            m_stops.Add(() => { silent.Stop(); accepted.ForEach(c => c.Close()); });

            ScaleInfo scale = UseScale("CL5000J", "2.1.8,1.7,1", ((IPEndPoint)silent.LocalEndpoint).Port);
            using (frmMain main = new frmMain())
            {
                ReceivingPage page = new ReceivingPage();
                main.m_currentScreen = page;
                SendState? state;
                // Expects a return of 0 and the Fail state. If the window never reports finished,
                // the driver's 90-second deadline cancels and closes it.
                Assert.Equal(0, Send(main, scale, TransType.Download, AppDefines.DataType.DATA_PLU, new Plu[] { NewPlu(1, 1, "MEAT", 100) }, out state));
                Assert.Equal(SendState.Fail, state);
            }
        }
    }
}
