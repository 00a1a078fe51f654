using System.Windows.Forms;
using AppSetting;
using ZaldetorLib;
using ZALDETORUserControl;
using CommManager;
using DBConverter;
using DBManager;
using AlteVik.AppProperty;
using AlteVik.AppDefines;
using System.Net.NetworkInformation;
using ExcelManager;
using System.Security.Cryptography;
using AlteVik.AppCompFunction;
using DGVPrinterHelper;

namespace CL_Works_Pro
{
    public partial class frmPLU : Form, IDataTransaction
    {
        /// <summary>
        /// Stores one imported nutrition row by preparing an insert for the DTO on the session,
        /// then running it; no other query is sent.
        /// </summary>
        private void InsertXlDataToDtNutri(DBHandlerForNutri dbSessionForNutri, DirectNutriDTO nutriDto)
        {
            dbSessionForNutri.SetInsertQuery(nutriDto);
            // Runs only after SetInsertQuery, so each call executes the insert built for this DTO.
            dbSessionForNutri.ExecuteQuery();
        }
    }
}
