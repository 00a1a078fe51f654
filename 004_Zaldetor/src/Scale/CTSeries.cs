/*
 * Defines the numeric codes that the scale record structures report. CTSERIES_LIB_CODE ties each
 * structure code to its Data.Kind value. CTSERIES_LIB_SUB_CODE holds the numbers passed to
 * SetSubData, and the small enums after it hold fixed array sizes. Sub codes are numbered within
 * each record family, so one number can stand for several families. A sub code means something
 * only together with the structure code it comes with.
 */
namespace Zaldetor.Scale
{
    /// <summary>
    /// 구조체 코드 (Data.Structure 의 Code). The numbers are those of Data.Kind.
    /// </summary>
    public enum CTSERIES_LIB_CODE
    {
        /// <summary>
        /// Each member takes its value straight from Data.Kind, so casting between this enum and a
        /// Data.Kind constant keeps the number. If a Data.Kind value changes, the member changes
        /// with it.
        /// </summary>
        TYPE_SCALE_CONFIG = Data.Kind.SCALE_CONFIG,
        TYPE_SYMBOL = Data.Kind.SYMBOL,
        TYPE_INGREDIENT = Data.Kind.INGREDIENT,
        TYPE_DT_INGREDIENT = Data.Kind.DT_INGREDIENT,
        TYPE_NUTRITION = Data.Kind.NUTRITION,
        TYPE_NUTRITION_EU = Data.Kind.NUTRITION_EU_2011,
        TYPE_PICTURE = Data.Kind.PICTURE,
        TYPE_TRACEABILITY = Data.Kind.TRACEABILITY,
        TYPE_NATION = Data.Kind.NATION,
        TYPE_SLAUGHT = Data.Kind.SLAUGHT,
        TYPE_CUTTING = Data.Kind.CUTTING,
        TYPE_KTRACEABILITY = Data.Kind.KTRACEABILITY,
        TYPE_KTRACE_MOVE = Data.Kind.KTRACE_MOVE,
        TYPE_KTRACE_LOT = Data.Kind.KTRACE_LOT,
        TYPE_KTRACE_SLAUGHT = Data.Kind.KTRACE_SLAUGHT,
        TYPE_KTRACE_USE = Data.Kind.KTRACE_USE,
        TYPE_SCANNERMAP = Data.Kind.SCANNER_MAP,
        TYPE_DISCOUNT = Data.Kind.DISCOUNT,
        TYPE_STORE = Data.Kind.STORE,
        TYPE_CURRENCY = Data.Kind.CURRENCY,
        TYPE_SCROLLMSG = Data.Kind.SCROLL_MSG,
        TYPE_LABEL_CAPTION = Data.Kind.LABEL_CAPTION,
        TYPE_CUSTOMER = Data.Kind.CUSTOMER,
        TYPE_KTRACE_HARMFUL = Data.Kind.KTRACE_HARMFUL,
        TYPE_CLERK = Data.Kind.CLERK,
        TYPE_KTRACE_GRADE = Data.Kind.KTRACE_GRADE,
        TYPE_CATEGORYNAME = Data.Kind.CATEGORYNAME,
        TYPE_KTRACE_PART = Data.Kind.KTRACE_PART,
        TYPE_CHANGE = Data.Kind.CHANGE,
        TYPE_VERSIONINFO = Data.Kind.VERSION_INFO,
        TYPE_REPORT_SCALE = Data.Kind.REPORT_SCALE,
        TYPE_SLIDE_SHOW = Data.Kind.SLIDE_SHOW,
        TYPE_MOVIE_FILE = Data.Kind.MOVIE_FILE,
        _V6_TYPE_DISKEY1 = Data.Kind.DISCOUNT_KEY,
    }

    /// <summary>
    /// 구조체 하위 코드 (SetSubData). Each record family numbers its own versions; the scroll
    /// message codes are the 203/225 that CommManager sets, and the version-info codes are the
    /// scale model numbers the codecs switch on.
    /// </summary>
    public enum CTSERIES_LIB_SUB_CODE
    {
        /// <summary>
        /// The nutrition, livestock, discount and report families each count from 1, so several
        /// names share one value. For example, SUB_CLTYPE_NUTRITION, SUB_CLTYPE_LIVESTOCK,
        /// SUB_CLTYPE_DISC and SUB_CLTYPE_REPORTSCALE are all 1. Turning such a number back into a
        /// name with ToString or Enum.GetName may give any of the names with that value.
        /// </summary>
        SUB_CLTYPE_NUTRITION = 1,
        SUB_CLTYPE_NUTRITION_V02 = 2,

