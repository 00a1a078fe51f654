/*
 * Declares nested types for copying keypad keys: CtrlKeyCopiableData pairs a key's Point index
 * with the CtrlKeyMain returned by its Clone call, and CtrlKeyClipboardData gathers such pairs
 * into one list, next to a temp folder name and two delegate types.
 */
namespace CL_Works_Pro
{
    using AlteVik;
    using AlteVik.AppDefines;
    using CommManager;
    using DBManager;
    using ExcelManager;
    using Excel = Microsoft.Office.Interop.Excel;
    using KeyPad;
    using Microsoft.CSharp.RuntimeBinder;
    using Microsoft.VisualBasic;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class frmKeyPad : Form, IDataTransaction
    {
        private static readonly string TEMP_FOLDER = "__KPD_TEMP__";

        public class CtrlKeyCopiableData
        {
            public Point Index { get; private set; }

            public CtrlKeyMain CtrlKey { get; private set; }

            public CtrlKeyCopiableData(Point ptIndex, CtrlKeyMain key)
            {
                this.Index = ptIndex;
                this.CtrlKey = key.Clone();
            }
        }

        public class CtrlKeyClipboardData
        {
            public List<CtrlKeyCopiableData> Data { get; set; }

            public CtrlKeyClipboardData(List<CtrlKeyCopiableData> lstKeyData = null)
            {
                // A null argument yields a fresh empty list, so Data is not null right after
                // construction; a non-null list is kept as the same object, so later changes by
                // the caller show through Data.
                this.Data = ((lstKeyData == null) ? new List<CtrlKeyCopiableData>() : lstKeyData);
            }
        }

        private delegate void DelegateNormalShiftRadioButtonCheckedChanged(object obj);

        public delegate void SetPrintSateHandler(bool state);
    }
}
