/*
 * Lists one Excel export and six import kinds by source file type, with fixed numeric values.
 */
using System.Windows;

namespace GarveLor
{
    public enum ExcelWorkType
    {
        ImportExcel = 0,
        ExportExcel = 1,
        ImportCSV = 2,
        ImportText = 3,
        ImportDat = 4,
        ImportPlu = 5,
        ImportPrn = 6
    }    
}
