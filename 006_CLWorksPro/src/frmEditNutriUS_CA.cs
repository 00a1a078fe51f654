using System;
using static Zaldetor.Scale.Data.Structure;

namespace CL_Works_Pro
{
    /// <summary>
    /// The nutrition editor of the US and Canada label: the Nutrition record without the
    /// European energy and salt values.
    /// </summary>
    public class frmEditNutriUS_CA : frmEditNutri
    {
        // frmDataNutri.GetNutritionFromDataRow_UK: slot and power of ten of each column
        private static readonly NutriField[] FIELDS_US_CA = new NutriField[]
        {
            new NutriField("Calories", 0, 1),
            new NutriField("CaloriesFat", 1, 10),
            new NutriField("TotalFat", 2, 10),
            new NutriField("SaturatedFat", 3, 10),
            new NutriField("TransFat", 4, 10),
            new NutriField("Cholesterole", 5, 1),
            new NutriField("Sodium", 6, 1),
            new NutriField("Carbohydrate", 7, 10),
            new NutriField("DietaryFibers", 8, 10),
            new NutriField("Sugars", 9, 10),
            new NutriField("Protein", 10, 10),
            new NutriField("VitaminA", 11, 1),
            new NutriField("Calcium", 12, 1),
            new NutriField("VitaminC", 13, 1),
            new NutriField("Iron", 14, 1),
        };

        public frmEditNutriUS_CA(frmDataNutri parent)
            : base(parent, FIELDS_US_CA)
        {
        }
    }
}
