using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

using AlteVik;
using GarveLor;
using AppDefines = AlteVik.AppDefines;

namespace GarveLor
{
    public class CExcelInfor
    {
        /// <summary>
        /// to get cell address of Import File when File Type is Microsoft Excel or Lotus Work 123
        /// </summary>
        public Dictionary<int, int> m_mapAppFieldToXlField;

        /// <summary>
        /// Excel Working Type(Import/Export)
        /// </summary>
        public ExcelWorkType m_nExcelWorkType { get; set; }

        /// <summary>
        /// Excel Extention Type(Index)
        /// </summary>
        public ExcelExtentionIndex m_ExcelExtIndex { get; set; }

        /// <summary>
        /// Excel file name(Export/Import)
        /// </summary>
        public string m_strExcelFileName { get; set; }

        /// <summary>
        /// Office Excel Version
        /// </summary>
        public int m_nExcelVersion { get; set; }

        /// <summary>
        /// Sheet Name
        /// </summary>
        public string m_strSheetName { get; set; }

        /// <summary>
        /// Initialize Excel Information
        /// </summary>
        public void InitializeExcelInfo()
        {
            m_nExcelVersion = GetExcelVersion();
            m_mapAppFieldToXlField = new Dictionary<int, int>();
        }

        /// <summary>
        /// to get office excel version
        /// </summary>
        /// <returns></returns>
        private int GetExcelVersion()
        {
            int _ret = -1;
            string _excelVesion = string.Empty;

            // Reads the default value of the CurVer key under the Excel.Application ProgID; the
            // result stays -1 when Excel is not registered or the value is not three dot-separated
            // parts.
            RegistryKey localKey = Registry.ClassesRoot.OpenSubKey("Excel.Application\\CurVer");
            if (localKey != null)
            {
                _excelVesion = localKey.GetValue(string.Empty).ToString();

                localKey.GetValueNames();

                if (!string.IsNullOrEmpty(_excelVesion))
                {
                    string[] _arrExcelVersion = _excelVesion.Split(new char[] { '.' });
                    if(_arrExcelVersion.Count() == 3)
                    {
                        // Takes the third dot-separated part as the version number, e.g. a value
                        // ending in ".16" gives 16; a non-numeric third part makes Convert.ToInt32
                        // throw.
                        _ret = Convert.ToInt32(_arrExcelVersion[2]);
                    }
                }
            }

            return _ret;
        }

        /// <summary>
        /// to get file dialog filter string
        /// </summary>
        /// <param name="nWorkType"></param>
        /// <returns></returns>
        public string GetFileDialogFilterString(ExcelWorkType nWorkType)
        {
            string _ret = string.Empty;
            ExcelWorkType _workType = nWorkType;

            // Excel formats are offered when a version was read, and also with -1 (no Excel
            // installed): the files are then read through the Excel stand-in, which reads both.
            if (m_nExcelVersion > 0 || m_nExcelVersion == -1)
            {
                // Versions above 11 (and the stand-in) also get the .xlsx entry, placed first so
                // it becomes the first filter; .xls is always added.
                if (m_nExcelVersion > 11 || m_nExcelVersion == -1)
                {
                    _ret += "Excel Documents(*.xlsx)|*.xlsx";
                }

                // Each filter is "description|pattern" and entries are joined by a single "|", so
                // a separator is added only when something is already present.
                if (!string.IsNullOrEmpty(_ret)) _ret += "|";
                _ret += "Excel 97 - 2003 Document(*.xls)|*.xls";
            }

            if (_workType == ExcelWorkType.ExportExcel)
            {
                if (!string.IsNullOrEmpty(_ret)) _ret += "|";
                _ret += "Text File (*.txt)|*.txt|Text File (*.dat)|*.dat|CSV File (*.csv)|*.csv";
                // The country-specific formats are appended with a leading "|" because the text
                // entries above always precede them.
                if (AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.TR)
                {
                    _ret += "|LP-1 File(*.plu)|*.plu";
                }
                if (AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.ZA)
                {
                    _ret += "|PRN File(*.prn)|*.prn";
                }
            }

            return _ret;
        }
    }
}
