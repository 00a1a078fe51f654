/*
 * Converts data-table rows into the scale-side records Discount, Ingredient, Nutrition and
 * Traceability. Each builder creates an empty record, reads one column at a time through
 * CheckAndGetFieldValue and converts the returned object with Convert, so the column names written
 * here must match the table. Weight, price and nutrient amounts pass through the AppFunctions
 * scaling helpers using the decimal settings in AppInformation, so those settings must be in place
 * before a row is converted. Discount dates and times go through SetDiscountDate, which writes
 * three bytes into arrays that already exist on the new record.
 */
using System;
using System.Data;
using AlteVik;
using CL_Works_Pro;
using static Zaldetor.Scale.Data.Structure;

namespace CommManager
{
    public partial class AppCommManager
    {
        /// <summary>
        /// Builds a discount record from a TbDiscount row. blFSP marks a frequent shopper discount.
        /// </summary>
        public static Discount MakeDiscountData(DataRow dtRow, bool blFSP)
        {
            Discount discount = new Discount();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "DeptNo", CONVERT_TYPE.Numberic);
            discount.nDeptNo = Convert.ToUInt32(val);
            val = CheckAndGetFieldValue(dtRow, "PluNo", CONVERT_TYPE.Numberic);
            discount.nPluNo = Convert.ToUInt32(val);
            // nNo also carries the PLU number, so the discount record is numbered by the PLU it
            // applies to.
            discount.nNo = discount.nPluNo;
            val = CheckAndGetFieldValue(dtRow, "PluName", CONVERT_TYPE.String);
            discount.strName = Convert.ToString(val);
            val = CheckAndGetFieldValue(dtRow, "PluType", CONVERT_TYPE.Numberic);
            discount.nPluType = Convert.ToUInt16(val);
            val = CheckAndGetFieldValue(dtRow, "DCType", CONVERT_TYPE.Numberic);
            discount.nDiscountType = Convert.ToUInt16(val);

            // 기준(Target)은 무게, 값(Value)은 가격 소수점으로 저울 정수값이 된다.
            val = CheckAndGetFieldValue(dtRow, "Target1", CONVERT_TYPE.Numberic);
            // The scaled weight is narrowed with an explicit UInt16 cast, so each target must fit
            // in 0 to 65535 once scaled; the price values are assigned without a cast.
            discount.nTarget1 = (UInt16)AppFunctions.ConvertWeightValueToScale(Convert.ToDecimal(val), AppInformation.AppWeightDecimal);
            val = CheckAndGetFieldValue(dtRow, "Value1", CONVERT_TYPE.Numberic);
            discount.nValue1 = AppFunctions.ConvertPriceValueToScale(Convert.ToDecimal(val), AppInformation.AppPriceDecimal);
            val = CheckAndGetFieldValue(dtRow, "Target2", CONVERT_TYPE.Numberic);
            discount.nTarget2 = (UInt16)AppFunctions.ConvertWeightValueToScale(Convert.ToDecimal(val), AppInformation.AppWeightDecimal);
            val = CheckAndGetFieldValue(dtRow, "Value2", CONVERT_TYPE.Numberic);
            discount.nValue2 = AppFunctions.ConvertPriceValueToScale(Convert.ToDecimal(val), AppInformation.AppPriceDecimal);

            // Date columns fill the year/month/day arrays and time columns fill the
            // hour/minute/second arrays; BeginTime and EndTime are read as DateTime and only their
            // time of day is kept. A column with no usable value leaves its array as it was on the
            // new record.
            SetDiscountDate(CheckAndGetFieldValue(dtRow, "BeginDate", CONVERT_TYPE.DateTime), discount.arrStartDate, true);
            SetDiscountDate(CheckAndGetFieldValue(dtRow, "EndDate", CONVERT_TYPE.DateTime), discount.arrEndDate, true);
            SetDiscountDate(CheckAndGetFieldValue(dtRow, "BeginTime", CONVERT_TYPE.DateTime), discount.arrStartTime, false);
            SetDiscountDate(CheckAndGetFieldValue(dtRow, "EndTime", CONVERT_TYPE.DateTime), discount.arrEndTime, false);

            // Index 0 is Sunday, the same order as .NET DayOfWeek. The loop stops at whichever
            // array is shorter, so a seven-slot arrWeek takes one flag per weekday column, and any
            // nonzero value marks that day active.
            string[] arrDays = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
            for (int i = 0; i < arrDays.Length && i < discount.arrWeek.Length; i++)
            {
                val = CheckAndGetFieldValue(dtRow, arrDays[i], CONVERT_TYPE.Numberic);
                discount.arrWeek[i] = Convert.ToBoolean(val);
            }

            val = CheckAndGetFieldValue(dtRow, "FSP", CONVERT_TYPE.Numberic);
            // The discount is a frequent shopper discount when either the caller passes true or
            // the row's FSP column is nonzero; passing false does not clear a set column.
            discount.blFSP = blFSP || Convert.ToInt32(val) != 0;

            return discount;
        }

