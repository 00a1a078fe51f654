/*
 * Each class is a data-menu page that passes a fixed set of arguments to the frmDataTable
 * constructor and adds nothing else, apart from frmDataDiscountKey, which has its own row builder.
 * The first argument is frmData.SetSubMenuItemCount wrapped as an Action<int>, or null when no
 * frmData is given, so a page can be built without one. The key argument is one string that may
 * list several columns separated by commas. The name argument may be null. The last argument turns
 * one DataRow into the record type for that data type; most pages delegate this to an
 * AppCommManager builder.
 */
using AppDefines = AlteVik.AppDefines;
using CommManager;
using System;
using System.Data;
using static Zaldetor.Scale.Data.Structure;

namespace CL_Works_Pro
{
    // The data menu's table pages (frmData.LoadSubForm): each names its table, key column,
    // searched name column, caption category and the record its rows are sent to the scales as.

    /// <summary>
    /// 할인: TbDiscount
    /// </summary>
    public class frmDataDiscount : frmDataTable
    {
        /// <summary>
        /// This is the only page here with a two-column key, "DeptNo,PluNo", so one PLU number can
        /// appear once per department. Its builder also passes false as a second argument, which
        /// the other CommManager builders do not take.
        /// </summary>
        public frmDataDiscount(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbDiscount", "DeptNo,PluNo", "PluName",
                   AppDefines.AppCaptionCategory.DiscountForm, AppDefines.DataType.DATA_DISCOUNT, dr => AppCommManager.MakeDiscountData(dr, false))
        {
        }
    }

    /// <summary>
    /// 부서: TbDepartment
    /// </summary>
    public class frmDataDepartment : frmDataTable
    {
        /// <summary>
        /// The code is the key and DeptName is the column used for search.
        /// </summary>
        public frmDataDepartment(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbDepartment", "Code", "DeptName",
                   AppDefines.AppCaptionCategory.DepartForm, AppDefines.DataType.DATA_DEPARTMENT, dr => AppCommManager.MakeDepartmentData(dr))
        {
        }
    }

    /// <summary>
    /// 물품군: TbGroup
    /// </summary>
    public class frmDataGroup : frmDataTable
    {
        public frmDataGroup(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbGroup", "Code", "GroupName",
                   AppDefines.AppCaptionCategory.GroupForm, AppDefines.DataType.DATA_GROUP, dr => AppCommManager.MakeGroupData(dr))
        {
        }
    }

    /// <summary>
    /// 부가세: TbTax
    /// </summary>
    public class frmDataTax : frmDataTable
    {
        /// <summary>
        /// This is the only page that passes null as its name column, so it has no name column to
        /// search.
        /// </summary>
        public frmDataTax(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbTax", "Code", null,
                   AppDefines.AppCaptionCategory.TaxForm, AppDefines.DataType.DATA_TAXRATE, dr => AppCommManager.MakeTaxrateData(dr))
        {
        }
    }

    /// <summary>
    /// 판매 메시지: TbSaleMsg
    /// </summary>
    public class frmDataSaleMsg : frmDataTable
    {
        public frmDataSaleMsg(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbSaleMsg", "Code", "Message",
                   AppDefines.AppCaptionCategory.SaleMSGForm, AppDefines.DataType.DATA_SALEMSG, dr => AppCommManager.MakeSaleMsgData(dr))
        {
        }
    }

    /// <summary>
    /// 원산지: TbOrigin
    /// </summary>
    public class frmDataOrigin : frmDataTable
    {
        public frmDataOrigin(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbOrigin", "Code", "OriginName",
                   AppDefines.AppCaptionCategory.OriginForm, AppDefines.DataType.DATA_ORIGIN, dr => AppCommManager.MakeOriginData(dr))
        {
        }
    }

    /// <summary>
    /// 바코드: TbBarcode
    /// </summary>
    public class frmDataBarcode : frmDataTable
    {
        /// <summary>
        /// Each of these pages has the single key column Code and its own name column. The two stay
        /// paired because they are given in separate arguments.
        /// </summary>
        public frmDataBarcode(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbBarcode", "Code", "BarcodeName",
                   AppDefines.AppCaptionCategory.BarcodeForm, AppDefines.DataType.DATA_BARCODE, dr => AppCommManager.MakeBarcodeData(dr))
        {
        }
    }

