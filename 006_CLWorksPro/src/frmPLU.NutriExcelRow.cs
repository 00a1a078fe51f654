/*
 * Reads one worksheet row of nutrition values into a DirectNutriDTO. It reads a fixed run of
 * consecutive cells, starting three columns to the right of the given column, into locals. Only
 * after every cell has been read does it copy the values into the dto, which the caller passes by
 * reference.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Timers;
using Microsoft.Office.Interop.Excel;
using System.Diagnostics.CodeAnalysis;
using DataMatrix;

using Excel = Microsoft.Office.Interop.Excel; 

namespace CL_Works_Pro
{
    public partial class frmPLU : Form, AlteVik.AppDefines.IDataTransaction
    {
        /// <summary>
        /// Reads 23 cells on the given row: three as text, then twenty as unsigned numbers, in the
        /// order of the locals below. With col = 1 it reads columns 4 through 26. To add or reorder
        /// a field, the sheet's column layout must change with it.
        /// </summary>
        private void SetNutriDtoFromXl(ref DirectNutriDTO dto, Excel.Worksheet xlWorkSheet, int row, int col)
        {
            int c = col + 3;
            string strEnergyUnit = null;
            string strServeSize = null;
            string strServeType = null;
            // Numeric locals start at 0. Convert.ToUInt32 also returns 0 for a null object, so an
            // empty numeric cell (Value is null) imports as 0 rather than failing.
            uint u_EnergyUnit = 0;
            uint u_ServeSize = 0;
            uint u_BaseSize = 0;
            uint u_Calories = 0;
            uint u_CaloriesFat = 0;
            uint u_TotalFat = 0;
            uint u_SaturatedFat = 0;
            uint u_TransFat = 0;
            uint u_Cholesterole = 0;
            uint u_Sodium = 0;
            uint u_Carbohydrate = 0;
            uint u_DietaryFibers = 0;
            uint u_Sugars = 0;
            uint u_AddedSugars = 0;
            uint u_Protein = 0;
            uint u_Calcium = 0;
            uint u_Iron = 0;
            uint u_Salt = 0;
            uint u_VitaminD = 0;
            uint u_Potassium = 0;

            try
            {
                // Each read uses the current column and then advances it by one, so the statement
                // order here is the column order in the sheet.
                c = col + 3;
                strEnergyUnit = Convert.ToString(xlWorkSheet.Cells[row, c++].Value);
                strServeSize = Convert.ToString(xlWorkSheet.Cells[row, c++].Value);
                strServeType = Convert.ToString(xlWorkSheet.Cells[row, c++].Value);
                // Convert.ToUInt32 rounds fractional numbers, and throws on text that is not a
                // number and on negative values. A throw stops the read and is passed on, so the
                // import stops with its message as for any other bad cell (ProcImportExcelFile).
                u_EnergyUnit = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_ServeSize = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_BaseSize = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_Calories = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_CaloriesFat = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_TotalFat = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_SaturatedFat = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_TransFat = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);

                u_Cholesterole = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_Sodium = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_Carbohydrate = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_DietaryFibers = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_Sugars = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_AddedSugars = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_Protein = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);

                u_Calcium = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_Iron = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                u_Salt = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);	
                u_VitaminD = Convert.ToUInt32(xlWorkSheet.Cells[row, c++].Value);
                // The last read does not advance, so c ends at col + 25.
                u_Potassium = Convert.ToUInt32(xlWorkSheet.Cells[row, c].Value);

            }

            catch (Exception)
            {
                // Rethrows the original exception with its stack intact. The dto is only written
                // after the try block, so a failed row leaves the caller's dto exactly as it was,
                // with no partial update.
                throw;
            }

            // The first text cell goes to description, and the second and third go to
            // servingSizeText and servingPer.
            dto.description = strEnergyUnit != null ? strEnergyUnit : "";
            dto.servingSizeText = strServeSize != null ? strServeSize : "0";
            dto.servingPer = strServeType != null ? strServeType : "0";
            // The first numeric cell is stored as nutriUnit. The rest map one-to-one onto the dto
            // fields of the same name.
            dto.nutriUnit = u_EnergyUnit;
            dto.servingSize = u_ServeSize;
            dto.baseSize = u_BaseSize;
            dto.calories = u_Calories;
            dto.caloriesFat = u_CaloriesFat;
            dto.totalFat = u_TotalFat;
            dto.saturatedFat = u_SaturatedFat;
            dto.transFat = u_TransFat;
            dto.cholesterole = u_Cholesterole;
            dto.sodium = u_Sodium;
            dto.carbohydrate = u_Carbohydrate;
            dto.dietaryFibers = u_DietaryFibers;
            dto.sugars = u_Sugars;
            dto.addedSugars = u_AddedSugars;
            dto.protein = u_Protein;
            dto.calcium = u_Calcium;
            dto.iron = u_Iron;
            dto.salt = u_Salt;
            dto.vitaminD = u_VitaminD;
            dto.potassium = u_Potassium;
        }
    }
}
