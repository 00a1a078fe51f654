using System;

namespace DBManager.DBDefine
{
    /// <summary>
    /// Class form of the DB constants (AlteVik's AppInitialize uses DBDefine.RETURNINFO through
    /// "using DBManager.DBDefine;", frmReport names DBManager.DBDefine.DBDefine.SELECT...). It sits
    /// inside the namespace DBManager.DBDefine, which keeps 011's connection classes.
    /// </summary>
    public static class DBDefine
    {
        public enum RETURNINFO
        {
            RET_SUCCESS = 1,
        }

        // SelectCmd command ids. SELECT reads the whole table; with AppDefines.TBNAME_DIC.TB_TOTAL_REPORT
        // the command chooses the report table.
        public const int SELECT = 1;
        public const int SELECT_PLU = 2;
        public const int SELECT_GROUP = 3;
        public const int SELECT_CLERK = 4;
        public const int SELECT_HOURLY = 5;
        public const int SELECT_TAX = 7;
        public const int SELECT_DEPARTMENT = 8;
        public const int SELECT_OPTIONDD = 9;
    }

    // Return codes of the DB converter (010).
    public enum ReturnCode
    {
        RETURNCODE_NOERR = 1,
        RETURNCODE_WARN_ALREADY_OPEN = 2,
    }

    // Connection kind of the DB converter's old Access files: its info is a ConnectInfo_OLEDB.
    public enum ConnectionType
    {
        ADORECORDSET = 1,
    }

    // Database kind of the DB converter's old files; the value of AppDefines.AppDBType.MDB.
    public enum DatabaseType
    {
        ACESS = 1,
    }
}

namespace DBManager
{
    /// <summary>
    /// 쿼리 결과 (frmMultiDown)
    /// </summary>
    public enum DBQueryValue
    {
        DB_QUERY_OK = 1,
        DB_QUERY_NG = -1,
    }

    public static class CDBDefine
    {
        public enum DB_RETURNS
        {
            DB_CONNECTION_OK = 1,
        }
    }

    /// <summary>
    /// Row count queries (frmMultiDown). AlteVik.AppDefines.QueryCmd names the same counts with
    /// the same values; CDBManager maps each value to its SQL.
    /// </summary>
    public enum SqlQueryCode
    {
        GET_PLU_COUNT = 2001,
        GET_DISCOUNT_COUNT = 2002,
        GET_DISCOUNTKEY_COUNT = 2003,
        GET_DEPART_COUNT = 2004,
        GET_GROUP_COUNT = 2005,
        GET_TAX_COUNT = 2006,
        GET_SALEMSG_COUNT = 2007,
        GET_ORIGIN_COUNT = 2008,
        GET_BARCODE_COUNT = 2009,
        GET_TARE_COUNT = 2010,
        GET_SYMBOL_COUNT = 2011,
        GET_INGREDIENT_COUNT = 2012,
        GET_NUTRIFACT_COUNT = 2013,
        GET_TRACEABILITY_COUNT = 2014,
        GET_SLAUGHTERHOUSE_COUNT = 2015,
        GET_CUTTINGHALL_COUNT = 2016,
        GET_NATION_COUNT = 2017,
        GET_KR_TRACEABILITY_COUNT = 2018,
        GET_KTRACE_SLAGHTER_COUNT = 2019,
        GET_KTRACE_USE_COUNT = 2020,
        GET_KTRACE_PART_COUNT = 2021,
        GET_KTRACE_GRADE_COUNT = 2022,
        GET_TTF_FONT_COUNT = 2023,
        GET_STORE_COUNT = 2024,
        GET_CLERK_COUNT = 2025,
        GET_CUSTOMER_COUNT = 2026,
        GET_SCROLLMSG_COUNT = 2027,
        GET_SCANNERMAP_COUNT = 2028,
    }

    /// <summary>
    /// Table ids (TABLEID) and command ids (CommandID) of SelectCmd/ExcuteCmd. The table ids are the
    /// numbers the code uses as literals (1002001 PLU, 1002002 department, 1002005 nutrition,
    /// 1006001 scale).
    /// </summary>
    public static class CDBHeaderUtil
    {
        internal const int SELECT_LIST = 6;         // SelectCmd: the list columns of a table
        internal const int SELECT_BY_COMMTYPE = 2;  // SelectCmd on the scale table: rows of one CommType
        internal const int DELETE_ALL = 6;          // ExcuteCmd: every row of the table

        public static class Plu { public const int TABLEID = 1002001; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; public const int SELECT_MIRROR_PLU = DBDefine.DBDefine.SELECT; } }
        public static class Depart { public const int TABLEID = 1002002; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; public const int NUMBERING_SPEEDKEY = 7; } }
        public static class Group { public const int TABLEID = 1002003; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class Tax { public const int TABLEID = 1002004; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class NutriFact { public const int TABLEID = 1002005; }
        public static class Salemsg { public const int TABLEID = 1002006; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class Origin { public const int TABLEID = 1002007; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class Tare { public const int TABLEID = 1002009; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class Discount { public const int TABLEID = 1002010; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class User { public const int TABLEID = 1003001; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class TotalReport { public const int TABLEID = 1004000; }
        public static class ReportScale { public const int TABLEID = 1004001; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class ReportPlu { public const int TABLEID = 1004002; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class ReportGroup { public const int TABLEID = 1004003; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class ReportClerk { public const int TABLEID = 1004004; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class ReportHourly { public const int TABLEID = 1004005; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class ReportTax { public const int TABLEID = 1004006; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class ReportDept { public const int TABLEID = 1004007; public static class CommandID { public const int PRESET = DELETE_ALL; public const int SELECT_MIRROR = DBDefine.DBDefine.SELECT; } }
        public static class Scale { public const int TABLEID = 1006001; }
    }

    // Keypad loaders (frmKeyPad.DragDrop): table ids and the column sets they read.
    public enum PluDataType { TbItemNo = CDBHeaderUtil.Plu.TABLEID }
    public enum PluFieldType { ALL = DBDefine.DBDefine.SELECT }
    public enum FuncDataType { DeptData = CDBHeaderUtil.Depart.TABLEID, TareData = CDBHeaderUtil.Tare.TABLEID }
    public enum DeptDataFieldType { DeptNo_Name1_PluCode = 10 }
    public enum TareDataFieldType { TareID_Name1 = 11 }

    // Column names the report screen reads (frmReport.Staging).
    public static class DB
    {
        public static class TbReportClerk
        {
            public const string col_ResetDate = "ResetDate";
            public const string col_ResetTime = "ResetTime";
            public const string col_ScaleID = "ScaleID";
            public const string col_ScaleIp = "ScaleIp";
        }
    }
    public static class TbPLU { public const string col_DeptNo = "DeptNo"; public const string col_PluNo = "PluNo"; public const string col_Name = "Name1"; }
    public static class TbGroup { public const string col_No = "Code"; public const string col_Name = "GroupName"; }
    public static class TbDept { public const string col_No = "Code"; public const string col_Name = "DeptName"; }
}
