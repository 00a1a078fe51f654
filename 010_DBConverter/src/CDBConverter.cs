/*
 * Copies data from an older pair of Access databases into the application's main database, one
 * table at a time, while a progress dialog records counts and outcomes. The constructor opens the
 * main database and registers, for each target table, a list of old-to-new column pairs. Each
 * ProcConvert method reads a whole old table into m_tableOld, has the main database preset its
 * target table and reload it into m_tableNew, and hands both to ProcConvertData. ProcConvertData
 * walks every old row, rebuilds or rescales columns through CheckExceptionData and
 * ConvertValueFromScale, and writes the filled table back. The shared fields m_tableOld,
 * m_tableNew and m_curWorkTableIndex carry state from one call to the next, so conversions run one
 * after another, and each one moves the dialog index forward by one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBManager;
using DBManager.DBDefine;
using AlteVik;
using AppDefines = AlteVik.AppDefines;

namespace DBConverter
{
    /// <summary>
    /// Holds three database managers, each with its own connection ID, along with the column
    /// mappings and working DataTables that every conversion method shares. An instance converts
    /// one table at a time.
    /// </summary>
    public class CDBConverter
    {
        private Dictionary<string, string> m_dicMatchTable = new Dictionary<string, string>();
        /// <summary>
        /// Pairs an old column name with the new column it fills. An empty NewName marks an old
        /// column whose value CheckExceptionData writes under other names, so ProcConvertData never
        /// looks up that empty name.
        /// </summary>
        public class CMatchField
        {
            private string strOldName = null;
            private string strNewName = null;
            public CMatchField(string oldName, string newName)
            {
                this.strOldName = oldName;
                this.strNewName = newName;
            }

            public string OldName
            {
                get { return this.strOldName; }
            }

            public string NewName
            {
                get { return this.strNewName; }
            }
        }
        /// <summary>
        /// Keyed by new table name, such as "TbPlu". Each list holds column pairs in the order
        /// AddFieldMatch added them, and ProcConvertData processes them in that order. Passing
        /// ProcConvertData a table name that has no list here throws KeyNotFoundException before
        /// any row is touched.
        /// </summary>
        private Dictionary<string, List<CMatchField>> m_dicMatchField = new Dictionary<string, List<CMatchField>>();

        /// <summary>
        /// The target database and the two old Access files each get their own manager. Master
        /// tables such as PLU, discount and tax are read through m_OldDBManager, the REPORT_ tables
        /// through m_OldReportDBManager, and all writes go through m_NewDBManager.
        /// </summary>
        private CDBManager m_NewDBManager = new CDBManager();
        private CDBManager m_OldDBManager = new CDBManager();
        private CDBManager m_OldReportDBManager = new CDBManager();
        /// <summary>
        /// Connection IDs come from the OpenDB out parameters. The Open methods treat any value
        /// above zero as an open connection, so zero means not yet opened.
        /// </summary>
        private int m_nNewDBID = 0;
        private int m_nOldDBID = 0;
        private int m_nOldReportDBID = 0;
        /// <summary>
        /// Working tables passed from a ProcConvert method to ProcConvertData: m_tableOld holds the
        /// full old table, and m_tableNew holds the target table as loaded after its preset
        /// command. Each conversion overwrites both fields.
        /// </summary>
        private DataTable m_tableOld = null;
        private DataTable m_tableNew = null;
        /// <summary>
        /// Dialog entry that receives the counts and the result for the table being converted.
        /// Every ProcConvert method increments it after ProcConvertData, so the first conversion
        /// called reports to entry 0 and the second to entry 1, whichever tables they are. Nothing
        /// in this class resets it.
        /// </summary>
        private int m_curWorkTableIndex = 0;

        /// <summary>
        /// Weekday flags in the old DATA_WEEK value, one bit per day, from Sunday at 0x80 down to
        /// Saturday at 0x02. The lowest bit, 0x01, belongs to no day, and CheckExceptionData
        /// ignores it.
        /// </summary>
        private enum DaysBitMask : int
        {
            Sun = 0x80,  //1000 0000
            Mon = 0x40,  //0100 0000
            Tue = 0x20,  //0010 0000
            Wed = 0x10,  //0001 0000
            Thu = 0x08,  //0000 1000
            Fri = 0x04,  //0000 0100
            Sat = 0x02,  //0000 0010
        };

        private class DiscType
        {
            public const int DISC_TYPE_NODISCOUNT = 0;

            public const int DISC_TYPE_UNIT_PRICE = 1;
            public const int DISC_TYPE_PERCENT_UNIT_PRICE = 2;

            public const int DISC_TYPE_TOTAL_PRICE = 3;
            public const int DISC_TYPE_PERCENT_TOTAL_PRICE = 4;

            public const int DISC_TYPE_FIXED_PRICE = 5;
            public const int DISC_TYPE_FREE_ITEM = 6;
            public const int DISC_TYPE_FREE_ADDITION = 7;

            public const int DISC_TYPE_TOTAL_PRICE_BY_TOTAL = 8;
            public const int DISC_TYPE_PERCENT_TOTAL_PIRCE_BY_TOTAL = 9;
            public const int DISC_TYPE_UNIT_PRICE_BY_TOTAL = 10;
            public const int DISC_TYPE_EXTRA_BY_TOTAL = 11;
        }

        /// <summary>
        /// Table names in the old Access files, used as the targets of the "select * from" queries.
        /// Names beginning REPORT_ are read from the report file; the others are read from the main
        /// old file.
        /// </summary>
        private class COldTableInfo
        {
            public const string NAME_PLU = "PLU_DATA";
            public const string NAME_DISCOUNT = "DISCOUNT_DATA";
            public const string NAME_DEPART = "TABLE1_DEPT";
            public const string NAME_GROUP = "TABLE1_GROUP";
            public const string NAME_TAX = "TABLE1_TAXRATE";
            public const string NAME_SALEMSG = "TABLE1_HEADERMSG";
            public const string NAME_ORIGIN = "TABLE1_ORIGIN";
            public const string NAME_TARE = "TABLE1_TARE";
            public const string NAME_USER = "SHOP_USER";
            public const string NAME_REPORT_SCALE = "REPORT_SCALE";
            public const string NAME_REPORT_PLU = "REPORT_PLU";
            public const string NAME_REPORT_CLERK = "REPORT_CLERK";
            public const string NAME_REPORT_DEPART = "REPORT_DEPT";
            public const string NAME_REPORT_GROUP = "REPORT_GROUP";
            public const string NAME_REPORT_HOURLY = "REPORT_HOURLY";
            public const string NAME_REPORT_TAX = "REPORT_TAX";
        }

        /// <summary>
        /// One row of the discount code table: a DiscType number, a PluType number and the code
        /// value stored in the old DATA_DCTYPE column.
        /// </summary>
        private class DiscTypeInfo
        {
            public int DiscType { get; set; }
            public int PluType { get; set; }
            public int CL5xCode { get; set; }
        }
        /// <summary>
        /// Maps old DATA_DCTYPE codes to new DCType numbers; GetDiscTypeForm5xCode searches it from
        /// start to end. Several codes share a DiscType, one per PluType, but no code here belongs
        /// to more than one DiscType. The match on CL5xCode alone is therefore unambiguous, and
        /// PluType is never consulted.
        /// </summary>
        private static List<DiscTypeInfo> mapDiscTypeInfo = new List<DiscTypeInfo>
        {
            new DiscTypeInfo { DiscType=0, PluType=0, CL5xCode=0x1CFF },
            new DiscTypeInfo { DiscType=1, PluType=1, CL5xCode=0x1C97 },
            new DiscTypeInfo { DiscType=1, PluType=2, CL5xCode=0x1C9B },
            new DiscTypeInfo { DiscType=1, PluType=3, CL5xCode=0x1C9B },
            new DiscTypeInfo { DiscType=2, PluType=1, CL5xCode=0x1CA0 },
            new DiscTypeInfo { DiscType=2, PluType=2, CL5xCode=0x1CA1 },
            new DiscTypeInfo { DiscType=2, PluType=3, CL5xCode=0x1CA1 },
            new DiscTypeInfo { DiscType=3, PluType=1, CL5xCode=0x1C96 },
            new DiscTypeInfo { DiscType=3, PluType=2, CL5xCode=0x1C9A },
            new DiscTypeInfo { DiscType=3, PluType=3, CL5xCode=0x1C9A },
            new DiscTypeInfo { DiscType=4, PluType=1, CL5xCode=0x1C99 },
            new DiscTypeInfo { DiscType=4, PluType=2, CL5xCode=0x1C9D },
            new DiscTypeInfo { DiscType=4, PluType=3, CL5xCode=0x1C9D },
            new DiscTypeInfo { DiscType=5, PluType=1, CL5xCode=0x1C9E },
            new DiscTypeInfo { DiscType=5, PluType=2, CL5xCode=0x1C9E },
            new DiscTypeInfo { DiscType=5, PluType=3, CL5xCode=0x1C9E },
            new DiscTypeInfo { DiscType=6, PluType=1, CL5xCode=0x1C9F },
            new DiscTypeInfo { DiscType=6, PluType=2, CL5xCode=0x1C9F },
            new DiscTypeInfo { DiscType=6, PluType=3, CL5xCode=0x1C9F },
            new DiscTypeInfo { DiscType=7, PluType=1, CL5xCode=0x1C98 },
            new DiscTypeInfo { DiscType=7, PluType=2, CL5xCode=0x1C9C },
            new DiscTypeInfo { DiscType=7, PluType=3, CL5xCode=0x1C9C },
            new DiscTypeInfo { DiscType=8, PluType=1, CL5xCode=0x1C91 },
            new DiscTypeInfo { DiscType=8, PluType=2, CL5xCode=0x1C91 },
            new DiscTypeInfo { DiscType=8, PluType=3, CL5xCode=0x1C91 },
            new DiscTypeInfo { DiscType=9, PluType=1, CL5xCode=0x1C95 },
            new DiscTypeInfo { DiscType=9, PluType=2, CL5xCode=0x1C95 },
            new DiscTypeInfo { DiscType=9, PluType=3, CL5xCode=0x1C95 },
            new DiscTypeInfo { DiscType=10, PluType=1, CL5xCode=0x1C92 },
            new DiscTypeInfo { DiscType=10, PluType=2, CL5xCode=0x1C92 },
            new DiscTypeInfo { DiscType=10, PluType=3, CL5xCode=0x1C92 },
            new DiscTypeInfo { DiscType=11, PluType=1, CL5xCode=0x1C93 },
            new DiscTypeInfo { DiscType=11, PluType=2, CL5xCode=0x1C94 },
            new DiscTypeInfo { DiscType=11, PluType=3, CL5xCode=0x1C94 },
        };

        /// <summary>
        /// 検知した例外データ―をコンバーする処理
        /// </summary>
        private bool CheckExceptionData(string oldFieldName, DataRow oldRow, ref DataRow newRow)
        {
            // Called by ProcConvertData for each mapped old column before the normal copy.
            // Returning true tells the caller the column is fully handled and must not be copied
            // by name; false lets the ordinary copy go ahead. It reads the old columns it needs
            // straight from oldRow and writes new columns by fixed names. Any exception it raises
            // reaches the caller's row-level catch, and that whole row is dropped.
            bool result = true;
            int year;
            int month;
            int day;
            int checkValue;
            switch (oldFieldName)
            {
                case "DATA_DCTYPE":
                    // DATA_DCTYPE is translated through the lookup table rather than copied.
                    // GetDBintValue turns DBNull into 0, and the ushort cast keeps the low 16
                    // bits. Any value with no entry in mapDiscTypeInfo therefore yields DCType 0.
                    checkValue = GetDBintValue(oldRow[oldFieldName]);

                    newRow["DCType"] = GetDiscTypeForm5xCode((ushort)checkValue);
                    break;
                case "DATA_STARTYEAR":
                case "DATA_STARTMONTH":
                case "DATA_STARTDAY":
                    // The three start columns are combined once, when the year column comes up.
                    // The month and day cases return true without writing anything, so they are
                    // neither copied nor applied twice, and the order of the three pairs in the
                    // list does not matter.
                    if (oldFieldName == "DATA_STARTYEAR")
                    {
                        // The stored year is offset by 2000, so stored values 0 to 99 become years
                        // 2000 to 2099. A DBNull month or day reads as 0, which the DateTime
                        // constructor rejects with ArgumentOutOfRangeException; the caller then
                        // drops that row.
                        year = GetDBintValue(oldRow["DATA_STARTYEAR"]) + 2000;
                        month = GetDBintValue(oldRow["DATA_STARTMONTH"]);
                        day = GetDBintValue(oldRow["DATA_STARTDAY"]);

                        // The composed value carries midnight as its time of day. The start time
                        // is copied separately, from DATA_STARTTIME into BeginTime.
                        newRow["BeginDate"] = new DateTime(year, month, day);
                    }

                    break;
                case "DATA_ENDYEAR":
                case "DATA_ENDMONTH":
                case "DATA_ENDDAY":
                    if (oldFieldName == "DATA_ENDYEAR")
                    {
                        // Built the same way as the start date and written to EndDate, with the
                        // same offset and the same failure when the month or day is 0 or out of
                        // range.
                        year = GetDBintValue(oldRow["DATA_ENDYEAR"]) + 2000;
                        month = GetDBintValue(oldRow["DATA_ENDMONTH"]);
                        day = GetDBintValue(oldRow["DATA_ENDDAY"]);

                        newRow["EndDate"] = new DateTime(year, month, day);
                    }

                    break;
                case "DATA_WEEK":
                    // Each weekday becomes a boolean column by testing its own bit. For example, a
                    // stored 0x82 (130) sets Sunday and Saturday true and the other five false. A
                    // DBNull week reads as 0 and clears all seven.
                    checkValue = GetDBintValue(oldRow[oldFieldName]);
                    newRow["Sunday"] = (checkValue & (int)DaysBitMask.Sun) == (int)DaysBitMask.Sun;
                    newRow["Monday"] = (checkValue & (int)DaysBitMask.Mon) == (int)DaysBitMask.Mon;
                    newRow["Tuesday"] = (checkValue & (int)DaysBitMask.Tue) == (int)DaysBitMask.Tue;
                    newRow["Wednesday"] = (checkValue & (int)DaysBitMask.Wed) == (int)DaysBitMask.Wed;
                    newRow["Thursday"] = (checkValue & (int)DaysBitMask.Thu) == (int)DaysBitMask.Thu;
                    newRow["Friday"] = (checkValue & (int)DaysBitMask.Fri) == (int)DaysBitMask.Fri;
                    newRow["Saturday"] = (checkValue & (int)DaysBitMask.Sat) == (int)DaysBitMask.Sat;
                    break;
                default:
                    // Every other column name falls through to the ordinary copy in
                    // ProcConvertData.
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the DiscType of the entry whose CL5xCode equals the given code, or 0 when no
        /// entry does; for example, 0x1C9D gives 4. The loop does not stop at a match, so if two
        /// entries ever shared a code, the later one would decide the result.
        /// </summary>
        private int GetDiscTypeForm5xCode(ushort n5xCode)
        {
            int value = 0;
            foreach (var info in mapDiscTypeInfo)
            {
                if (info.CL5xCode == n5xCode)
                {
                    value = info.DiscType;
                }
            }

            return value;
        }

        /// <summary>
        /// Prepares everything that does not depend on the old files: the target database
        /// connection first, then the table name pairs, then the column pairs for every converted
        /// table. All mappings therefore exist before any ProcConvert method can run.
        /// </summary>
        public CDBConverter()
        {
            OpenNewDB();

            AddTableMatch(COldTableInfo.NAME_PLU, "TbPlu");
            AddTableMatch(COldTableInfo.NAME_DISCOUNT, "TbDiscount");
            AddTableMatch(COldTableInfo.NAME_DEPART, "TbDepartment");
            AddTableMatch(COldTableInfo.NAME_GROUP, "TbGroup");
            AddTableMatch(COldTableInfo.NAME_TAX, "TbTax");
            AddTableMatch(COldTableInfo.NAME_SALEMSG, "TbSaleMsg");
            AddTableMatch(COldTableInfo.NAME_ORIGIN, "TbOrigin");
            AddTableMatch(COldTableInfo.NAME_TARE, "TbTare");
            AddTableMatch(COldTableInfo.NAME_USER, "TbUser");

            AddTableMatch(COldTableInfo.NAME_REPORT_SCALE, "TbReportScale");
            AddTableMatch(COldTableInfo.NAME_REPORT_PLU, "TbReportPlu");
            AddTableMatch(COldTableInfo.NAME_REPORT_CLERK, "TbReportClerk");
            AddTableMatch(COldTableInfo.NAME_REPORT_DEPART, "TbReportDept");
            AddTableMatch(COldTableInfo.NAME_REPORT_GROUP, "TbReportGroup");
            AddTableMatch(COldTableInfo.NAME_REPORT_HOURLY, "TbReportHourly");
            AddTableMatch(COldTableInfo.NAME_REPORT_TAX, "TbReportTax");

            // Each ProcFieldMatch call fills the list for one target table. ProcConvertData finds
            // that list by the name the matching ProcConvert method passes, so the two strings
            // must be identical.
            ProcFieldMatchPlu();
            ProcFieldMatchDiscount();
            ProcFieldMatchDepart();
            ProcFieldMatchGroup();
            ProcFieldMatchTax();
            ProcFieldMatchSaleMsg();
            ProcFieldMatchOrigin();
            ProcFieldMatchTare();
            ProcFieldMatchUser();

            ProcFieldMatchReportScale();
            ProcFieldMatchReportPlu();
            ProcFieldMatchReportClerk();
            ProcFieldMatchReportDepart();
            ProcFieldMatchReportGroup();
            ProcFieldMatchReportHourly();
            ProcFieldMatchReportTax();
        }
        private frmDBConverter m_dlgDBConverter = null;
        /// <summary>
        /// Creates the progress dialog around this converter and shows it modally; the call returns
        /// only when the dialog closes. ProcConvertData reports every table to m_dlgDBConverter,
        /// which stays null until this runs, so conversions are meant to run while the dialog
        /// exists.
        /// </summary>
        public DialogResult ShowForm()
        {
            m_dlgDBConverter = new frmDBConverter(this);
            return m_dlgDBConverter.ShowDialog();
        }

        /// <summary>
        /// Plu see 5x
        /// </summary>
        private void ProcFieldMatchPlu()
        {
            // Old PLU columns are numbered ID codes that map one to one onto named TbPlu columns.
            // Numbers missing from the sequence have no pair, so those old columns are never read.
            // UnitPrice, SpecialPrice, Tare, FixedWeight, TarePercentLimit and TarePercent are
            // rescaled later by ConvertValueFromScale; the rest are copied, with a type change
            // where the column types differ.
            AddFieldMatch("TbPlu", "ID001", "DeptNo");
            AddFieldMatch("TbPlu", "ID002", "PluNo");
            AddFieldMatch("TbPlu", "ID003", "PreFix");
            AddFieldMatch("TbPlu", "ID004", "PluType");
            AddFieldMatch("TbPlu", "ID005", "UnitWeight");
            AddFieldMatch("TbPlu", "ID006", "UnitPrice");
            AddFieldMatch("TbPlu", "ID007", "CurrencyNo");
            AddFieldMatch("TbPlu", "ID008", "TaxNo");
            AddFieldMatch("TbPlu", "ID009", "GroupNo");
            AddFieldMatch("TbPlu", "ID010", "Name1");
            AddFieldMatch("TbPlu", "ID011", "ItemCode");
            AddFieldMatch("TbPlu", "ID012", "TareNo");
            AddFieldMatch("TbPlu", "ID013", "Tare");
            AddFieldMatch("TbPlu", "ID014", "Pieces");
            AddFieldMatch("TbPlu", "ID015", "QuantityUnitNo");
            AddFieldMatch("TbPlu", "ID016", "SellByDate");
            AddFieldMatch("TbPlu", "ID017", "SellByTime");
            AddFieldMatch("TbPlu", "ID018", "PackedDate");
            AddFieldMatch("TbPlu", "ID019", "PackedTime");
            AddFieldMatch("TbPlu", "ID020", "ProduceDate");
            AddFieldMatch("TbPlu", "ID021", "CostPrice");
            AddFieldMatch("TbPlu", "ID022", "CookByDate");
            AddFieldMatch("TbPlu", "ID023", "TarePercentLimit");
            AddFieldMatch("TbPlu", "ID024", "TarePercent");
            AddFieldMatch("TbPlu", "ID025", "IngredientNo");
            AddFieldMatch("TbPlu", "ID026", "UseFixedPrice");
            AddFieldMatch("TbPlu", "ID030", "Name2");
            AddFieldMatch("TbPlu", "ID031", "Name3");
            AddFieldMatch("TbPlu", "ID035", "TraceabilityNo");
            AddFieldMatch("TbPlu", "ID039", "FontSize1");
            AddFieldMatch("TbPlu", "ID040", "FontSize2");
            AddFieldMatch("TbPlu", "ID041", "FontSize3");
            AddFieldMatch("TbPlu", "ID042", "FontSize4");
            AddFieldMatch("TbPlu", "ID043", "FontSize5");
            AddFieldMatch("TbPlu", "ID044", "FontSize6");
            AddFieldMatch("TbPlu", "ID045", "FontSize7");
            AddFieldMatch("TbPlu", "ID046", "FontSize8");
            AddFieldMatch("TbPlu", "ID049", "ExeBarcode");
            AddFieldMatch("TbPlu", "ID050", "Bonus");
            AddFieldMatch("TbPlu", "ID051", "TraceabilityFlag");
            AddFieldMatch("TbPlu", "ID055", "OriginNo");
            AddFieldMatch("TbPlu", "ID060", "LinkPluCount");
            AddFieldMatch("TbPlu", "ID061", "LinkDeptNo1");
            AddFieldMatch("TbPlu", "ID062", "LinkDeptNo2");
            AddFieldMatch("TbPlu", "ID064", "CoupleDeptNo");
            AddFieldMatch("TbPlu", "ID065", "LinkPluNo1");
            AddFieldMatch("TbPlu", "ID066", "LinkPluNo2");
            AddFieldMatch("TbPlu", "ID068", "CouplePluNo");
            AddFieldMatch("TbPlu", "ID069", "RefPLUNo");
            AddFieldMatch("TbPlu", "ID070", "NutrifactNo");
            AddFieldMatch("TbPlu", "ID071", "RefDeptNo");
            AddFieldMatch("TbPlu", "ID076", "SellByDateFlag");
            AddFieldMatch("TbPlu", "ID077", "SellByTimeFlag");
            AddFieldMatch("TbPlu", "ID078", "PackedDateFlag");
            AddFieldMatch("TbPlu", "ID079", "PackedTimeFlag");
            AddFieldMatch("TbPlu", "ID080", "LabelNo");
            AddFieldMatch("TbPlu", "ID081", "AuxLabelNo");
            AddFieldMatch("TbPlu", "ID085", "BarcodeID");
            AddFieldMatch("TbPlu", "ID086", "BarcodeID2");
            AddFieldMatch("TbPlu", "ID090", "SaleMsgNo");
            AddFieldMatch("TbPlu", "ID091", "SpecialPrice");
            AddFieldMatch("TbPlu", "ID092", "Name4");
            AddFieldMatch("TbPlu", "ID093", "Name5");
            AddFieldMatch("TbPlu", "ID094", "Name6");
            AddFieldMatch("TbPlu", "ID095", "Name7");
            AddFieldMatch("TbPlu", "ID096", "Name8");
            AddFieldMatch("TbPlu", "ID099", "DtIngredientText");
            AddFieldMatch("TbPlu", "ID100", "FixedWeight");
            AddFieldMatch("TbPlu", "ID101", "PictureFile");
            AddFieldMatch("TbPlu", "ID102", "SafetyCode");
            AddFieldMatch("TbPlu", "ID111", "Category1");
            AddFieldMatch("TbPlu", "ID112", "Category2");
            AddFieldMatch("TbPlu", "ID113", "Category3");
            AddFieldMatch("TbPlu", "ID114", "SendFlag");
            AddFieldMatch("TbPlu", "ID115", "WorkFlag");
            AddFieldMatch("TbPlu", "ID116", "UpdateDate");
            AddFieldMatch("TbPlu", "ID300", "DtIngredientText2");
        }

        /// <summary>
        /// Discount columns mix plain copies with columns that CheckExceptionData rebuilds.
        /// DATA_DCTYPE keeps a real new name, DCType, but is translated by code. The date parts and
        /// DATA_WEEK carry an empty new name because they feed BeginDate, EndDate and the seven
        /// weekday columns instead.
        /// </summary>
        private void ProcFieldMatchDiscount()
        {
            AddFieldMatch("TbDiscount", "DEPT_CODE", "DeptNo");
            AddFieldMatch("TbDiscount", "DATA_PLU", "PluNo");
            AddFieldMatch("TbDiscount", "DATA_NAME", "PluName");
            AddFieldMatch("TbDiscount", "DATA_TYPE", "PluType");
            AddFieldMatch("TbDiscount", "DATA_DCTYPE", "DCType");
            AddFieldMatch("TbDiscount", "DATA_TARGET1", "Target1");
            AddFieldMatch("TbDiscount", "DATA_VALUE1", "Value1");
            AddFieldMatch("TbDiscount", "DATA_TARGET2", "Target2");
            AddFieldMatch("TbDiscount", "DATA_VALUE2", "Value2");
            AddFieldMatch("TbDiscount", "DATA_STARTYEAR", "");
            AddFieldMatch("TbDiscount", "DATA_STARTMONTH", "");
            AddFieldMatch("TbDiscount", "DATA_STARTDAY", "");
            AddFieldMatch("TbDiscount", "DATA_ENDYEAR", "");
            AddFieldMatch("TbDiscount", "DATA_ENDMONTH", "");
            AddFieldMatch("TbDiscount", "DATA_ENDDAY", "");
            // Start and end times are copied as they are; only the date parts are rebuilt.
            AddFieldMatch("TbDiscount", "DATA_STARTTIME", "BeginTime");
            AddFieldMatch("TbDiscount", "DATA_ENDTIME", "EndTime");
            AddFieldMatch("TbDiscount", "DATA_WEEK", "");
            AddFieldMatch("TbDiscount", "DATA_FSP", "FSP");
        }

        /// <summary>
        /// Each master table's old key column lands in a new column named Code, and the remaining
        /// text and type columns keep a one-to-one pairing.
        /// </summary>
        private void ProcFieldMatchDepart()
        {
            AddFieldMatch("TbDepartment", "DEPT_CODE", "Code");
            AddFieldMatch("TbDepartment", "DEPT_SPEEDKEY", "Speedkey");
            AddFieldMatch("TbDepartment", "DEPT_NAME", "DeptName");
        }

        private void ProcFieldMatchGroup()
        {
            AddFieldMatch("TbGroup", "GROUP_CODE", "Code");
            AddFieldMatch("TbGroup", "GROUP_DESCRIPTION", "GroupName");
        }

        private void ProcFieldMatchTax()
        {
            AddFieldMatch("TbTax", "TAXRATE_CODE", "Code");
            AddFieldMatch("TbTax", "TAXRATE_TYPE", "TaxType");
            // The new column for TAXRATE_RATIO is Ratio, so ConvertValueFromScale divides the
            // stored integer by 100 before it is stored.
            AddFieldMatch("TbTax", "TAXRATE_RATIO", "Ratio");
        }

        private void ProcFieldMatchSaleMsg()
        {
            AddFieldMatch("TbSaleMsg", "HEADERMSG_CODE", "Code");
            AddFieldMatch("TbSaleMsg", "HEADERMSG_MESSAGE", "Message");
        }

        private void ProcFieldMatchOrigin()
        {
            AddFieldMatch("TbOrigin", "ORIGIN_CODE", "Code");
            AddFieldMatch("TbOrigin", "ORIGIN_TEXT", "OriginName");
        }

        private void ProcFieldMatchTare()
        {
            AddFieldMatch("TbTare", "TARE_CODE", "Code");
            AddFieldMatch("TbTare", "TARE_TYPE", "TareType");
            AddFieldMatch("TbTare", "TARE_VALUE", "TareValue");
            AddFieldMatch("TbTare", "TARE_NAME", "TareName");
        }

        private void ProcFieldMatchUser()
        {
            AddFieldMatch("TbUser", "USER_NO", "Code");
            AddFieldMatch("TbUser", "USER_NAME", "UserName");
            AddFieldMatch("TbUser", "USER_NICKNAME", "Nickname");
            // The stored password moves as it is; ConvertValueFromScale has no case for
            // UserPassword, so no transformation is applied.
            AddFieldMatch("TbUser", "USER_PASSWORD", "UserPassword");
            AddFieldMatch("TbUser", "USER_LEVEL", "UserLevel");
        }

        private void ProcFieldMatchCountry()
        {
            AddFieldMatch("TbCountry", "COUNTRY_CODE", "Code");
            AddFieldMatch("TbCountry", "COUNTRY_TEXT", "CountryName");
        }

        private void ProcFieldMatchCustomer()
        {
            AddFieldMatch("TbCustomer", "CODE", "Code");
            AddFieldMatch("TbCustomer", "CUSTOMERNAME", "CustomerName");
            AddFieldMatch("TbCustomer", "TELEPHONE", "Telephone");
            AddFieldMatch("TbCustomer", "CREDITLIMIT", "CreditLimit");
            AddFieldMatch("TbCustomer", "ADDRESS1", "Address1");
            AddFieldMatch("TbCustomer", "ADDRESS2", "Address2");
            AddFieldMatch("TbCustomer", "ADDRESS3", "Address3");
        }

        private void ProcFieldMatchCuttingHall()
        {
            AddFieldMatch("TbCuttingHall", "CODE", "Code");
            AddFieldMatch("TbCuttingHall", "COUNTRYCODE", "CountryCode");
            AddFieldMatch("TbCuttingHall", "CUTTINGHALLNAME", "CuttingHallName");
        }

        private void ProcFieldMatchIngredient()
        {
            AddFieldMatch("TbIngredient", "CODE", "Code");
            AddFieldMatch("TbIngredient", "INGTEXT", "IngText");
        }

        private void ProcFieldMatchBarcode()
        {
            AddFieldMatch("TbBarcode", "BARCODE_NUM", "Code");
            AddFieldMatch("TbBarcode", "BARCODE_DESCRIPTION", "BarcodeName");
            AddFieldMatch("TbBarcode", "BARCODE_TYPE", "BarcodeType");
            AddFieldMatch("TbBarcode", "BARCODE_FORMATNUM", "FormatNo");
            AddFieldMatch("TbBarcode", "BARCODE_FORMAT", "Format");
        }

        /// <summary>
        /// Scale report columns come in groups of four per kind of total (volume, count, weight and
        /// quantity), plus the reset and upload stamps, scale ID and scale IP. None of these new
        /// names has a case in ConvertValueFromScale, so every value is copied, with its type
        /// changed only where the old and new columns differ.
        /// </summary>
        private void ProcFieldMatchReportScale()
        {
            AddFieldMatch("TbReportScale", "REPORT_SCALE_DATE", "ResetDate");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_TIME", "ResetTime");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_SCALE_ID", "ScaleID");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_AMOUNT", "AmountVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_AMOUNT_COUNT", "AmountCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_AMOUNT_WEIGHT", "AmountWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_AMOUNT_QTY", "AmountQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_VOID", "VoidVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_VOID_COUNT", "VoidCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_VOID_WEIGHT", "VoidWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_VOID_QTY", "VoidQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_REPACK", "RepackVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_REPACK_COUNT", "RepackCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_REPACK_WEIGHT", "RepackWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_REPACK_QTY", "RepackQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_OVER_RIDE", "OverrideVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_OVER_RIDE_COUNT", "OverrideCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_OVER_RIDE_WEIGHT", "OverrideWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_OVER_RIDE_QTY", "OverrideQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_DISCOUNT", "DiscountVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_DISCOUNT_COUNT", "DiscountCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_DISCOUNT_WEIGHT", "DiscountWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_DISCOUNT_QTY", "DiscountQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PREPACK", "PrepackVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PREPACK_COUNT", "PrepackCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PREPACK_WEIGHT", "PrepackWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PREPACK_QTY", "PrepackQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCASH", "PCashVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCASH_COUNT", "PCashCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCASH_WEIGHT", "PCashWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCASH_QTY", "PCashQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_RETURN", "ReturnVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_RETURN_COUNT", "ReturnCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_RETURN_WEIGHT", "ReturnWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_RETURN_QTY", "ReturnQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PPIN_CH", "PPinVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PPIN_CH_COUNT", "PPinCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PPIN_CH_WEIGHT", "PPinWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PPIN_CH_QTY", "PPinQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCHECK", "PCheckVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCHECK_COUNT", "PCheckCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCHECK_WEIGHT", "PCheckWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCHECK_QTY", "PCheckQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCREDIT", "PCreditVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCREDIT_COUNT", "PCreditCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCREDIT_WEIGHT", "PCreditWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCREDIT_QTY", "PCreditQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PC_NOTE", "PCNoteVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PC_NOTE_COUNT", "PCNoteCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PC_NOTE_WEIGHT", "PCNoteWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PC_NOTE_QTY", "PCNoteQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCOUPON", "PCouponVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCOUPON_COUNT", "PCouponCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCOUPON_WEIGHT", "PCouponWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCOUPON_QTY", "PCouponQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PBONUS", "PBonusVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PBONUS_COUNT", "PBonusCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PBONUS_WEIGHT", "PBonusWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PBONUS_QTY", "PBonusQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCREDIT_S", "PCreditSVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCREDIT_S_COUNT", "PCreditSCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCREDIT_S_WEIGHT", "PCreditSWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_PCREDIT_S_QTY", "PCreditSQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_CHANGE", "ChangeVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_CHANGE_COUNT", "ChangeCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_CHANGE_WEIGHT", "ChangeWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_CHANGE_QTY", "ChangeQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_CUSTOMER", "CustomerVolume");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_CUSTOMER_COUNT", "CustomerCount");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_CUSTOMER_WEIGHT", "CustomerWeight");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_CUSTOMER_QTY", "CustomerQty");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_CD_OPEN", "CDOpen");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_UPLOAD_DATE", "UploadDate");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_UPLOAD_TIME", "UploadTime");
            AddFieldMatch("TbReportScale", "REPORT_SCALE_SCALE_IP", "ScaleIp");
        }

        /// <summary>
        /// The PLU report has no rescaling case either. Its values are copied without the price and
        /// weight scaling that TbPlu receives for UnitPrice or Tare.
        /// </summary>
        private void ProcFieldMatchReportPlu()
        {
            AddFieldMatch("TbReportPlu", "REPORT_PLU_DATE", "ResetDate");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_TIME", "ResetTime");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_SCALE_ID", "ScaleID");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_DEPT", "DeptNo");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_PLU", "PluNo");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_TYPE", "PluType");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_VOLUME", "AmountVolume");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_SUBCOUNT", "AmountCount");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_WEIGHT", "AmountWeight");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_QTY", "AmountQty");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_LABEL_VOL", "LabelVolume");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_LABEL_CNT", "LabelCount");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_PREPACKVOL", "PrepackVolume");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_PREPACKWGT", "PrepackWeight");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_TAX", "Tax");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_UPLOAD_DATE", "UploadDate");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_UPLOAD_TIME", "UploadTime");
            AddFieldMatch("TbReportPlu", "REPORT_PLU_SCALE_IP", "ScaleIP");
        }

        /// <summary>
        /// Nine rate and volume pairs map by number: for example, TAX1 goes to TaxRate1 and
        /// VOL_TAX1 to TaxVolume1. The rate columns are not named Ratio, so they are not divided by
        /// 100 the way TbTax ratios are.
        /// </summary>
        private void ProcFieldMatchReportTax()
        {
            AddFieldMatch("TbReportTax", "REPORT_TAX_DATE", "ResetDate");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TIME", "ResetTime");
            AddFieldMatch("TbReportTax", "REPORT_TAX_SCALE", "ScaleID");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TAX1", "TaxRate1");
            AddFieldMatch("TbReportTax", "REPORT_TAX_VOL_TAX1", "TaxVolume1");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TAX2", "TaxRate2");
            AddFieldMatch("TbReportTax", "REPORT_TAX_VOL_TAX2", "TaxVolume2");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TAX3", "TaxRate3");
            AddFieldMatch("TbReportTax", "REPORT_TAX_VOL_TAX3", "TaxVolume3");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TAX4", "TaxRate4");
            AddFieldMatch("TbReportTax", "REPORT_TAX_VOL_TAX4", "TaxVolume4");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TAX5", "TaxRate5");
            AddFieldMatch("TbReportTax", "REPORT_TAX_VOL_TAX5", "TaxVolume5");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TAX6", "TaxRate6");
            AddFieldMatch("TbReportTax", "REPORT_TAX_VOL_TAX6", "TaxVolume6");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TAX7", "TaxRate7");
            AddFieldMatch("TbReportTax", "REPORT_TAX_VOL_TAX7", "TaxVolume7");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TAX8", "TaxRate8");
            AddFieldMatch("TbReportTax", "REPORT_TAX_VOL_TAX8", "TaxVolume8");
            AddFieldMatch("TbReportTax", "REPORT_TAX_TAX9", "TaxRate9");
            AddFieldMatch("TbReportTax", "REPORT_TAX_VOL_TAX9", "TaxVolume9");
            AddFieldMatch("TbReportTax", "REPORT_TAX_SCALE_IP", "ScaleIP");
            AddFieldMatch("TbReportTax", "REPORT_TAX_UPLOAD_DATE", "UploadDate");
            AddFieldMatch("TbReportTax", "REPORT_TAX_UPLOAD_TIME", "UploadTime");            
        }

        /// <summary>
        /// HOUR maps to HourZone; the other columns follow the same amount and prepack pattern as
        /// the group and department reports.
        /// </summary>
        private void ProcFieldMatchReportHourly()
        {
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_DATE", "ResetDate");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_TIME", "ResetTime");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_SCALE_ID", "ScaleID");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_HOUR", "HourZone");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_SUBTOTAL", "AmountVolume");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_SUBTOTALCOUNT", "AmountCount");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_SUBTOTALWEIGHT", "AmountWeight");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_SUBTOTALQTY", "AmountQty");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_PREPACKSALE", "PrepackVolume");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_PREPACKCOUNT", "PrepackCount");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_PREPACKWEIGHT", "PrepackWeight");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_PREPACKQTY", "PrepackQty");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_UPLOAD_DATE", "UploadDate");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_UPLOAD_TIME", "UploadTime");
            AddFieldMatch("TbReportHourly", "REPORT_HOURLY_SCALE_IP", "ScaleIP");
        }

        private void ProcFieldMatchReportGroup()
        {
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_DATE", "ResetDate");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_TIME", "ResetTime");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_SCALE_ID", "ScaleID");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_GROUPID", "GroupNo");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_SUBTOTAL", "AmountVolume");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_SUBTOTAL_COUNT", "AmountCount");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_SUBTOTAL_WEIGHT", "AmountWeight");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_SUBTOTAL_QTY", "AmountQty");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_PREPACK", "PrepackVolume");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_PREPACK_COUNT", "PrepackCount");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_PREPACK_WEIGHT", "PrepackWeight");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_PREPACK_QTY", "PrepackQty");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_UPLOAD_DATE", "UploadDate");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_UPLOAD_TIME", "UploadTime");
            AddFieldMatch("TbReportGroup", "REPORT_GROUP_SCALE_IP", "ScaleIP");
        }

        private void ProcFieldMatchReportDepart()
        {
            AddFieldMatch("TbReportDept", "REPORT_DEPT_DATE", "ResetDate");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_TIME", "ResetTime");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_SCALE_ID", "ScaleID");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_NUM", "DeptNo");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_SUBTOTALSALE", "AmountVolume");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_SUBTOTALCOUNT", "AmountCount");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_SUBTOTALWEIGHT", "AmountWeight");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_SUBTOTALQTY", "AmountQty");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_PREPACKSALE", "PrepackVolume");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_PREPACKCOUNT", "PrepackCount");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_PREPACKWEIGHT", "PrepackWeight");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_PREPACKQTY", "PrepackQty");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_RETURN", "ReturnVolume");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_RETURNCOUNT", "ReturnCount");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_RETURNWEIGHT", "ReturnWeight");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_RETURNQTY", "ReturnQty");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_UPLOAD_DATE", "UploadDate");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_UPLOAD_TIME", "UploadTime");
            AddFieldMatch("TbReportDept", "REPORT_DEPT_SCALE_IP", "ScaleIP");
        }

        /// <summary>
        /// The clerk report repeats the scale report's groups and adds a negative-total group; its
        /// IP column goes to ScaleIp, like the scale report's.
        /// </summary>
        private void ProcFieldMatchReportClerk()
        {
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_DATE", "ResetDate");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_TIME", "ResetTime");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_SCALE_ID", "ScaleID");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_CLERK", "ClerkNo");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_SUMMARY", "AmountVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_SUMMARY_COUNT", "AmountCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_SUMMARY_WEIGHT", "AmountWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_SUMMARY_QTY", "AmountQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_VOID", "VoidVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_VOID_COUNT", "VoidCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_VOID_WEIGHT", "VoidWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_VOID_QTY", "VoidQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_REPACK", "RepackVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_REPACK_COUNT", "RepackCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_REPACK_WEIGHT", "RepackWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_REPACK_QTY", "RepackQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_OVER_RIDE", "OverrideVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_OVER_RIDE_COUNT", "OverrideCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_OVER_RIDE_WEIGHT", "OverrideWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_OVER_RIDE_QTY", "OverrideQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_DISCOUNT", "DiscountVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_DISCOUNT_COUNT", "DiscountCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_DISCOUNT_WEIGHT", "DiscountWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_DISCOUNT_QTY", "DiscountQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PREPACK", "PrepackVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PREPACK_COUNT", "PrepackCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PREPACK_WEIGHT", "PrepackWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PREPACK_QTY", "PrepackQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCASH", "PCashVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCASH_COUNT", "PCashCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCASH_WEIGHT", "PCashWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCASH_QTY", "PCashQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_RETURN", "ReturnVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_RETURN_COUNT", "ReturnCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_RETURN_WEIGHT", "ReturnWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_RETURN_QTY", "ReturnQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PPIN_CH", "PPinVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PPIN_CH_COUNT", "PPinCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PPIN_CH_WEIGHT", "PPinWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PPIN_CH_QTY", "PPinQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCHECK", "PCheckVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCHECK_COUNT", "PCheckCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCHECK_WEIGHT", "PCheckWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCHECK_QTY", "PCheckQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCREDIT", "PCreditVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCREDIT_COUNT", "PCreditCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCREDIT_WEIGHT", "PCreditWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCREDIT_QTY", "PCreditQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PC_NOTE", "PCNoteVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PC_NOTE_COUNT", "PCNoteCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PC_NOTE_WEIGHT", "PCNoteWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PC_NOTE_QTY", "PCNoteQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCOUPON", "PCouponVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCOUPON_COUNT", "PCouponCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCOUPON_WEIGHT", "PCouponWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCOUPON_QTY", "PCouponQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PBONUS", "PBonusVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PBONUS_COUNT", "PBonusCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PBONUS_WEIGHT", "PBonusWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PBONUS_QTY", "PBonusQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCREDIT_S", "PCreditSVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCREDIT_S_COUNT", "PCreditSCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCREDIT_S_WEIGHT", "PCreditSWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_PCREDIT_S_QTY", "PCreditSQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_CHANGE", "ChangeVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_CHANGE_COUNT", "ChangeCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_CHANGE_WEIGHT", "ChangeWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_CHANGE_QTY", "ChangeQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_NEGATIVE", "NegativeVolume");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_NEGATIVE_COUNT", "NegativeCount");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_NEGATIVE_WEIGHT", "NegativeWeight");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_NEGATIVE_QTY", "NegativeQty");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_CD_OPEN", "CDOpen");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_UPLOAD_DATE", "UploadDate");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_UPLOAD_TIME", "UploadTime");
            AddFieldMatch("TbReportClerk", "REPORT_CLERK_SCALE_IP", "ScaleIp");
        }

        /// <summary>
        /// Reads a DataRow value as an int, giving 0 for DBNull instead of throwing. Any other
        /// value goes through Convert.ToInt32, so a non-numeric string throws FormatException and a
        /// value beyond the int range throws OverflowException.
        /// </summary>
        private int GetDBintValue(object value)
        {
            int result = 0;
            if (!DBNull.Value.Equals(value))
            {
                result = Convert.ToInt32(value);
            }
            return result;
        }

        /// <summary>
        /// Copies every row of m_tableOld into new rows of m_tableNew following the pairs
        /// registered for tableName, then writes m_tableNew through the main database manager and
        /// reports the outcome to the dialog. Each row is all or nothing: any exception while
        /// building or adding a row drops that row and leaves the success count unchanged, and
        /// later rows carry on. Because the total is the old row count, the total minus the
        /// successes gives the number of dropped rows.
        /// </summary>
        private void ProcConvertData(string tableName)
        {
            // A table that could not be read (the old file lacks it) comes back as null: that
            // table is marked failed.
            if (m_tableOld == null || m_tableNew == null)
            {
                // A null table marks the entry failed without setting a total, and the calling
                // ProcConvert method still advances the index.
                m_dlgDBConverter.SetWorkResult(m_curWorkTableIndex, false);
                return;
            }

            // The total is set before any row is processed, so the dialog has the full count up
            // front; successes then rise by one for each added row.
            m_dlgDBConverter.SetTotalCount(m_curWorkTableIndex, m_tableOld.Rows.Count);

            //Rowをピックアップ
            List<CMatchField> listField = m_dicMatchField[tableName];

            // Each old row gets a fresh NewRow from the target table, so a new column that has no
            // pair, or whose old column is missing, keeps its DataColumn default value.
            foreach (DataRow oldRow in m_tableOld.Rows)
            {
                DataRow newRow = m_tableNew.NewRow();
                try
                {
                    foreach (CMatchField match in listField)
                    {
                        object oldValue = null;
                        try
                        {
                            // Reading a column the old table does not have throws
                            // ArgumentException; the empty catch leaves oldValue null, so that
                            // pair is skipped for this row. A column that exists never reads as
                            // null, because a database null comes back as DBNull.
                            oldValue = oldRow[match.OldName];
                        }
                        catch (Exception)
                        {
                        }

                        if (oldValue != null)
                        {
                            //検知した例外データをコンバーする
                            if (CheckExceptionData(match.OldName, oldRow, ref newRow))
                            {
                                // Columns rebuilt by CheckExceptionData must skip the copy below.
                                // For the empty-name pairs, Columns[""] returns null, and reading
                                // DataType from it would throw and drop the row.
                                continue;
                            }

                            oldValue = oldRow[match.OldName];
                            // Lets the UI thread process pending window messages once per column,
                            // so the modal dialog can repaint and show progress during a long
                            // table. Event handlers can therefore run at this point, in the middle
                            // of a row.
                            System.Windows.Forms.Application.DoEvents();

                            if (oldValue != null)
                            {
                                // Rescaling is chosen by the new column name, so every table that
                                // has a UnitPrice, Tare, Ratio or similar column gets the same
                                // treatment. A DBNull value under one of those names makes
                                // Convert.ToInt32 throw InvalidCastException, and the row is
                                // dropped.
                                oldValue = ConvertValueFromScale(match.NewName, oldValue);
                                // When the column types differ, Convert.ChangeType converts the
                                // value to the new column's type; for example, an Int16 value of 5
                                // stored into an Int32 column becomes 5. A value that cannot be
                                // converted throws and drops the row. When the types are equal,
                                // the value is assigned unchanged, DBNull included.
                                if (m_tableNew.Columns[match.NewName].DataType != m_tableOld.Columns[match.OldName].DataType)
                                {
                                    newRow[match.NewName] = Convert.ChangeType(oldValue, m_tableNew.Columns[match.NewName].DataType);
                                }
                                else
                                {
                                    newRow[match.NewName] = oldValue;
                                }
                            }
                        }
                    }

                    //Rowを新しいDBへ挿入
                    m_tableNew.Rows.Add(newRow);

                    // Counted only after Rows.Add succeeds, so a row that Rows.Add rejects is not
                    // counted.
                    m_dlgDBConverter.IncreseSuccessCount(m_curWorkTableIndex);
                }
                catch(Exception)
                {
                }
            }

            // All rows reach the database in one call that passes the whole filled table. A return
            // code of 0 counts as failure: the dialog's success count is reset to 0 and the table
            // is marked failed. Any other code marks the table successful.
            int nRetCode = m_NewDBManager.ExcuteCmd(m_nNewDBID, tableName, m_tableNew);
            if (nRetCode == 0)
            {
                m_dlgDBConverter.SetSuccessCount(m_curWorkTableIndex, 0);
                m_dlgDBConverter.SetWorkResult(m_curWorkTableIndex, false);
                return;
            }

            m_dlgDBConverter.SetWorkResult(m_curWorkTableIndex, true);
        }

        /// <summary>
        /// Plu convert
        /// </summary>
        public void ProcConvertPlu()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_PLU);
            // The old table is read in full, with every column, through the main old file
            // connection, so the row count here becomes the dialog total.
            m_OldDBManager.SelectCmdByQuery(m_nOldDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.Plu.TABLEID, CDBHeaderUtil.Plu.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.Plu.TABLEID, CDBHeaderUtil.Plu.CommandID.SELECT_MIRROR_PLU, null, out m_tableNew);

            // The name "TbPlu" must equal the key used in ProcFieldMatchPlu. Since the target
            // table is preset first and loaded only afterwards, m_tableNew holds whatever the
            // preset command left, and its column types decide what values are converted to.
            ProcConvertData("TbPlu");
            // Advances the dialog index even when ProcConvertData reported failure, so the next
            // table always reports to the next entry.
            m_curWorkTableIndex++;
        }

        /// <summary>
        /// Follows the same three steps as ProcConvertPlu for discounts; the load here uses
        /// SELECT_MIRROR, whereas PLU uses its own SELECT_MIRROR_PLU command.
        /// </summary>
        public void ProcConvertDiscount()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_DISCOUNT);
            m_OldDBManager.SelectCmdByQuery(m_nOldDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.Discount.TABLEID, CDBHeaderUtil.Discount.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.Discount.TABLEID, CDBHeaderUtil.Discount.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbDiscount");
            m_curWorkTableIndex++;
        }

        public void ProcConvertDepart()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_DEPART);
            m_OldDBManager.SelectCmdByQuery(m_nOldDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する                  
            ArrayList alPara = new ArrayList();
            // The department preset is the only one in this class given a parameter list, here
            // holding the single value 1, and it is followed by a speed-key numbering command.
            // Both run before the target table is loaded, so m_tableNew reflects both.
            alPara.Add(1);
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.Depart.TABLEID, CDBHeaderUtil.Depart.CommandID.PRESET, alPara);
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.Depart.TABLEID, CDBHeaderUtil.Depart.CommandID.NUMBERING_SPEEDKEY, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.Depart.TABLEID, CDBHeaderUtil.Depart.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbDepartment");
            m_curWorkTableIndex++;
        }

        public void ProcConvertGroup()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_GROUP);
            m_OldDBManager.SelectCmdByQuery(m_nOldDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.Group.TABLEID, CDBHeaderUtil.Group.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.Group.TABLEID, CDBHeaderUtil.Group.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbGroup");
            m_curWorkTableIndex++;
        }

        public void ProcConvertTax()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_TAX);
            m_OldDBManager.SelectCmdByQuery(m_nOldDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.Tax.TABLEID, CDBHeaderUtil.Tax.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.Tax.TABLEID, CDBHeaderUtil.Tax.CommandID.SELECT_MIRROR, null, out m_tableNew);

            // The rows written here have gone through the Ratio case of ConvertValueFromScale, so
            // each TbTax Ratio is one hundredth of the stored integer.
            ProcConvertData("TbTax");
            m_curWorkTableIndex++;
        }

        public void ProcConvertSaleMsg()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_SALEMSG);
            m_OldDBManager.SelectCmdByQuery(m_nOldDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.Salemsg.TABLEID, CDBHeaderUtil.Salemsg.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.Salemsg.TABLEID, CDBHeaderUtil.Salemsg.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbSaleMsg");
            m_curWorkTableIndex++;
        }

        public void ProcConvertOrigin()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_ORIGIN);
            m_OldDBManager.SelectCmdByQuery(m_nOldDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.Origin.TABLEID, CDBHeaderUtil.Origin.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.Origin.TABLEID, CDBHeaderUtil.Origin.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbOrigin");
            m_curWorkTableIndex++;
        }

        public void ProcConvertTare()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_TARE);
            m_OldDBManager.SelectCmdByQuery(m_nOldDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.Tare.TABLEID, CDBHeaderUtil.Tare.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.Tare.TABLEID, CDBHeaderUtil.Tare.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbTare");
            m_curWorkTableIndex++;
        }

        public void ProcConvertUser()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_USER);
            m_OldDBManager.SelectCmdByQuery(m_nOldDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.User.TABLEID, CDBHeaderUtil.User.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.User.TABLEID, CDBHeaderUtil.User.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbUser");
            m_curWorkTableIndex++;
        }

        /// <summary>
        /// Report conversions differ from the master tables only in reading through
        /// m_OldReportDBManager with m_nOldReportDBID, so they depend on OpenOldReportDB rather
        /// than OpenOldDB; the target is still the main database.
        /// </summary>
        public void ProcConvertReportScale()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_REPORT_SCALE);
            m_OldReportDBManager.SelectCmdByQuery(m_nOldReportDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.ReportScale.TABLEID, CDBHeaderUtil.ReportScale.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.ReportScale.TABLEID, CDBHeaderUtil.ReportScale.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbReportScale");
            m_curWorkTableIndex++;
        }

        public void ProcConvertReportPlu()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_REPORT_PLU);
            m_OldReportDBManager.SelectCmdByQuery(m_nOldReportDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.ReportPlu.TABLEID, CDBHeaderUtil.ReportPlu.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.ReportPlu.TABLEID, CDBHeaderUtil.ReportPlu.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbReportPlu");
            m_curWorkTableIndex++;
        }

        public void ProcConvertReportClerk()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_REPORT_CLERK);
            m_OldReportDBManager.SelectCmdByQuery(m_nOldReportDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.ReportClerk.TABLEID, CDBHeaderUtil.ReportClerk.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.ReportClerk.TABLEID, CDBHeaderUtil.ReportClerk.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbReportClerk");
            m_curWorkTableIndex++;
        }

        public void ProcConvertReportDepart()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_REPORT_DEPART);
            m_OldReportDBManager.SelectCmdByQuery(m_nOldReportDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.ReportDept.TABLEID, CDBHeaderUtil.ReportDept.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.ReportDept.TABLEID, CDBHeaderUtil.ReportDept.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbReportDept");
            m_curWorkTableIndex++;
        }

        public void ProcConvertReportGroup()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_REPORT_GROUP);
            m_OldReportDBManager.SelectCmdByQuery(m_nOldReportDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.ReportGroup.TABLEID, CDBHeaderUtil.ReportGroup.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.ReportGroup.TABLEID, CDBHeaderUtil.ReportGroup.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbReportGroup");
            m_curWorkTableIndex++;
        }

        public void ProcConvertReportHourly()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_REPORT_HOURLY);
            m_OldReportDBManager.SelectCmdByQuery(m_nOldReportDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.ReportHourly.TABLEID, CDBHeaderUtil.ReportHourly.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.ReportHourly.TABLEID, CDBHeaderUtil.ReportHourly.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbReportHourly");
            m_curWorkTableIndex++;
        }

        /// <summary>
        /// Last report conversion; after the full sequence, m_curWorkTableIndex equals the number
        /// of conversions that ran. A second run on the same instance would report to entries
        /// beyond those of the first run.
        /// </summary>
        public void ProcConvertReportTax()
        {
            //Oldデータベースから情報を読み取る
            string sqlselect = string.Format("select * from {0}", COldTableInfo.NAME_REPORT_TAX);
            m_OldReportDBManager.SelectCmdByQuery(m_nOldReportDBID, sqlselect, out m_tableOld);

            //新しいデータベースのプリセットテーブルを準備する
            m_NewDBManager.ExcuteCmd(m_nNewDBID, CDBHeaderUtil.ReportTax.TABLEID, CDBHeaderUtil.ReportTax.CommandID.PRESET, null);

            //新しいデータベースのプリセットテーブルをテーブルにロードする
            m_NewDBManager.SelectCmd(m_nNewDBID, CDBHeaderUtil.ReportTax.TABLEID, CDBHeaderUtil.ReportTax.CommandID.SELECT_MIRROR, null, out m_tableNew);

            ProcConvertData("TbReportTax");
            m_curWorkTableIndex++;
        }

        /// <summary>
        /// Conver value from scale (decimal)
        /// </summary>
        /// <param name="fieldName">Data Field name</param>
        /// <param name="oldValue">Value from scale</param>
        /// <returns>value was convert</returns>
        private object ConvertValueFromScale(string fieldName, object oldValue)
        {
            object retValue;
            // Chooses a rescaling by the target column name and returns any other value unchanged.
            // The price, weight and percent cases pass the raw integer, the application's
            // configured decimal count and a period delimiter to AppFunctions helpers, so the
            // result depends on the AppInformation settings at the time of conversion.
            switch (fieldName)
            {
                case "UnitPrice":
                case "SpecialPrice":
                    //************************************
                    //!!!! Conver Price value !!!!!
                    //************************************
                    retValue = AppFunctions.ConvertPriceValueFromScale(Convert.ToInt32(oldValue), AppInformation.AppPriceDecimal, AppDefines.AppDelimiter.Period);
                    break;
                // The weight columns of TbPlu and TbTare share one rescaling, which uses
                // AppInformation.AppWeightDecimal.
                case "TareValue":
                case "Tare":
                case "FixedWeight":
                    //************************************
                    //!!!! Conver Weight value !!!!!
                    //************************************
                    retValue = AppFunctions.ConvertWeightValueFromScale(Convert.ToInt32(oldValue), AppInformation.AppWeightDecimal, AppDefines.AppDelimiter.Period);
                    break;
                case "TarePercentLimit":
                case "TarePercent":
                    // Percent value, as the PLU sender scales it back (ConvertPercentValueToScale)
                    retValue = AppFunctions.ConvertPercentValueFromScale(Convert.ToInt32(oldValue), AppInformation.AppPercentDecimal, AppDefines.AppDelimiter.Period);
                    break;
                // The tax ratio always uses two decimal places, whatever the settings: a stored
                // 825 becomes 8.25m. Math.Pow's 100.0 is cast to decimal, so the division runs in
                // exact decimal arithmetic.
                case "Ratio":
                    retValue = (decimal)Convert.ToInt32(oldValue) / (decimal)Math.Pow(10, 2);
                    break;
                default:
                    retValue = oldValue;
                    break;
            }

            return retValue;
        }

        private void AddTableMatch(string oldName, string newName)
        {
            m_dicMatchTable.Add(oldName, newName);
        }

        /// <summary>
        /// Appends one pair to the list for newTableName, creating the list on its first use.
        /// Neither name is checked, so the same old column can be added twice and would then be
        /// processed twice for each row.
        /// </summary>
        private void AddFieldMatch(string newTableName, string oldFieldName, string newFieldName)
        {
            if (!m_dicMatchField.ContainsKey(newTableName))
            {
                List<CMatchField> listField = new List<CMatchField>();
                listField.Add(new CMatchField(oldFieldName, newFieldName));

                m_dicMatchField.Add(newTableName, listField);
            }
            else
            {
                m_dicMatchField[newTableName].Add(new CMatchField(oldFieldName, newFieldName));
            }
        }

        /// <summary>
        /// Opens the target database only once. A positive m_nNewDBID means it is already open, and
        /// the warning code is returned without reopening. The connection type, database type and
        /// connect info all come from AppDatabase.
        /// </summary>
        private int OpenNewDB()
        {
            int nRetCode = (int)DBManager.DBDefine.ReturnCode.RETURNCODE_NOERR;
            if (m_nNewDBID > 0)
            {
                nRetCode = (int)DBManager.DBDefine.ReturnCode.RETURNCODE_WARN_ALREADY_OPEN;
            }
            else
            {
                nRetCode = m_NewDBManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType()
                    , (byte)AppDatabase.GetMainDatabaseType()
                    , AppDatabase.AppDBConnectInfo()
                    , out m_nNewDBID);
            }
            return nRetCode;
        }

        /// <summary>
        /// Opens an old main file through the Jet 4.0 OLE DB provider as an Access database. Like
        /// OpenNewDB, it refuses a second open once m_nOldDBID is positive, so an instance cannot
        /// switch to a different file.
        /// </summary>
        public int OpenOldDB(string filePath)
        {
            int nRetCode = (int)DBManager.DBDefine.ReturnCode.RETURNCODE_NOERR;
            if (m_nOldDBID > 0)
            {
                nRetCode = (int)DBManager.DBDefine.ReturnCode.RETURNCODE_WARN_ALREADY_OPEN;
            }
            else
            {
                ConnectInfo_OLEDB connectInfo = new ConnectInfo_OLEDB();
                connectInfo.strProvider = "Microsoft.Jet.OLEDB.4.0";
                // Path.GetFullPath resolves a relative path against the process's current
                // directory, and it throws ArgumentException for an empty or malformed path before
                // any connection is attempted.
                connectInfo.strDataSource = Path.GetFullPath(filePath);
                connectInfo.strUserID = "";
                connectInfo.strUserPassword = "";
                connectInfo.strDBPassword = "<DB_PASSWORD>";
                connectInfo.strInitCatalog = "";

                nRetCode = m_OldDBManager.OpenDB((byte)DBManager.DBDefine.ConnectionType.ADORECORDSET
                , (byte)DBManager.DBDefine.DatabaseType.ACESS, connectInfo
                                , out m_nOldDBID);
            }
            return nRetCode;
        }

        /// <summary>
        /// Opens the report file the same way as OpenOldDB but with an empty database password, and
        /// stores the ID in m_nOldReportDBID for the ProcConvertReport methods.
        /// </summary>
        public int OpenOldReportDB(string filePath)
        {
            int nRetCode = (int)DBManager.DBDefine.ReturnCode.RETURNCODE_NOERR;
            if (m_nOldReportDBID > 0)
            {
                nRetCode = (int)DBManager.DBDefine.ReturnCode.RETURNCODE_WARN_ALREADY_OPEN;
            }
            else
            {
                ConnectInfo_OLEDB connectInfo = new ConnectInfo_OLEDB();
                connectInfo.strProvider = "Microsoft.Jet.OLEDB.4.0";
                connectInfo.strDataSource = Path.GetFullPath(filePath);
                connectInfo.strUserID = "";
                connectInfo.strUserPassword = "";
                connectInfo.strDBPassword = "";
                connectInfo.strInitCatalog = "";

                nRetCode = m_OldReportDBManager.OpenDB((byte)DBManager.DBDefine.ConnectionType.ADORECORDSET
                , (byte)DBManager.DBDefine.DatabaseType.ACESS, connectInfo
                                , out m_nOldReportDBID);
            }
            return nRetCode;
        }
    }
}