    /// <summary>
    /// 용기: TbTare
    /// </summary>
    public class frmDataTare : frmDataTable
    {
        public frmDataTare(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbTare", "Code", "TareName",
                   AppDefines.AppCaptionCategory.TareForm, AppDefines.DataType.DATA_TARE, dr => AppCommManager.MakeTareData(dr))
        {
        }
    }

    /// <summary>
    /// 기호: TbSymbol
    /// </summary>
    public class frmDataSymbol : frmDataTable
    {
        public frmDataSymbol(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbSymbol", "Code", "Symbol",
                   AppDefines.AppCaptionCategory.SymbolForm, AppDefines.DataType.DATA_SYMBOL, dr => AppCommManager.MakeSymbolData(dr))
        {
        }
    }

    /// <summary>
    /// 성분명: TbIngredient
    /// </summary>
    public class frmDataIngredient : frmDataTable
    {
        public frmDataIngredient(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbIngredient", "Code", "IngText",
                   AppDefines.AppCaptionCategory.IngredientForm, AppDefines.DataType.DATA_INGREDIENT, dr => AppCommManager.MakeIngredientData(dr))
        {
        }
    }

    /// <summary>
    /// 이력추적: TbTraceability
    /// </summary>
    public class frmDataTraceability : frmDataTable
    {
        /// <summary>
        /// This page and frmDataDiscountKey both use a column named Name, but each reads it from
        /// its own table.
        /// </summary>
        public frmDataTraceability(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbTraceability", "Code", "Name",
                   AppDefines.AppCaptionCategory.TraceForm, AppDefines.DataType.DATA_TRACEABILITY, dr => AppCommManager.MakeTraceabilityData(dr))
        {
        }
    }

    /// <summary>
    /// 도살장: TbSlaughterHouse
    /// </summary>
    public class frmDataSlaughterHouse : frmDataTable
    {
        public frmDataSlaughterHouse(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbSlaughterHouse", "Code", "SlaughterHouseName",
                   AppDefines.AppCaptionCategory.SlaughtForm, AppDefines.DataType.DATA_SLAUGHTERHOUSE, dr => AppCommManager.MakeSlaughterHouseData(dr))
        {
        }
    }

    /// <summary>
    /// 발골장: TbCuttingHall
    /// </summary>
    public class frmDataCuttinghall : frmDataTable
    {
        public frmDataCuttinghall(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbCuttingHall", "Code", "CuttingHallName",
                   AppDefines.AppCaptionCategory.CuttingHallForm, AppDefines.DataType.DATA_CUTTINGHALL, dr => AppCommManager.MakeCuttingHallData(dr))
        {
        }
    }

    /// <summary>
    /// 국가정보: TbCountry
    /// </summary>
    public class frmDataCountry : frmDataTable
    {
        public frmDataCountry(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbCountry", "Code", "CountryName",
                   AppDefines.AppCaptionCategory.CountryForm, AppDefines.DataType.DATA_COUNTRY, dr => AppCommManager.MakeCountryData(dr))
        {
        }
    }

    /// <summary>
    /// 이력추적(099): TbKrTraceability
    /// </summary>
    public class frmDataKTraceability : frmDataTable
    {
        /// <summary>
        /// The column passed as the name, TraceabilityId, is an identifier and not a display name.
        /// Searching on it therefore matches ID text.
        /// </summary>
        public frmDataKTraceability(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbKrTraceability", "Code", "TraceabilityId",
                   AppDefines.AppCaptionCategory.KTraceForm, AppDefines.DataType.DATA_KTRACEABILITY, dr => AppCommManager.MakeKrTraceabilityData(dr))
        {
        }
    }

