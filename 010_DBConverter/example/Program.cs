using System;
using System.IO;
using System.Windows.Forms;
using AlteVik;
using DBConverter;
using DBManager;

namespace DBConverterExample
{
    /// <summary>
    /// Starts the DB converter of the program (010) on its own: the app folders and the main
    /// database are set up as the program's start does, then the converter's dialog opens. The
    /// old-format files to pick in it (OldData/MAINDATA.MDB and OldData/REPORT.MDB) are made
    /// beside the example from OldData.sql when missing.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            AppPath.AppWorkingPath = Application.StartupPath;
            AppPath.AppDocumentPath = Application.StartupPath;
            CDBCreator.CreateDatabaseFiles();
            if (!AppInitialize.LoadAppConfiguration())
                return;

            string strSchema = Path.Combine(Application.StartupPath, "OldData.sql");
            string strOldDir = Path.Combine(Application.StartupPath, "OldData");
            CDBCreator.CreateDBIfMissing(Path.Combine(strOldDir, "MAINDATA.MDB"), strSchema, "MAINDATA");
            CDBCreator.CreateDBIfMissing(Path.Combine(strOldDir, "REPORT.MDB"), strSchema, "REPORT");

            DialogResult result = new CDBConverter().ShowForm();
            Console.WriteLine("DB converter: " + result);
        }
    }
}
