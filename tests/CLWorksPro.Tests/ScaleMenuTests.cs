using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppScale;
using CL_Works_Pro;
using CommManager;
using DBManager;
using ScaleStandIn;
using Xunit;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using AppDefines = AlteVik.AppDefines;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The scale menu's pages (scale list, groups, multi-download, date/time, parameters) on a main
    /// database made from the schema, sending to the stand-in scales (stubs/ScaleStandIn).
    /// </summary>
    [Collection("AppPath")]
    public class ScaleMenuTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance, so no database or config file left behind by another run
        /// is picked up.
        /// </summary>
        private readonly string m_strDir;
        private readonly List<System.Action> m_stops = new List<System.Action>();
        private readonly List<Form> m_forms = new List<Form>();

        public ScaleMenuTests()
        {
            // The test output folder, which holds the schema file and the Config folder the copies
            // below are taken from.
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-scale-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            foreach (string strFile in Directory.GetFiles(Path.Combine(strBin, "Config")))
            {
                File.Copy(strFile, Path.Combine(m_strDir, "Config", Path.GetFileName(strFile)));
            }
            // Cleared so a config database path set by an earlier test does not carry over into
            // this one.
            AppPath.AppConfigDBPath = null;
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            // Both steps must succeed before any form is built, so a failed database creation or
            // config load fails here in the constructor rather than later inside a form.
            Assert.True(CDBCreator.CreateDatabaseFiles());
            Assert.True(AppInitialize.LoadAppConfiguration());
            // Each test builds its own scale list (the shipped one points at the README's stand-ins).
            ExecuteMainDB((manager, nDBID) => Assert.Equal(1, manager.ExcuteCmdByQuery(nDBID, "DELETE FROM TbScale")));
            // The table row is gone, but ScaleManager holds its own list in memory, so it is
            // emptied too and no list loaded earlier reaches the test.
            ScaleManager.ClearScaleList();
        }

        public void Dispose()
        {
            foreach (Form frm in m_forms)
            {
                frm.Dispose();
            }
            foreach (System.Action stop in m_stops)
            {
                stop();
            }
            // ScaleManager's lists are static, so they are cleared here to leave nothing for the
            // next test in the collection.
            ScaleManager.ClearScaleList();
            ScaleManager.ClearDicScaleGroup();
            ScaleManager.ClearDicScaleListByGroup();
            // An IOException, such as a file still held open, is swallowed so cleanup never fails
            // a test; the folder is then left behind.
            try { Directory.Delete(m_strDir, true); } catch (IOException) { }
        }

        #region helpers

        /// <summary>
        /// Start(0) is given no fixed port; the tests read the port actually used from Port, and
        /// Stop is queued for Dispose.
        /// </summary>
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

        /// <summary>
        /// The form is registered for disposal before Show, so it is cleaned up even if Show
        /// throws.
        /// </summary>
        private T Shown<T>(T frm) where T : Form
        {
            m_forms.Add(frm);
            frm.Show();
            return frm;
        }

        /// <summary>
        /// Searches the whole control tree; Single throws unless exactly one control has the name,
        /// and the cast throws for a control of another type, so a renamed control fails the test
        /// at once.
        /// </summary>
        private static T Find<T>(Control parent, string strName) where T : Control
        {
            return (T)parent.Controls.Find(strName, true).Single();
        }

        /// <summary>
        /// Opens its own connection with the app's configured connection type, database type and
        /// connection info, runs the action and closes the connection.
        /// </summary>
        private static void ExecuteMainDB(Action<CDBManager, int> action)
        {
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(), AppDatabase.AppDBConnectInfo(), out nDBID));
            action(manager, nDBID);
            manager.CloseDB(nDBID);
        }

        /// <summary>
        /// Each row is a flat list of name/value pairs, even indexes being column names and odd
        /// ones their values: { "Code", 3, "GroupName", "FRUIT" } sets Code=3 and GroupName=FRUIT.
        /// Selecting the table gives a DataTable with the right columns; all new rows are written
        /// back in one ExcuteCmd call, and columns left out keep the table's defaults.
        /// </summary>
        private static void AddRows(string strTable, params object[][] rows)
        {
            ExecuteMainDB((manager, nDBID) =>
            {
                DataTable dt;
                Assert.Equal(1, manager.SelectCmd(nDBID, strTable, out dt));
                foreach (object[] row in rows)
                {
                    DataRow dr = dt.NewRow();
                    // A row with an odd number of entries would make row[i + 1] go out of range.
                    for (int i = 0; i < row.Length; i += 2)
                    {
                        dr[(string)row[i]] = row[i + 1];
                    }
                    dt.Rows.Add(dr);
                }
                Assert.Equal(1, manager.ExcuteCmd(nDBID, strTable, dt));
            });
        }

        /// <summary>The screen shown in frmMain: keeps what the scales sent back.</summary>
        private class ReceivingPage : AppDefines.IDataTransaction
        {
            /// <summary>
            /// Every StRecvDataFromScale handed to this screen, in arrival order.
            /// </summary>
            public List<AppDefines.StRecvDataFromScale> Received = new List<AppDefines.StRecvDataFromScale>();
            /// <summary>
            /// Accepts every function code and does nothing, which is enough for it to stand as
            /// frmMain's current screen.
            /// </summary>
            public bool OnCallFunctions(AppDefines.AppFuncCode functions) { return true; }
            public bool SendDataToMain(AppDefines.AppFuncCode functions) { return true; }
            public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData) { Received.Add(recvData); }
            public void LoadCaption() { }
            public bool ConfirmCloseForm() { return true; }

            /// <summary>
            /// Flattens all received payloads into one list; a payload whose objRecvData is null or
            /// not an IEnumerable&lt;IData&gt; adds nothing instead of throwing.
            /// </summary>
            public List<IData> Records()
            {
                return Received.SelectMany(r => (r.objRecvData as IEnumerable<IData>) ?? new IData[0]).ToList();
            }
        }

        /// <summary>
        /// Presses Start in the transfer window when it shows and Close when it is finished,
        /// keeping the state of the given scale.
        /// </summary>
        private class TransmitDriver : IDisposable
        {
            /// <summary>
            /// A WinForms timer ticks on the UI thread, so it fires only while that thread pumps
            /// messages, as it does while the transfer window is up.
            /// </summary>
            private readonly Timer m_timer = new Timer() { Interval = 100 };
            private readonly string m_strKey;
            /// <summary>
            /// Fixed when the driver is made: a transfer still running 60 seconds later is
            /// cancelled and closed.
            /// </summary>
            private readonly DateTime m_deadline = DateTime.Now.AddSeconds(60);
            /// <summary>
            /// False while waiting for a window to press Start in, true from Start until Close; the
            /// reset after Close lets a later window in the same using block be driven too.
            /// </summary>
            private bool m_blStarted;
            /// <summary>
            /// Null until a window finishes or times out; then the key's state from GetState,
            /// overwritten by each later window.
            /// </summary>
            public SendState? State;
            /// <summary>
            /// How many windows Start was pressed in, so a test can check that one send opened
            /// exactly one window.
            /// </summary>
            public int Windows;

            public TransmitDriver(string strKey)
            {
                m_strKey = strKey;
                m_timer.Tick += Tick;
                m_timer.Start();
            }

            private void Tick(object sender, EventArgs e)
            {
                // Only the first open frmTransmit is looked at; an absent or hidden one means
                // there is nothing to do on this tick.
                frmTransmit wnd = Application.OpenForms.OfType<frmTransmit>().FirstOrDefault();
                if (wnd == null || !wnd.Visible)
                {
                    return;
                }
                // The first tick that sees a visible window presses Start and returns, so
                // finishing is checked from the next tick on, 100 ms later at the earliest.
                if (!m_blStarted)
                {
                    m_blStarted = true;
                    Windows++;
                    Find<Button>(wnd, "btnStart").PerformClick();
                    return;
                }
                // The state is read before anything is pressed, while the window still holds it.
                if (wnd.IsFinished || DateTime.Now > m_deadline)
                {
                    State = wnd.GetState(m_strKey);
                    // An unfinished transfer, which here means the deadline passed, is cancelled
                    // before Close is pressed.
                    if (!wnd.IsFinished)
                    {
                        Find<Button>(wnd, "btnCancel").PerformClick();
                    }
                    Find<Button>(wnd, "btnClose").PerformClick();
                    m_blStarted = false;
                }
            }

            /// <summary>
            /// Disposing the timer ends the polling when the test's using block closes.
            /// </summary>
            public void Dispose()
            {
                m_timer.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// A scale added through frmScaleSetForm's grid and confirmed must be the one ScaleManager
        /// lists, and a PLU downloaded to it must come back on a full upload.
        /// </summary>
        [Fact]
        public void ScaleAddedInScaleListIsUsedByNextSend()
        {
            Cl5kJrScale standIn = StartCl5kJr();
            frmMain main = Shown(new frmMain());
            frmScaleSetForm page = Shown(new frmScaleSetForm(main));

            // btnAdd appends a row to the grid's DataTable, so the last row is the new one.
            Find<Button>(page, "btnAdd").PerformClick();
            DataTable dtScale = (DataTable)Find<DataGridView>(page, "dgvScale").DataSource;
            DataRow dr = dtScale.Rows[dtScale.Rows.Count - 1];
            dr["ScaleName"] = "Counter";
            dr["IPAddress"] = "127.0.0.1";
            dr["TCPPort"] = standIn.Port;
            dr["Ver1"] = "2.1.8";
            dr["Ver2"] = "1.7";
            dr["Country"] = "1";
            // The assert below expects confirming to also refresh ScaleManager's list, not only to
            // save the grid.
            Assert.True(page.OnCallFunctions(AppDefines.AppFuncCode.ConfirmDataFn));

            string strKey = "127.0.0.1_" + standIn.Port;
            Assert.Equal(new[] { strKey }, ScaleManager.GetScaleList().Select(s => s.strScaleKey).ToArray());

            Plu plu = new Plu() { nDepart = 1, nPLU = 12, nPLUType = 1, nUnitPrice = 990, strName1 = "LEEK" };
            // The other name and ingredient strings are set explicitly to empty rather than left
            // null.
            plu.strName2 = plu.strName3 = plu.strDirectIngredient = plu.strDirectIngredient2 = "";
            ReceivingPage received = new ReceivingPage();
            // The test relies on upload replies being handed to frmMain's current screen, so this
            // ReceivingPage collects them.
            main.m_currentScreen = received;
            using (TransmitDriver driver = new TransmitDriver(strKey))
            {
                // The send returns only after the driver has worked the transfer window, which is
                // why driver.State can be checked on the next line.
                Assert.Equal(1, main.SendTransDataToScale(TransType.Download, AppDefines.DataType.DATA_PLU, new Plu[] { plu }));
                Assert.Equal(SendState.Complete, driver.State);
                // A second window opens for the upload, and the driver presses Start in it too
                // because m_blStarted was reset after the first Close.
                Assert.Equal(1, main.SendTransDataToScale(TransType.UploadAll, AppDefines.DataType.DATA_PLU, null));
            }
            // Trim drops any padding the name comes back with.
            Assert.Equal(new[] { "LEEK" }, received.Records().OfType<Plu>().Select(p => p.strName1.Trim()).ToArray());
        }

        [Fact]
        public void ScaleGroupWithMembersIsSavedAndReadBack()
        {
            // Rows go in as Front, Back, Deli; the member list is expected in that order, so
            // indexes 0 and 2 below tick Front and Deli.
            AddRows("TbScale",
                new object[] { "ScaleName", "Front", "Model", "CL5000J", "ModelType", 0, "CommType", 2, "Country", "1", "Category", 0, "IPAddress", "127.0.0.1", "TCPPort", 20001, "Ver1", "1", "Ver2", "0" },
                new object[] { "ScaleName", "Back", "Model", "CL5000J", "ModelType", 0, "CommType", 2, "Country", "1", "Category", 0, "IPAddress", "127.0.0.1", "TCPPort", 20002, "Ver1", "1", "Ver2", "0" },
                new object[] { "ScaleName", "Deli", "Model", "CL5000J", "ModelType", 0, "CommType", 2, "Country", "1", "Category", 0, "IPAddress", "127.0.0.1", "TCPPort", 20003, "Ver1", "1", "Ver2", "0" });
            frmMain main = Shown(new frmMain());
            frmScaleGroup page = Shown(new frmScaleGroup(main));

            // The new group is row 0, so the group table is expected to start empty.
            Find<Button>(page, "btnAddGroup").PerformClick();
            DataTable dtGroup = (DataTable)Find<DataGridView>(page, "dgvGroup").DataSource;
            dtGroup.Rows[0]["GroupName"] = "Counters";
            CheckedListBox lstMember = Find<CheckedListBox>(page, "lstMember");
            lstMember.SetItemChecked(0, true);
            lstMember.SetItemChecked(2, true);
            Assert.True(page.OnCallFunctions(AppDefines.AppFuncCode.ConfirmDataFn));

            // Clearing and reloading from the database shows the group and its members were
            // written, not just held in memory.
            ScaleManager.ClearScaleList();
            ScaleManager.InitScaleInfoAndDicScaleListByGroup();
            KeyValuePair<int, string> group = ScaleManager.GetDicScaleGroup().Single();
            Assert.Equal("Counters", group.Value);
            // Names are sorted, so the order the members are read back in does not matter.
            Assert.Equal(new[] { "Deli", "Front" }, ScaleManager.GetDicScaleListByGroup()[group.Key].Select(s => s.strName).OrderBy(s => s).ToArray());

            // A new page shows the saved members ticked.
            frmScaleGroup pageAgain = Shown(new frmScaleGroup(main));
            // The saved members come back as the same indexes, 0 and 2, that were ticked above.
            Assert.Equal(new[] { 0, 2 }, Find<CheckedListBox>(pageAgain, "lstMember").CheckedIndices.Cast<int>().ToArray());
        }

        [Fact]
        public void ScaleAddedAfterADeleteKeepsItsIDInTheDatabase()
        {
            // The only group, expected to get ID 1, which the new scale's GroupID refers to below.
            AddRows("TbScaleGroup", new object[] { "GroupName", "Counters" });
            frmMain main = Shown(new frmMain());
            frmScaleSetForm page = Shown(new frmScaleSetForm(main));
            DataTable dtScale = (DataTable)Find<DataGridView>(page, "dgvScale").DataSource;
            // Adds a grid row through btnAdd with only address and port filled in and returns it
            // for further edits.
            Func<int, DataRow> addScale = nPort =>
            {
                Find<Button>(page, "btnAdd").PerformClick();
                DataRow drNew = dtScale.Rows[dtScale.Rows.Count - 1];
                drNew["IPAddress"] = "127.0.0.1";
                drNew["TCPPort"] = nPort;
                return drNew;
            };
            // Sums up the database as "AutoScaleIDs | GroupID:AutoScaleID pairs", e.g. "1,2 | 1:2"
            // for scales 1 and 2 with scale 2 in group 1.
            Func<string> dbScales = () =>
            {
                string strRows = null;
                ExecuteMainDB((manager, nDBID) =>
                {
                    DataTable dtDb, dtMember;
                    manager.SelectCmd(nDBID, "TbScale", out dtDb);
                    manager.SelectCmd(nDBID, "TbScaleGroupMember", out dtMember);
                    strRows = string.Join(",", dtDb.Rows.Cast<DataRow>().Select(r => r["AutoScaleID"]))
                        + " | " + string.Join(",", dtMember.Rows.Cast<DataRow>().Select(r => r["GroupID"] + ":" + r["AutoScaleID"]));
                });
                return strRows;
            };

            // Ports 20001 and 20002 are saved together; the second is then deleted and saved away
            // before the scale on 20003 is added in group 1.
            addScale(20001);
            DataRow drGone = addScale(20002);
            Assert.True(page.OnCallFunctions(AppDefines.AppFuncCode.ConfirmDataFn));
            drGone.Delete();
            Assert.True(page.OnCallFunctions(AppDefines.AppFuncCode.ConfirmDataFn));
            DataRow dr = addScale(20003);
            dr["GroupID"] = 1;
            Assert.True(page.OnCallFunctions(AppDefines.AppFuncCode.ConfirmDataFn));
            // The expected "1,2 | 1:2" means the database holds IDs 1 and 2 and group 1's member
            // row points at ID 2, the scale added after the delete.
            Assert.Equal("1,2 | 1:2", dbScales());

            // Deleting the grouped scale must remove its TbScale row and its TbScaleGroupMember
            // row, leaving "1 | ".
            dr.Delete();
            Assert.True(page.OnCallFunctions(AppDefines.AppFuncCode.ConfirmDataFn));
            Assert.Equal("1 | ", dbScales());
        }

        [Fact]
        public void MultiDownloadOfTwoTablesReachesTheScale()
        {
            AddRows("TbGroup", new object[] { "Code", 3, "GroupName", "FRUIT" }, new object[] { "Code", 4, "GroupName", "FISH" });
            AddRows("TbPlu",
                new object[] { "DeptNo", 1, "PluNo", 21, "PluType", 1, "Name1", "KIWI", "UnitPrice", 300 },
                new object[] { "DeptNo", 1, "PluNo", 22, "PluType", 1, "Name1", "SOLE", "UnitPrice", 1500 });
            ScaleInfo scale = CommManagerTests.UseScale("CL5000J", "2.1.8,1.7,1", StartCl5kJr().Port);
            frmMain main = Shown(new frmMain());
            frmMultiDown page = Shown(new frmMultiDown(main));
            // The page itself is the current screen while it downloads.
            main.m_currentScreen = page;

            DataGridView grdList = Find<DataGridView>(page, "grdList");
            // Cell 0 is the tick box: only TbGroup and TbPlu are ticked and every other table is
            // unticked.
            foreach (DataGridViewRow row in grdList.Rows)
            {
                string strTable = row.Cells["colTableName"].Value.ToString();
                row.Cells[0].Value = strTable == "TbGroup" || strTable == "TbPlu";
            }
            using (TransmitDriver driver = new TransmitDriver(scale.strScaleKey))
            {
                Assert.True(page.OnCallFunctions(AppDefines.AppFuncCode.Download));
                // Both ticked tables must go out in a single transfer window.
                Assert.Equal(1, driver.Windows);
                Assert.Equal(SendState.Complete, driver.State);

                ReceivingPage received = new ReceivingPage();
                main.m_currentScreen = received;
                // Each table is read back with its own upload into the ReceivingPage, PLUs first,
                // then groups.
                Assert.Equal(1, main.SendTransDataToScale(TransType.UploadAll, AppDefines.DataType.DATA_PLU, null));
                Assert.Equal(1, main.SendTransDataToScale(TransType.UploadAll, AppDefines.DataType.DATA_GROUP, null));
                Assert.Equal(new[] { "KIWI", "SOLE" }, received.Records().OfType<Plu>().Select(p => p.strName1.Trim()).OrderBy(s => s).ToArray());
                Assert.Equal(new[] { "FISH", "FRUIT" }, received.Records().OfType<Group>().Select(g => g.strName.Trim()).OrderBy(s => s).ToArray());
            }
        }

        /// <summary>
        /// The parameter rows of frmScale show only with the Scale_Parameter right.
        /// </summary>
        [Fact]
        public void ParameterPagesNeedTheirRight()
        {
            // The test later flips Scale_Parameter in this dictionary and expects the next
            // frmScale to list two fewer rows.
            Dictionary<string, bool> dicMenu = new Dictionary<string, bool>() { { "MENU_SCALESET", true }, { "Scale_Parameter", true } };
            frmMain main = Shown(new frmMain(new UserInfo("chief", "pw", 1, dicMenu)));
            // With the right, dgvDataType lists 7 rows; without it, 5.
            Assert.Equal(7, Find<DataGridView>(Shown(new frmScale(main)), "dgvDataType").Rows.Count);

            dicMenu["Scale_Parameter"] = false;
            frmScale screenNoRight = Shown(new frmScale(main));
            Assert.Equal(5, Find<DataGridView>(screenNoRight, "dgvDataType").Rows.Count);
        }

        /// <summary>
        /// A parameter caption file (.csv) and a value file (.prm) chosen before: the page lists the
        /// scale's parameters with the file's caption and value; F5 writes the edited value back.
        /// </summary>
        [Fact]
        public void ParameterFilesAreLoadedAndEditedValueIsSaved()
        {
            // The first parameter ID with a nonzero caption number, so the caption file's row can
            // be tied to it.
            ushort nID = Structure.dicParameterList.Keys.First(id => HandleRomFile.GetCaptionNoFromID(id) != 0);
            ushort nCaptionNo = HandleRomFile.GetCaptionNoFromID(nID);
            // The caption file gets a header of 21 columns named F0 to F20 and one data row that
            // starts as all zeros.
            string[] header = Enumerable.Range(0, 21).Select(n => "F" + n).ToArray();
            string[] row = new string[21];
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = "0";
            }
            // Column 1 holds the caption number as four uppercase hex digits, e.g. 42 becomes
            // "002A"; column 5 holds the caption text and column 13 "N".
            row[1] = nCaptionNo.ToString("X4");
            row[5] = "Shop name";
            row[13] = "N";
            string strCaptionFile = Path.Combine(m_strDir, "CL5000_PARAM_UN_cp1252.csv");
            File.WriteAllLines(strCaptionFile, new[] { string.Join(",", header), string.Join(",", row) });
            string strValueFile = Path.Combine(m_strDir, "values.prm");
            // The value file is an ini file: section ParameterValue, key the decimal parameter ID,
            // value "123".
            WinAPI.SetInIValue("ParameterValue", nID.ToString(), "123", strValueFile);
            // The app config points at both files before the page is built, and the test expects
            // the page to read them when it opens.
            WinAPI.SetInIValue("PARAMETER", "ROM_FILE", strCaptionFile, AppPath.AppConfigFilePath);
            WinAPI.SetInIValue("PARAMETER", "PRM_FILE", strValueFile, AppPath.AppConfigFilePath);

            frmMain main = Shown(new frmMain());
            frmParameter page = Shown(new frmParameter(main));
            DataTable dtParam = (DataTable)Find<DataGridView>(page, "dgvParamList").DataSource;
            // Single fails unless exactly one row carries the chosen ID.
            DataRow dr = dtParam.Rows.Cast<DataRow>().Single(r => r["ID"].ToString() == nID.ToString());
            Assert.Equal("Shop name", dr["Caption"].ToString());
            Assert.Equal("123", dr["Value"].ToString());

            dr["Value"] = "77";
            // F5 is expected to save, leaving "77" under the same key in the value file.
            Assert.True(page.OnCallFunctions(AppDefines.AppFuncCode.F5));
            Assert.Equal("77", WinAPI.GetInIStrValue("ParameterValue", nID.ToString(), "", strValueFile));
        }

        /// <summary>
        /// A scale's clock read back (DateInfo, handed on by frmScale) replaces the PC time in the
        /// date/time page and stops the PC clock from overwriting it.
        /// </summary>
        [Fact]
        public void ScaleClockReadBackIsShownInDateTimePage()
        {
            frmMain main = Shown(new frmMain());
            frmScale screen = Shown(new frmScale(main));
            // The date/time page is loaded into frmScale's pnlConfigMain, where it is looked up on
            // the next line.
            screen.LoadSubForm(CScaleMenu.ScaleSubMenu.DateTimeSync);
            frmDateTimeSynchronization page = Find<Panel>(screen, "pnlConfigMain").Controls.OfType<frmDateTimeSynchronization>().Single();

            DateInfo date = new DateInfo() { nNo = 1 };
            // The test expects these six bytes to be shown as 3 February 2021, 04:05:06.
            date.arrSystemDate = new byte[] { 21, 2, 3, 4, 5, 6 };
            AppDefines.StRecvDataFromScale recv = new AppDefines.StRecvDataFromScale();
            recv.objRecvData = new List<IData>() { date };
            screen.ReceiveDataFromMain(recv);

            DateTime dtShown;
            Assert.True(DateTime.TryParse(Find<TextBox>(page, "txtDateTime").Text, out dtShown));
            Assert.Equal(new DateTime(2021, 2, 3, 4, 5, 6), dtShown);
            // An unticked chkCurrentTime is how the test sees that the PC clock no longer drives
            // the box.
            Assert.False(Find<CheckBox>(page, "chkCurrentTime").Checked);
        }

        /// <summary>
        /// Parameters ticked in the Parameter 8000 page go to the 8000 scale over the HTTP path and
        /// come back into a new page on upload with their values.
        /// </summary>
        [Fact]
        public void Parameter8000SentFromPageIsReadBackFromScale()
        {
            ScaleInfo scale = CommManagerTests.UseScale("CL8000", "1.0.0.0", StartHttp().Port);
            frmMain main = Shown(new frmMain());
            frmParameter8000 page = Shown(new frmParameter8000(main));
            main.m_currentScreen = page;

            DataTable dtParam = (DataTable)Find<DataGridView>(page, "dgvParameter").DataSource;
            // Each row is ticked, carries its code as a uint and its value in the last column; the
            // two middle columns stay empty.
            dtParam.Rows.Add(true, 101u, "", "", "3");
            dtParam.Rows.Add(true, 205u, "", "", "SHOP A");
            using (TransmitDriver driver = new TransmitDriver(scale.strScaleKey))
            {
                Assert.True(page.OnCallFunctions(AppDefines.AppFuncCode.Download));
                Assert.Equal(SendState.Complete, driver.State);

                // A fresh page, so any values it shows can only have come from the scale.
                frmParameter8000 pageRead = Shown(new frmParameter8000(main));
                main.m_currentScreen = pageRead;
                Assert.True(pageRead.OnCallFunctions(AppDefines.AppFuncCode.Upload));
                DataTable dtRead = (DataTable)Find<DataGridView>(pageRead, "dgvParameter").DataSource;
                // Rows are compared as sorted "Code=Value" strings, so the order they are read
                // back in does not matter.
                Assert.Equal(new[] { "101=3", "205=SHOP A" }, dtRead.Rows.Cast<DataRow>().Select(r => r["Code"] + "=" + r["Value"]).OrderBy(x => x).ToArray());
            }
        }
    }
}
