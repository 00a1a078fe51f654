using System;
using System.IO;
using System.Text;

using Mono.Data.Sqlite;

namespace DBManager
{
    /// <summary>
    /// Makes the database files that AppPath names from the schema file (CLWorksPro.sql in the
    /// program folder) when they are missing: the config DB (Config/CfgDB.mdb, section
    /// "-- [CfgDB]", whose DB_INFO row points at the main DB) and the main DB (Data/MainData.mdb,
    /// section "-- [MainData]"). Files that exist are left as they are.
    /// </summary>
    public static class CDBCreator
    {
        public const string SCHEMA_FILE_NAME = "CLWorksPro.sql";
        public const string SECTION_CONFIG_DB = "CfgDB";
        public const string SECTION_MAIN_DB = "MainData";

        public static bool CreateDatabaseFiles()
        {
            string strSchemaFile = Path.Combine(AlteVik.AppPath.AppWorkingPath, SCHEMA_FILE_NAME);
            string strMainDBPath = Path.Combine(AlteVik.AppPath.AppDataFolderPath, AlteVik.AppDefines.AppFileNames.MainMDB);

            return CreateDBIfMissing(AlteVik.AppPath.AppConfigDBPath, strSchemaFile, SECTION_CONFIG_DB)
                && CreateDBIfMissing(strMainDBPath, strSchemaFile, SECTION_MAIN_DB);
        }

        /// <summary>
        /// Creates strDBPath from one section of the schema file if it does not exist. The file is
        /// built under a temporary name and renamed at the end, so a failure leaves no half-made DB.
        /// </summary>
        public static bool CreateDBIfMissing(string strDBPath, string strSchemaFile, string strSection)
        {
            if (File.Exists(strDBPath))
                return true;

            string strSql = ReadSection(strSchemaFile, strSection);
            if (string.IsNullOrEmpty(strSql))
                return false;

            string strDir = Path.GetDirectoryName(Path.GetFullPath(strDBPath));
            Directory.CreateDirectory(strDir);
            string strTemp = strDBPath + ".tmp";
            try
            {
                if (File.Exists(strTemp))
                    File.Delete(strTemp);
                using (SqliteConnection conn = new SqliteConnection("Data Source=" + strTemp))
                {
                    conn.Open();
                    using (SqliteTransaction trans = conn.BeginTransaction())
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.Transaction = trans;
                        cmd.CommandText = strSql;
                        cmd.ExecuteNonQuery();
                        trans.Commit();
                    }
                }
                File.Move(strTemp, strDBPath);
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("CreateDBIfMissing: " + ex.Message);
                if (File.Exists(strTemp))
                    File.Delete(strTemp);
                return false;
            }
        }

        /// <summary>
        /// The lines after "-- [strSection]" up to the next "-- [" line.
        /// </summary>
        private static string ReadSection(string strSchemaFile, string strSection)
        {
            if (!File.Exists(strSchemaFile))
                return null;

            StringBuilder sb = new StringBuilder();
            bool blInSection = false;
            foreach (string strLine in File.ReadAllLines(strSchemaFile))
            {
                string strTrim = strLine.Trim();
                if (strTrim.StartsWith("-- ["))
                {
                    blInSection = (strTrim == "-- [" + strSection + "]");
                    continue;
                }
                if (blInSection)
                    sb.AppendLine(strLine);
            }
            return sb.ToString();
        }
    }
}