    /// <summary>
    /// 도축장(099): TbKrSlaughterHouse
    /// </summary>
    public class frmDataKSlaught : frmDataTable
    {
        /// <summary>
        /// This page uses the same name column as frmDataSlaughterHouse, but a different table,
        /// caption category, data type and builder. The two stay separate even though the column is
        /// named the same.
        /// </summary>
        public frmDataKSlaught(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbKrSlaughterHouse", "Code", "SlaughterHouseName",
                   AppDefines.AppCaptionCategory.KSlaughtForm, AppDefines.DataType.DATA_KSLAUGHTER, dr => AppCommManager.MakeKrSlaughterData(dr))
        {
        }
    }

    /// <summary>
    /// 용도(099): TbKrUse
    /// </summary>
    public class frmDataKUse : frmDataTable
    {
        public frmDataKUse(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbKrUse", "Code", "UseName",
                   AppDefines.AppCaptionCategory.KUseForm, AppDefines.DataType.DATA_KUSE, dr => AppCommManager.MakeKrUseData(dr))
        {
        }
    }

    /// <summary>
    /// 부위(099): TbKrPart
    /// </summary>
    public class frmDataKPart : frmDataTable
    {
        public frmDataKPart(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbKrPart", "Code", "PartName",
                   AppDefines.AppCaptionCategory.KPartForm, AppDefines.DataType.DATA_KPART, dr => AppCommManager.MakeKrPartData(dr))
        {
        }
    }

    /// <summary>
    /// 등급(099): TbKrGrade
    /// </summary>
    public class frmDataKGrade : frmDataTable
    {
        public frmDataKGrade(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbKrGrade", "Code", "GradeName",
                   AppDefines.AppCaptionCategory.KGradeForm, AppDefines.DataType.DATA_KGRADE, dr => AppCommManager.MakeKrGradeData(dr))
        {
        }
    }

    /// <summary>
    /// 할인판매키: TbDiscountKey
    /// </summary>
    public class frmDataDiscountKey : frmDataTable
    {
        /// <summary>
        /// The builder is passed as a method group rather than a lambda. It needs a signature that
        /// matches the delegate frmDataTable expects.
        /// </summary>
        public frmDataDiscountKey(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbDiscountKey", "Code", "Name",
                   AppDefines.AppCaptionCategory.DiscountKeyForm, AppDefines.DataType.DATA_DISCOUNT_KEY, MakeDiscountKeyData)
        {
        }

        /// <summary>
        /// A discount key's record: its code and rate. CommManager has no builder for it.
        /// </summary>
        private static DiscountKey MakeDiscountKeyData(DataRow dtRow)
        {
            // Any field whose column is absent or DBNull keeps whatever a new DiscountKey holds,
            // so a row with an empty rate is still sent.
            DiscountKey discountKey = new DiscountKey();
            // The column check comes before the indexer, because DataRow throws for an unknown
            // column name. The DBNull check comes before the conversion, because Convert.ToUInt32
            // throws InvalidCastException on DBNull.
            if (dtRow.Table.Columns.Contains("Code") && dtRow["Code"] != DBNull.Value)
                discountKey.nNo = Convert.ToUInt32(dtRow["Code"]);
            if (dtRow.Table.Columns.Contains("DiscountRate") && dtRow["DiscountRate"] != DBNull.Value)
                discountKey.nDiscountRate = Convert.ToUInt32(dtRow["DiscountRate"]);
            return discountKey;
        }
    }

    /// <summary>
    /// POPUP DESIGN TAG FONT: TbTTFFont
    /// </summary>
    public class frmDataTTFFont : frmDataTable
    {
        /// <summary>
        /// This page is keyed by FontID rather than Code, so the key column differs from every
        /// other page here.
        /// </summary>
        public frmDataTTFFont(frmMain fMain, frmData fData)
            : base(fMain, fData == null ? null : new Action<int>(fData.SetSubMenuItemCount), "TbTTFFont", "FontID", "FontName",
                   AppDefines.AppCaptionCategory.TTFFontForm, AppDefines.DataType.DATA_TTFFONT, dr => AppCommManager.MakeTTFFontData(dr))
        {
        }
    }
}