        SUB_CLTYPE_LIVESTOCK = 1,
        SUB_CLTYPE_LIVESTOCK_V02 = 2,
        SUB_CLTYPE_LIVESTOCK_V03 = 3,
        SUB_CLTYPE_LIVESTOCK_V04 = 4,
        SUB_CLTYPE_LIVESTOCK_V05 = 5,

        SUB_CLTYPE_DISC = 1,
        SUB_CLTYPE_DISC_V02 = 2,
        /// <summary>
        /// The codes 21 to 24 are distinct from the discount version numbers 1 and 2, so a switch
        /// can tell them apart.
        /// </summary>
        SUB_CLTYPE_DISC_V02_weight_global = 21,
        SUB_CLTYPE_DISC_V02_count_global = 22,
        SUB_CLTYPE_DISC_V02_pcs_global = 23,
        SUB_CLTYPE_DISC_V02_priority_global = 24,

        /// <summary>
        /// The scroll message and label image codes 201 to 204, plus 225, lie outside the ranges of
        /// the other families.
        /// </summary>
        SUB_CLTYPE_SCROLLMSG = 201,
        SUB_CLTYPE_SCROLLMSG_V02 = 202,
        SUB_CLTYPE_SCROLLMSG_V03 = 203,
        SUB_CLTYPE_LABEL_IMAGE = 204,
        SUB_CLTYPE_SCROLLMSG_ptop_waittime_global = 225,

        /// <summary>
        /// These values are the model numbers themselves. Each J model is 10 above its base model:
        /// CL5000 is 5000 and CL5000J is 5010; CL5200 is 5200 and CL5200J is 5210.
        /// </summary>
        SUB_CLTYPE_LP17 = 17,
        SUB_CLTYPE_POSCALE = 90,
        SUB_CLTYPE_CT100 = 100,
        SUB_CLTYPE_CL3000 = 3000,
        SUB_CLTYPE_CL5000 = 5000,
        SUB_CLTYPE_CL5000J = 5010,
        SUB_CLTYPE_CL5200 = 5200,
        SUB_CLTYPE_CL5200J = 5210,
        SUB_CLTYPE_CL5500 = 5500,
        SUB_CLTYPE_CL7200 = 7200,
        /// <summary>
        /// These three take Data.Kind record numbers rather than model numbers.
        /// </summary>
        SUB_CLTYPE_REMAIN_PLU = Data.Kind.REMAINED_PLU,
        SUB_CLTYPE_REMAIN_INGREDIENT = Data.Kind.REMAINED_INGREDIENT,
        SUB_CLTYPE_REMAIN_TRANS = Data.Kind.REMAINED_TRANSACTION,

        SUB_CLTYPE_REPORTSCALE = 1,
        SUB_CLTYPE_REPORTSCALE_V02 = 2,
    }

    public enum REPORT_ID
    {
        REPORT_ID_CL5000 = 5000,
    }

    // 배열 크기
    public enum TRACEABILITY_NO
    {
        /// <summary>
        /// Array lengths for traceability records: 5 move entries and 10 code entries.
        /// </summary>
        TRACEABILITY_MAX_MOVE_NO = 5,
        TRACEABILITY_MAX_CODE_NO = 10,
    }

    public enum NUTRITION_VALUE
    {
        /// <summary>
        /// Array lengths for nutrition values: 17 entries in the plain layout and 39 in the EU 2011
        /// layout.
        /// </summary>
        NUTRITION_MAX_NUTRITION = 17,
        NUTRITION_MAX_NUTRITION_EU_2011 = 39,
    }

    public enum SCROLLMSG_DATE
    {
        SCROLLMSG_MAX_DATE = 3,     // year, month, day
    }

    public enum SCROLLMSG_TIME
    {
        SCROLLMSG_MAX_TIME = 3,     // hour, minute, second
    }

    public enum SAMEDAY_MAX
    {
        MAX_SAMEDAY = 7,
    }

    public enum DISCOUNT_DAY
    {
        DISCOUNT_MAX_DAY = 7,
    }
}
