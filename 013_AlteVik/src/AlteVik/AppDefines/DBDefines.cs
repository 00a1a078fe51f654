/*
 * Gives AlteVik's screens their own names for DBManager's numeric codes, so a value can be passed
 * to CDBManager as it stands. TBNAME_DIC takes its values from CDBHeaderUtil table ids and
 * QueryCmd from SqlQueryCode members, so each number is defined in one place. DBResult and
 * ReturnValue name only success, 1. For example, (SqlQueryCode)QueryCmd.DB_M_Select_TaxCount gives
 * GET_TAX_COUNT, 2006.
 */
namespace AlteVik.AppDefines
{
    // Database codes the screens pass to DBManager.CDBManager. Success is 1 everywhere.

    //-- DBResult
    public enum DBResult
    {
        /// <summary>
        /// Success is the only named value; a result must be compared with it, since failures have
        /// no name here.
        /// </summary>
        DB_SUCCESS = 1,
    }

    //-- ReturnValue
    public enum ReturnValue
    {
        en_SUCCESS = 1,
    }

    //-- TBNAME_DIC : table ids of CDBManager.SelectCmd (frmReport)
    public enum TBNAME_DIC
    {
        /// <summary>
        /// Resolves to 1002001, the same id as the keypad's PluDataType.TbItemNo.
        /// </summary>
        TB_PLU = DBManager.CDBHeaderUtil.Plu.TABLEID,
        TB_DEPARTMENT = DBManager.CDBHeaderUtil.Depart.TABLEID,
        TB_GROUP = DBManager.CDBHeaderUtil.Group.TABLEID,
        /// <summary>
        /// Resolves to 1004000; the report screen pairs it with DBDefine.SELECT to read the report
        /// table.
        /// </summary>
        TB_TOTAL_REPORT = DBManager.CDBHeaderUtil.TotalReport.TABLEID,
    }

    //-- QueryCmd : row count queries of the data menu (frmData); the same counts as DBManager.SqlQueryCode
    public enum QueryCmd
    {
        /// <summary>
        /// The list starts at 2002: the PLU count (2001) and the store, clerk, customer, scroll
        /// message and scanner map counts (2024–2028) have no QueryCmd name.
        /// </summary>
        DB_M_Select_DiscountCount = DBManager.SqlQueryCode.GET_DISCOUNT_COUNT,
        DB_M_Select_DiscountKeyCount = DBManager.SqlQueryCode.GET_DISCOUNTKEY_COUNT,
        DB_M_Select_DepartmentCount = DBManager.SqlQueryCode.GET_DEPART_COUNT,
        DB_M_Select_GroupCount = DBManager.SqlQueryCode.GET_GROUP_COUNT,
        DB_M_Select_TaxCount = DBManager.SqlQueryCode.GET_TAX_COUNT,
        DB_M_Select_SaleMsgCount = DBManager.SqlQueryCode.GET_SALEMSG_COUNT,
        DB_M_Select_OriginCount = DBManager.SqlQueryCode.GET_ORIGIN_COUNT,
        DB_M_Select_BarcodeCount = DBManager.SqlQueryCode.GET_BARCODE_COUNT,
        DB_M_Select_TareCount = DBManager.SqlQueryCode.GET_TARE_COUNT,
        /// <summary>
        /// The pieces unit count uses the symbol query, 2011.
        /// </summary>
        DB_M_Select_PcsUnitCount = DBManager.SqlQueryCode.GET_SYMBOL_COUNT,
        DB_M_Select_IngredientCount = DBManager.SqlQueryCode.GET_INGREDIENT_COUNT,
        DB_M_Select_NutritionCount = DBManager.SqlQueryCode.GET_NUTRIFACT_COUNT,
        DB_M_Select_TraceabilityCount = DBManager.SqlQueryCode.GET_TRACEABILITY_COUNT,
        DB_M_Select_SlaughterHouseCount = DBManager.SqlQueryCode.GET_SLAUGHTERHOUSE_COUNT,
        DB_M_Select_CuttinghallCount = DBManager.SqlQueryCode.GET_CUTTINGHALL_COUNT,
        /// <summary>
        /// The country info count uses the nation query, 2017.
        /// </summary>
        DB_M_Select_CountryInfoCount = DBManager.SqlQueryCode.GET_NATION_COUNT,
        DB_M_Select_KorHACCPCount = DBManager.SqlQueryCode.GET_KR_TRACEABILITY_COUNT,
        DB_M_Select_KorSlaughterCount = DBManager.SqlQueryCode.GET_KTRACE_SLAGHTER_COUNT,
        DB_M_Select_KorUseCount = DBManager.SqlQueryCode.GET_KTRACE_USE_COUNT,
        DB_M_Select_KorPartCount = DBManager.SqlQueryCode.GET_KTRACE_PART_COUNT,
        DB_M_Select_KorGradeCount = DBManager.SqlQueryCode.GET_KTRACE_GRADE_COUNT,
        DB_M_Select_DisplayFontCount = DBManager.SqlQueryCode.GET_TTF_FONT_COUNT,
    }
}
