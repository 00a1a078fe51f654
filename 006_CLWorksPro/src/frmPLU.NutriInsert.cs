using System.Windows.Forms;
using CommManager;
using DBManager;
using AlteVik.AppDefines;
using System.Net.NetworkInformation;
using ExcelManager;
using System.Security.Cryptography;

namespace CL_Works_Pro
{
    public partial class frmPLU : Form, IDataTransaction
    {
        /// <summary>
        /// Stores one imported nutrition row by preparing an insert for the DTO on the session,
        /// then running it there; the session's Commit writes it.
        /// </summary>
        private void InsertXlDataToDtNutri(DBHandlerForNutri dbSessionForNutri, DirectNutriDTO nutriDto)
        {
            dbSessionForNutri.SetInsertQuery(nutriDto);
            // Runs only after SetInsertQuery, so each call applies the insert built for this DTO.
            dbSessionForNutri.ExecuteQuery();
        }
    }
}