        /// <summary>
        /// 날짜는 {년-2000, 월, 일}, 시간은 {시, 분, 초}. 값이 없거나 2000년 이전이면 0,0,0.
        /// </summary>
        private static void SetDiscountDate(object val, byte[] arrDate, bool isDate)
        {
            // A value that is neither a DateTime nor a string is ignored and arrDate keeps its
            // contents; a string that DateTime.TryParse rejects is ignored the same way.
            if (val == null || !(val is DateTime || val is string))
            {
                return;
            }
            DateTime time;
            if (val is DateTime)
            {
                time = (DateTime)val;
            }
            else if (!DateTime.TryParse((string)val, out time))
            {
                return;
            }
            if (isDate)
            {
                if (time.Year < 2000)
                {
                    return;
                }
                // arrDate needs at least three slots. Example: 2024-03-15 becomes {24, 3, 15}; the
                // year offset must fit in a byte, so Convert.ToByte throws OverflowException for
                // years after 2255.
                arrDate[0] = Convert.ToByte(time.Year - 2000);
                arrDate[1] = Convert.ToByte(time.Month);
                arrDate[2] = Convert.ToByte(time.Day);
            }
            else
            {
                // Example: 13:45:30 becomes {13, 45, 30}; no year check applies to times, so any
                // parsed value fills the array.
                arrDate[0] = Convert.ToByte(time.Hour);
                arrDate[1] = Convert.ToByte(time.Minute);
                arrDate[2] = Convert.ToByte(time.Second);
            }
        }

        /// <summary>
        /// Builds an ingredient record from a TbIngredient row.
        /// </summary>
        public static Ingredient MakeIngredientData(DataRow dtRow)
        {
            Ingredient ingredient = new Ingredient();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            ingredient.nNo = Convert.ToUInt32(val);
            val = CheckAndGetFieldValue(dtRow, "IngText", CONVERT_TYPE.String);
            ingredient.strName = Convert.ToString(val);

            return ingredient;
        }

        /// <summary>
        /// Builds a nutrition record from a TbNutriFact row: the nutrient columns that follow BaseSize
        /// fill arrValue in table order, scaled with AppNutritionDecimal.
        /// </summary>
        public static Nutrition MakeNutritionData_Default(DataRow dtRow)
        {
            Nutrition nutrition = new Nutrition();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            nutrition.nNo = Convert.ToUInt32(val);
            val = CheckAndGetFieldValue(dtRow, "Description", CONVERT_TYPE.String);
            nutrition.strName = Convert.ToString(val);
            val = CheckAndGetFieldValue(dtRow, "NutriUnit", CONVERT_TYPE.Numberic);
            nutrition.nServingUnit = Convert.ToUInt32(val);
            val = CheckAndGetFieldValue(dtRow, "ServSize", CONVERT_TYPE.Numberic);
            // Serving and base sizes are scaled with the nutrition decimal setting, not the weight
            // setting that the discount targets use.
            nutrition.nServingSize = AppFunctions.ConvertWeightValueToScale(Convert.ToDecimal(val), AppInformation.AppNutritionDecimal);
            val = CheckAndGetFieldValue(dtRow, "ServSizeText", CONVERT_TYPE.String);
            nutrition.strServingSize = Convert.ToString(val);
            val = CheckAndGetFieldValue(dtRow, "ServPer", CONVERT_TYPE.String);
            nutrition.strServingPer = Convert.ToString(val);
            val = CheckAndGetFieldValue(dtRow, "BaseSize", CONVERT_TYPE.Numberic);
            nutrition.nBaseSize = AppFunctions.ConvertWeightValueToScale(Convert.ToDecimal(val), AppInformation.AppNutritionDecimal);

            // The Contains check guards the lookup of BaseSize by name. If BaseSize is missing or
            // arrValue is null, every nutrient value keeps its default.
            if (nutrition.arrValue != null && dtRow.Table.Columns.Contains("BaseSize"))
            {
                int nIndex = 0;
                // Nutrient columns are taken by position: every column after BaseSize, in table
                // order, maps to arrValue[0], [1] and so on. Example: with BaseSize at ordinal 8
                // in a 20-column table and 10 slots in arrValue, columns 9 to 18 are read and
                // column 19 is left out.
                for (int nCol = dtRow.Table.Columns["BaseSize"].Ordinal + 1; nCol < dtRow.Table.Columns.Count && nIndex < nutrition.arrValue.Length; nCol++, nIndex++)
                {
                    val = CheckAndGetFieldValue(dtRow, dtRow.Table.Columns[nCol].ColumnName, CONVERT_TYPE.Numberic);
                    decimal decValue;
                    // An unparsable, zero or negative value leaves its slot at the default, but
                    // nIndex still advances, so later nutrients stay in their own slots.
                    if (decimal.TryParse(Convert.ToString(val), out decValue) && decValue > 0)
                    {
                        nutrition.arrValue[nIndex] = AppFunctions.ConvertWeightValueToScale(decValue, AppInformation.AppNutritionDecimal);
                    }
                }
            }

            return nutrition;
        }

        /// <summary>
        /// Builds a traceability record from a TbTraceability row; the nation, slaughterhouse and
        /// cutting hall codes are read when the row has them.
        /// </summary>
        public static Traceability MakeTraceabilityData(DataRow dtRow)
        {
            Traceability trace = new Traceability();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            // Birth and breeding nation, slaughterhouse and cutting hall are stored as plain
            // numeric codes, with no lookup of the names they stand for.
            trace.nNo = Convert.ToUInt32(val);
            val = CheckAndGetFieldValue(dtRow, "Name", CONVERT_TYPE.String);
            trace.strName = Convert.ToString(val);
            val = CheckAndGetFieldValue(dtRow, "BornNation", CONVERT_TYPE.Numberic);
            trace.nBornNation = Convert.ToUInt32(val);
            val = CheckAndGetFieldValue(dtRow, "BredNation", CONVERT_TYPE.Numberic);
            trace.nBredNation = Convert.ToUInt32(val);
            val = CheckAndGetFieldValue(dtRow, "SlaughterHouse", CONVERT_TYPE.Numberic);
            trace.nSlaughtHouse = Convert.ToUInt32(val);
            val = CheckAndGetFieldValue(dtRow, "CuttingHall", CONVERT_TYPE.Numberic);
            trace.nCuttingHall = Convert.ToUInt32(val);

            return trace;
        }
    }
}
