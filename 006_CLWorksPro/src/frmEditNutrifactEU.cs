/*
 * Declares the EU nutrition editor as a subclass of frmEditNutriBase. It hands the base
 * constructor a fixed column table, FIELDS_EU, and the constant 1. Each NutriField entry pairs a
 * column name with a slot in the record's value array and a power of ten. SetFormDataToEdit passes
 * one NutritionEU record, value array included, to the base class's ShowRecord.
 */
using System;
using static Zaldetor.Scale.Data.Structure;

namespace CL_Works_Pro
{
    /// <summary>
    /// The nutrition editor under the EU rule (1169/2011): every value of the NutritionEU record.
    /// </summary>
    public class frmEditNutrifactEU : frmEditNutriBase
    {
        // frmDataNutri.GetNutritionFromDataRow_EU: slot and power of ten of each column
        private static readonly NutriField[] FIELDS_EU = new NutriField[]
        {
            new NutriField("Calories", 0, 1),
            new NutriField("TotalFat", 1, 100),
            new NutriField("SaturatedFat", 2, 100),
            new NutriField("MonoUnsaturates", 3, 100),
            new NutriField("PolyUnsaturates", 4, 100),
            new NutriField("Carbohydrate", 5, 10),
            new NutriField("Sugars", 6, 10),
            new NutriField("Polyols", 7, 10),
            new NutriField("Starch", 8, 10),
            new NutriField("DietaryFibers", 9, 10),
            new NutriField("Protein", 10, 100),
            new NutriField("Salt", 11, 100),
            new NutriField("VitaminA", 12, 10),
            new NutriField("VitaminD", 13, 100),
            new NutriField("VitaminE", 14, 10),
            new NutriField("VitaminK", 15, 10),
            new NutriField("VitaminC", 16, 10),
            new NutriField("Thiamin", 17, 100),
            new NutriField("Riboflavin", 18, 100),
            new NutriField("Niachin", 19, 100),
            new NutriField("VitaminB6", 20, 100),
            new NutriField("FolicAcid", 21, 10),
            new NutriField("VitaminB12", 22, 100),
            new NutriField("Biotin", 23, 10),
            new NutriField("PanthothenicAcid", 24, 100),
            new NutriField("Potassium", 25, 10),
            new NutriField("Chloride", 26, 10),
            new NutriField("Calcium", 27, 10),
            new NutriField("Phosphorus", 28, 10),
            new NutriField("Magnesium", 29, 10),
            new NutriField("Iron", 30, 100),
            new NutriField("Zinc", 31, 100),
            new NutriField("Copper", 32, 100),
            new NutriField("Manganese", 33, 100),
            new NutriField("Fluoride", 34, 10),
            new NutriField("Selenium", 35, 10),
            new NutriField("Chromium", 36, 10),
            new NutriField("Molybdenum", 37, 10),
            new NutriField("Iodine", 38, 10),
        };

        // 새 데이터 추가 여부
        public bool AddData;

        /// <summary>
        /// FIELDS_EU is static readonly, so every editor instance shares the same 39-entry table.
        /// The third base argument is the constant 1 for every instance.
        /// </summary>
        public frmEditNutrifactEU(frmDataNutri parent)
            : base(parent, FIELDS_EU, 1)
        {
        }

        /// <summary>
        /// The record is unpacked field by field into ShowRecord, and data.arrValue is passed
        /// whole. FIELDS_EU gives the slot of each named value in that array: 0 for Calories, 11
        /// for Salt, up to 38 for Iodine.
        /// </summary>
        public void SetFormDataToEdit(NutritionEU data)
        {
            ShowRecord(data.nNo, data.strName, data.strServingSize, data.strServingPer,
                       data.nServingUnit, data.nServingSize, data.nBaseSize, data.arrValue);
        }
    }
}
