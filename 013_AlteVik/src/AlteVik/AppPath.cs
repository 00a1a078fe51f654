/*
 * Builds every folder and file location the program uses by joining one of two root paths with
 * fixed subfolder and file names. The static constructor sets both roots to the executable's
 * startup folder before any member is read. Since every getter recomputes its path on each read,
 * assigning a new root redirects all paths built from it. The config database path can also be
 * overridden outright, and AppDatabase.ConfigDBConnectString reads it as its OLE DB data source.
 */
using System.Windows.Forms;

namespace AlteVik
{
    /// <summary>
    /// 프로그램에 필요한 폴더 정의
    /// </summary>
    public static class AppPath
    {
        /// <summary>
        /// Holds the override for AppConfigDBPath; while it is null, the getter falls back to the
        /// default location under AppDocumentPath.
        /// </summary>
        private static string m_AppConfigDBPath;

        /// <summary>
        /// Runs once before the first member access, so both roots already hold a value when any
        /// path getter is called.
        /// </summary>
        static AppPath()
        {
            // With a startup folder of C:\App, AppMenuUseFilePath yields
            // C:\App\Config\ZaldetorMenu.ini until this root is reassigned.
            AppWorkingPath = Application.StartupPath;
            AppDocumentPath = Application.StartupPath;
        }

        public static string AppCaptionFolderPath
        {
            get
            {
                // Caption files are kept in one subfolder per country code, for example <working
                // path>\Caption\<code>, where the last part is the ToString text of
                // AppInformation.AppCountryCode.
                return System.IO.Path.Combine(AppWorkingPath, "Caption", AppInformation.AppCountryCode.ToString());
            }
        }

        /// <summary>
        /// Root for the Caption folder, the menu ini file and the Original folder.
        /// </summary>
        public static string AppWorkingPath { get; set; }

        /// <summary>
        /// Root for the data, config, image, keypad, label, video and parameter locations.
        /// </summary>
        public static string AppDocumentPath { get; set; }

        public static string AppConfigFilePath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, @"Config", @"Config.cfg");
            }
        }

        public static string AppMenuUseFilePath
        {
            get
            {
                return System.IO.Path.Combine(AppWorkingPath, "Config", "ZaldetorMenu.ini");
            }
        }
        #region Database
        /// <summary>
        /// 실제 입력된 데이터가 들어가는 폴더 위치
        /// </summary>
        public static string AppDataFolderPath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Data");
            }
        }

        /// <summary>
        /// 환경설정값이 들어가는 DB화일의 경로
        /// </summary>
        public static string AppConfigDBPath
        {
            set
            {
                m_AppConfigDBPath = value;
            }

            get
            {
                // A non-null override always wins, and setting the property back to null restores
                // the default path.
                if (m_AppConfigDBPath != null)
                    return m_AppConfigDBPath;
                // With AppDocumentPath at C:\App, this default is C:\App\Config\CfgDB.mdb.
                return System.IO.Path.Combine(AppDocumentPath, "Config", "CfgDB.mdb");
            }
        }

        /// <summary>
        /// PLU 항목별 사용여부를 설정한 화일의 경로
        /// </summary>
        public static string AppPLUSchemaFile
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Config", "ZaldetorConfig.ini");
            }
        }

        /// <summary>
        /// EXCEL 헤더와 ZALDETOR 항목의 매핑을 정의하는 화일
        /// </summary>
        public static string AppExcelSettingFilePath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Config", "ExcelPairSet.ini");
            }
        }
        #endregion

        /// <summary>
        /// CAS에 기본 제공되는 DB 화일의 경로
        /// </summary>
        public static string AppOriginalDBPath
        {
            get
            {
                // Resolved from the working path rather than the document path, so relocating the
                // document root does not move this file.
                return System.IO.Path.Combine(AppWorkingPath, "Original", "MainData.mdb");
            }
        }

        /// <summary>
        /// CAS에 기본 제공되는 KeyPad Excel 화일의 경로
        /// </summary>
        public static string AppOriginalKeyPadPath
        {
            get
            {
                return System.IO.Path.Combine(AppWorkingPath, "Original", "KeyPad.xls");
            }
        }

        /// <summary>
        /// 상품이미지 폴더 위치
        /// </summary>
        public static string AppImagePath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Image");
            }
        }

        /// <summary>
        /// CategoryImage 폴더 위치
        /// </summary>
        public static string AppCategoryImagePath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "CategoryImage");
            }
        }

        /// <summary>
        /// 키패드 폴더 위치
        /// </summary>
        public static string AppKeyPadPath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "KeyPad");
            }
        }

        /// <summary>
        /// 라벨 폴더 위치
        /// </summary>
        public static string AppLabelPath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Label");
            }
        }

        /// <summary>
        /// Import CSV 파일 설정 파일 경로
        /// </summary>
        public static string AppImportCSVFilePath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Config", "ConfigCSV.ini");
            }
        }

        public static string AppImportTextFilePath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Config", "ConfigText.ini");
            }
        }

        public static string AppImportReplaceFilePath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Config", "ConfigReplace.ini");
            }
        }

        /// <summary>
        /// 동영상 화일들의 경로
        /// </summary>
        public static string AppVideoPath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Video");
            }
        }

        /// <summary>
        /// Parameter file 경로
        /// </summary>
        public static string AppParameterFilePath
        {
            get
            {
                return System.IO.Path.Combine(AppDocumentPath, "Parameter File");
            }
        }

        public static string AppRecycleImageFilePath
        {
            get
            {
                // Nested inside the Image folder, so reassigning AppDocumentPath moves this folder
                // along with AppImagePath.
                return System.IO.Path.Combine(AppDocumentPath, "Image", "Recycle Image");
            }
        }
    }
}
