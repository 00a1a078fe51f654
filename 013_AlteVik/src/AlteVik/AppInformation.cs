/*
 * Gives the rest of the application static access to its settings, its menu lists and the PLU
 * field schema. Most properties read one key from the INI file at AppPath.AppConfigFilePath
 * through WinAPI on every get, falling back to a hard-coded default. Their setters write the value
 * back as text through WinAPI.SetInIValue. GetDataSubMenuList and GetStoreSubMenuList walk every
 * value of their enum and keep only the codes switched on in the menu-use INI file, each paired
 * with a caption that comes from AppFunctions.GetCaption or from a built-in default.
 * AppLoadPLUField fills the LibConfig schema and captions that GetPLUFieldSchema and
 * GetPLUFieldSchemaByDBName later read, so it has to run before those two.
 */
using Zaldetor;
using Zaldetor.LibDefines;
using AlteVik.AppDefines;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace AlteVik
{
    /// <summary>
    /// Holds no instance state; all data lives in the INI files, the LibConfig instance or the
    /// nested constant classes.
    /// </summary>
    public class AppInformation
    {
        /// <summary>
        /// Captured once, when the class is first used. The schema getters read through this
        /// reference, while AppLoadPLUField calls LibConfig.Instance directly.
        /// </summary>
        private static LibConfig CLFieldConfig = LibConfig.Instance;

        /// <summary>
        /// CL 프로젝트에서 PLU 캡션을 포함한 필드 스키마 정보를 읽어옴.
        /// </summary>
        public static void AppLoadPLUField()
        {
            //DB필드 정보 Load
            LibConfig.Instance.LoadConfigFile(AppPath.AppPLUSchemaFile);

            //PLU캡션 Load
            LibConfig.Instance.ReMakeFieldNameInFieldInfoDICFromPLUCpationFile(string.Format("{0}.{1}", Path.Combine(AppPath.AppCaptionFolderPath, "plu"), "cap"));
        }

        /// <summary>
        /// 사용자가 선택한 Data SubManu 아이템 정보를 가져옴.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<DataSubMenuCode, string> GetDataSubMenuList()
        {
            // A new dictionary is built on every call, so edits in the menu-use file show up the
            // next time the menu is listed.
            Dictionary<DataSubMenuCode, string> dicSub = new Dictionary<DataSubMenuCode, string>();

            // Every member of DataSubMenuCode is tested, so adding an enum member makes it a menu
            // candidate with no other change here.
            foreach (DataSubMenuCode code in Enum.GetValues(typeof(DataSubMenuCode)))
            {
                // A code is kept only when its key in the MENU_DATA section reads as nonzero; a
                // missing key falls back to "0" and is left out.
                if (ProcCheckMenuUse(code))
                {
                    // A code with no case in GetSubMenuCaption is still added, with an empty
                    // caption.
                    dicSub.Add(code, GetSubMenuCaption(code));
                }
            }

            // Empty when no data sub-menu is switched on.
            return dicSub;
        }

        private static bool ProcCheckMenuUse(DataSubMenuCode enumCode)
        {
            // The INI key is the enum member's name, so renaming a member changes which key is
            // read. Convert.ToBoolean(int) treats any nonzero value as true, so 1 and 2 both
            // enable the entry, while 0 or a missing key disables it.
            return Convert.ToBoolean(WinAPI.GetInIIntValue("MENU_DATA", enumCode.ToString(), "0", AppPath.AppMenuUseFilePath));
        }

        private static string GetSubMenuCaption(DataSubMenuCode enumCode)
        {
            // Stays empty when enumCode matches no case below.
            string rtn = "";

            // Each case asks for a DataMain caption by its key, and the third argument is the text
            // used when the caption file has no entry for it. The Kr cases fall back to Korean
            // text instead of English.
            switch (enumCode)
            {
                case DataSubMenuCode.Department:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "DEPARTMENT", "Department");
                    break;
                case DataSubMenuCode.Group:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "GROUP", "Group");
                    break;
                case DataSubMenuCode.TaxRate:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "TAX", "Tax Rate");
                    break;
                case DataSubMenuCode.LabelSaleMessage:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "SALEMSG", "Sale Message");
                    break;
                case DataSubMenuCode.Origin:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "ORIGIN", "Origin");
                    break;
                case DataSubMenuCode.Barcode:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "BARCODE", "Barcode");
                    break;
                case DataSubMenuCode.Tare:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "TARE", "Tare");
                    break;
                case DataSubMenuCode.PCS:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "PCS", "PCS Unit");
                    break;
                case DataSubMenuCode.Discount:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "DISCOUNT", "Discount");
                    break;
                case DataSubMenuCode.Ingredient:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "INGREDIENT", "Ingredient");
                    break;
                case DataSubMenuCode.Nutrition:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "NUTRITION", "Nutrifact");
                    break;
                case DataSubMenuCode.Traceability:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "TRACEABILITY", "Traceability");
                    break;
                case DataSubMenuCode.Country:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "COUNTRY", "Country");
                    break;
                case DataSubMenuCode.SlaughterHouse:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "SLAUGHTERHOUSE", "Slaughter House");
                    break;
                case DataSubMenuCode.CuttingHall:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "CUTTINGHALL", "Cutting Hall");
                    break;
                case DataSubMenuCode.KrTraceability:
                    // The key is looked up exactly as spelled here, so it must match the caption
                    // file entry character for character.
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "KTRACEABLILITY", "개체이력정보");
                    break;
                case DataSubMenuCode.KrSlaughter:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "KSLAUGHTER", "도축장");
                    break;
                case DataSubMenuCode.KrUse:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "KUSE", "용도");
                    break;
                case DataSubMenuCode.KrPart:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "KPART", "부위");
                    break;
                case DataSubMenuCode.KrGrade:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "KGRADE", "등급");
                    break;
                case DataSubMenuCode.KrHarmful:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "KHARMFUL", "위해개체");
                    break;
                case DataSubMenuCode.DiscountKey:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "DISCOUNTKEY", "Discount Key");
                    break;
                case DataSubMenuCode.TTFFont:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.DataMain, "TTFFONT", "TTF Font");
                    break;
            }

            // Returns the localized caption, the default text, or "" for an unlisted code.
            return rtn;
        }

        /// <summary>
        /// 사용자가 선택한 Store SubManu 아이템 정보를 가져옴.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<StoreSubMenuCode, string> GetStoreSubMenuList()
        {
            // Same pattern as GetDataSubMenuList, but it reads the MENU_STORE section and
            // StoreMain captions.
            Dictionary<StoreSubMenuCode, string> dicSub = new Dictionary<StoreSubMenuCode, string>();
            // Each StoreSubMenuCode member is tested in the order Enum.GetValues returns them.
            foreach (StoreSubMenuCode code in Enum.GetValues(typeof(StoreSubMenuCode)))
            {
                // Calls the StoreSubMenuCode overload; the compiler picks the overload from the
                // enum type of code.
                if (ProcCheckMenuUse(code))
                {
                    // Codes with no caption case still get an entry with an empty string.
                    dicSub.Add(code, GetSubMenuCaption(code));
                }
            }

            // Empty when no store sub-menu is switched on.
            return dicSub;
        }

        private static bool ProcCheckMenuUse(StoreSubMenuCode enumCode)
        {
            // Reads from the same menu-use file as the data overload but from the MENU_STORE
            // section. Any nonzero value enables the entry, and a missing key reads as "0" and
            // disables it.
            return Convert.ToBoolean(WinAPI.GetInIIntValue("MENU_STORE", enumCode.ToString(), "0", AppPath.AppMenuUseFilePath));
        }

        private static string GetSubMenuCaption(StoreSubMenuCode enumCode)
        {
            // Stays empty when enumCode matches no case below.
            string rtn = "";

            // Captions come from the StoreMain category, with the third argument as the fallback
            // text.
            switch (enumCode)
            {
                case StoreSubMenuCode.Store:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "STORE", "Store");
                    break;
                case StoreSubMenuCode.Clerk:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "CLERK", "Clerk");
                    break;
                case StoreSubMenuCode.Customer:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "CUSTOMER", "Customer");
                    break;
                case StoreSubMenuCode.ScrollMsg:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "SCROLLMSG", "Scroll Message");
                    break;
                case StoreSubMenuCode.ScannerMap:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "SCANNERMAP", "Scanner Map");
                    break;
                case StoreSubMenuCode.Movie:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "MOVIE", "Movie");
                    break;
                case StoreSubMenuCode.LabelCaption:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "LABELCAPTION", "Label Caption");
                    break;
                case StoreSubMenuCode.CategoryName:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "CATEGORYNAME", "Category");
                    break;
                case StoreSubMenuCode.SlideShow:
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "SLIDESHOW", "Movie & Slide Show");
                    break;
                case StoreSubMenuCode.PriceCollection:
                    // The enum member PriceCollection maps to the caption key PRICECORRECTION, so
                    // the enum name and the caption key can be renamed independently.
                    rtn = AppFunctions.GetCaption(AppCaptionCategory.StoreMain, "PRICECORRECTION", "Price Correction");
                    break;
            }

            return rtn;
        }

        /// <summary>
        /// PLU 필드 스키마 정보.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, FieldInfo> GetPLUFieldSchema()
        {
            // Returns the PLU table schema keyed by int, as LibConfig holds it. It only has
            // content after AppLoadPLUField has loaded the schema file.
            return CLFieldConfig.GetTableSchema((int)DBTableList.PLU);
        }

        /// <summary>
        /// PLU 필드 스키마 정보.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, FieldInfo> GetPLUFieldSchemaByDBName()
        {
            // Keyed by the upper-cased DB field name, so callers can look fields up without
            // worrying about letter case.
            Dictionary<string, FieldInfo> dicFieldNames = new Dictionary<string, FieldInfo>();

            try
            {
                // Each enumerated FieldInfo is handled by reference. Assigning to item.strName
                // inside a foreach only compiles when FieldInfo is a class, so the renames below
                // change the same objects that GetTableSchema handed out.
                foreach (var item in CLFieldConfig.GetTableSchema((int)DBTableList.PLU).Values)
                {
                    // Fields with level FIELD_NONE are left out of the result entirely.
                    if (item.nLevel != (int)FieldLevelType.FIELD_NONE)
                    {
                        // For KR, one schema field is relabelled between the Pieces and Disclosure
                        // Meat Price captions according to the setting. Both directions are
                        // handled, so turning the option off restores the Pieces label on an
                        // object that was renamed earlier.
                        if (AppCountryCode == AppCountryCodeName.KR)
                        {
                            if (AppUseDisclosureMeatPrice == (int)SettingOptionOnOff.On)
                            {
                                // Matching is done on the display name, not the DB name, so it
                                // depends on the current caption text. For example, with the
                                // setting On, a field named exactly as the PIECES caption is
                                // renamed to the DISCLOSURE_MEAT_PRICE caption, and any other
                                // field is left alone.
                                if (item.strName == AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "PIECES", "Pieces"))
                                {
                                    item.strName = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "DISCLOSURE_MEAT_PRICE", "Diclosure Meat Price");
                                }
                            }
                            else
                            {
                                if (item.strName == AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "DISCLOSURE_MEAT_PRICE", "Diclosure Meat Price"))
                                {
                                    item.strName = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "PIECES", "Pieces");
                                }
                            }
                        }
                        else if (AppCountryCode == AppCountryCodeName.JO)
                        {
                            // For JO, the same swap happens between the Fixed Weight and Packing
                            // Price captions, driven by AppUsePackingPrice.
                            if (AppUsePackingPrice == (int)SettingOptionOnOff.On)
                            {
                                if (item.strName == AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "FIXEDWEIGHT", "Fixed Weight"))
                                    item.strName = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "PACKINGPRICE", "Packing Price");
                            }
                            else
                            {
                                if (item.strName == AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "PACKINGPRICE ", "Packing Price"))
                                    item.strName = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "FIXEDWEIGHT", "Fixed Weight");


                            }

                        }


                        // A second field with the same upper-cased DB name makes Add throw. The
                        // catch below then ends the loop, and only the fields added before it are
                        // returned.
                        dicFieldNames.Add(item.strDBFieldName.ToUpper(), item);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the scan. Reading the message has no other effect, so the
                // method still returns the entries gathered so far.
                ex.Message.ToString();
            }

            return dicFieldNames;
        }

        /// <summary>
        /// CL 어플리케이션 국가 코드
        /// </summary>
        public static AppCountryCodeName AppCountryCode
        {
            get
            {
                // Reads APP/COUNTRY as text and converts it to AppCountryCodeName, with UN given
                // both as the INI default and as the fallback passed to ToEnum.
                return WinAPI.GetInIStrValue("APP", "COUNTRY", AppCountryCodeName.UN.ToString(), AppPath.AppConfigFilePath).ToEnum<AppCountryCodeName>(AppCountryCodeName.UN);
            }
            set
            {
                // Writes the enum member's name, which is the text the getter parses back.
                WinAPI.SetInIValue("APP", "COUNTRY", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 언어 코드
        /// </summary>
        public static int AppLanguageCode
        {
            get
            {
                // Falls back to 1252 when the LANGUAGE key is missing.
                return WinAPI.GetInIIntValue("APP", "LANGUAGE", "1252", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "LANGUAGE", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 운영 마트 코드
        /// </summary>
        public static int AppMartCode
        {
            get
            {
                // Reads MART/TYPE as an integer, 0 when the key is absent.
                return WinAPI.GetInIIntValue("MART", "TYPE", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("MART", "TYPE", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 운영 Font
        /// </summary>
        public static string AppFont
        {
            get
            {
                // With no FONT key, the name of the system default font from System.Drawing is
                // used.
                return WinAPI.GetInIStrValue("APP", "FONT", SystemFonts.DefaultFont.Name, AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "FONT", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 운영 Font Size
        /// </summary>
        public static int AppFontSize
        {
            get
            {
                // Font size falls back to 9 when FONT_SIZE is absent.
                return WinAPI.GetInIIntValue("APP", "FONT_SIZE", "9", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "FONT_SIZE", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 가격 소숫점 자리수
        /// </summary>
        public static int AppPriceDecimal
        {
            get
            {
                // Number of decimal places for prices, 2 when the key is absent.
                return WinAPI.GetInIIntValue("APP", "PRICE_DECIMAL", "2", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "PRICE_DECIMAL", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 무게 소숫점 자리수
        /// </summary>
        public static int AppWeightDecimal
        {
            get
            {
                // Number of decimal places for weights, 2 when the key is absent.
                return WinAPI.GetInIIntValue("APP", "WEIGHT_DECIMAL", "2", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "WEIGHT_DECIMAL", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 퍼센트 소숫점 자리수
        /// </summary>
        public static int AppPercentDecimal
        {
            get
            {
                // Number of decimal places for percentages, 2 when the key is absent.
                return WinAPI.GetInIIntValue("APP", "PERCENT_DECIMAL", "2", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "PERCENT_DECIMAL", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 영양성분 소숫점 자리수
        /// </summary>
        public static int AppNutritionDecimal
        {
            get
            {
                // Number of decimal places for nutrition values, 2 when the key is absent.
                return WinAPI.GetInIIntValue("APP", "NUTRI_DECIMAL", "2", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "NUTRI_DECIMAL", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 성분 바이트 수
        /// </summary>
        public static int AppIngredientSize
        {
            get
            {
                // Ingredient size in bytes, 510 when the key is absent.
                return WinAPI.GetInIIntValue("APP", "INGREDIENT_SIZE", "510", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "INGREDIENT_SIZE", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 CL8000 장비에 데이터 전송수 타입.
        /// </summary>
        public static int AppSendCountTypeCL8000
        {
            get
            {
                // Stores the raw SettingSendCount value; AppSendCountCL8000 below reads the same
                // key and turns it into a count.
                return WinAPI.GetInIIntValue("START_UP", "SEND_COUNT_TYPE_CL8000", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("START_UP", "SEND_COUNT_TYPE_CL8000", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 CL8000 장비에 데이터 전송수.
        /// </summary>
        public static int AppSendCountCL8000
        {
            get
            {
                // Reads the same START_UP key as AppSendCountTypeCL8000. This property has no
                // setter, so the count can only be changed through that type setting.
                int sendCount = WinAPI.GetInIIntValue("START_UP", "SEND_COUNT_TYPE_CL8000", "0", AppPath.AppConfigFilePath);

                // Maps the stored type to a count. For example, a stored value equal to
                // (int)SettingSendCount.Sum1 gives 10, Sum10 gives 100, Sum01 gives 1, and any
                // other value, including the default 0 when it matches none of them, gives 0.
                switch (sendCount)
                {
                    case (int)SettingSendCount.Sum10:
                        return 100;
                    case (int)SettingSendCount.Sum1:
                        return 10;
                    case (int)SettingSendCount.Sum01:
                        return 1;
                    default:
                        return 0;
                }
            }
            
        }

        /// <summary>
        /// CL 어플리케이션 PLU 이름 바이트 수
        /// </summary>
        public static int AppPLUNameSize
        {
            get
            {
                // PLU name size in bytes, 40 when the key is absent.
                return WinAPI.GetInIIntValue("APP", "PLU_NAME_SIZE", "40", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "PLU_NAME_SIZE", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 데이터 가져오기 시 소숫점 자리수 제한 유무
        /// </summary>
        public static int AppUseDecimalPointOnImport
        {
            get
            {
                // An integer flag that defaults to 0 when the key is missing.
                return WinAPI.GetInIIntValue("APP", "USE_DECIMAL_ON_IMPORT", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "USE_DECIMAL_ON_IMPORT", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 EU 규정 적용 유무
        /// </summary>
        public static int AppApplyEURegulation
        {
            get
            {
                // An integer flag that defaults to 0 when the key is missing.
                return WinAPI.GetInIIntValue("APP", "APPLY_EU_REGULATION", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "APPLY_EU_REGULATION", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 OZ 단위 적용 유무
        /// </summary>
        public static int AppUseOzUnitFixedWeight
        {
            get
            {
                // An integer flag that defaults to 0 when the key is missing.
                return WinAPI.GetInIIntValue("APP", "USE_OZ_UNIT_FIXED_WEIGHT", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "USE_OZ_UNIT_FIXED_WEIGHT", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 물류 유통기 정보 필드 사용 유무
        /// </summary>
        public static int AppUseLogisticsFields
        {
            get
            {
                // An integer flag that defaults to 0 when the key is missing.
                return WinAPI.GetInIIntValue("APP", "USE_LOGISTICS_FIELDS", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "USE_LOGISTICS_FIELDS", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 생고기 관련 필드 사용 유무
        /// </summary>
        public static int AppUseDisclosureMeatPrice
        {
            get
            {
                // GetPLUFieldSchemaByDBName compares this value with SettingOptionOnOff.On for KR.
                // Any other value, including the default 0, takes the branch that restores the
                // Pieces label.
                return WinAPI.GetInIIntValue("APP", "USE_DISCLOSURE_MEAT_PRICE", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "USE_DISCLOSURE_MEAT_PRICE", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 포장 가격 필드 사용 유무
        /// </summary>
        public static int AppUsePackingPrice
        {
            get
            {
                // GetPLUFieldSchemaByDBName compares this value with SettingOptionOnOff.On for JO;
                // any other value takes the branch that restores the Fixed Weight label.
                return WinAPI.GetInIIntValue("APP", "USE_PACKING_PRICE", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "USE_PACKING_PRICE", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 키패드 화면 초기화 유무 (Resize Type: 화면 맨앞으로 (Z 오더를 앞으로) 가져오기 / ReInit Type : 다시 초기화 하기)
        /// </summary>
        public static int AppKeypadResizeType
        {
            get
            {
                // Stored as an integer in the KEYPAD section, 0 when the key is absent.
                return WinAPI.GetInIIntValue("KEYPAD", "KEYPAD_RESIZE_TYPE", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("KEYPAD", "KEYPAD_RESIZE_TYPE", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 외부 네트워크 포함 사용 유무
        /// </summary>
        public static int AppUseIncludeExternalNetwork
        {
            get
            {
                // An integer flag in the APP section under the key EXTERNAL_NETWORK, 0 when the
                // key is absent.
                return WinAPI.GetInIIntValue("APP", "EXTERNAL_NETWORK", "0", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "EXTERNAL_NETWORK", value.ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 디멸터.
        /// </summary>
        public static char AppDelimiter
        {
            get
            {
                // Not stored in the INI file: it is the current culture's decimal separator turned
                // into a char, with '\0' as the fallback for ConvertTo. For example, the separator
                // is '.' under en-US and ',' under de-DE, so the result changes with the thread
                // culture.
                return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ConvertTo<char>('\0');
            }
        }

        /// <summary>
        /// CL 어플리케이션 날짜 형식
        /// </summary>
        public static AppDateTimeFormat.DatePattern AppDateFormat
        {
            get
            {
                // The integer is cast straight to DatePattern, so a stored number that no member
                // has still produces an enum value without a name. The default is 1.
                return (AppDateTimeFormat.DatePattern)WinAPI.GetInIIntValue("APP", "DATE_FORMAT", "1", AppPath.AppConfigFilePath);
            }
            set
            {
                // Saves the numeric value of the pattern, so the getter's cast reads back the same
                // member.
                WinAPI.SetInIValue("APP", "DATE_FORMAT", Convert.ToInt32(value).ToString());
            }
        }

        /// <summary>
        /// CL 어플리케이션 시간 형식
        /// </summary>
        public static AppDateTimeFormat.TimePattern AppTimeFormat
        {
            get
            {
                // Same integer cast as AppDateFormat, with a default of 1.
                return (AppDateTimeFormat.TimePattern)WinAPI.GetInIIntValue("APP", "TIME_FORMAT", "1", AppPath.AppConfigFilePath);
            }
            set
            {
                WinAPI.SetInIValue("APP", "TIME_FORMAT", Convert.ToInt32(value).ToString());
            }
        }


        /// <summary>
        /// CL 어플리케이션 키패드 운영자 모드의 부문 구성 모드 ( 디폴트부문만 지정 / 임의 부문 지정)
        /// </summary>
        public static bool UseDefaultDeptOnly
        {
            get
            {
                // Only a value above 0 counts as true, so 0, a negative number or a missing key
                // all give false.
                return WinAPI.GetInIIntValue("KEYPAD", "USE_DEFAULT_DEPARTMENT_ONLY", "0", AppPath.AppConfigFilePath) > 0;
            }
            set
            {
                // Stored as "1" or "0", both of which the getter's > 0 test reads back correctly.
                WinAPI.SetInIValue("KEYPAD", "USE_DEFAULT_DEPARTMENT_ONLY", value ? "1" : "0");
            }
        }

        /// <summary>
        /// CL 어플리케이션 키패드 사용 모드 CL7200 U 모델 자동 이미지 리사이징 사용 유무.
        /// </summary>
        public static bool UseAutoImageResizing_CL7200_U
        {
            get
            {
                // Same rule as UseDefaultDeptOnly: only an integer above 0 enables it, and the
                // setter writes "1" or "0".
                return WinAPI.GetInIIntValue("KEYPAD", "USE_AUTO_IMAGE_RESIZING_CL7200_U", "0", AppPath.AppConfigFilePath) > 0;
            }
            set
            {
                WinAPI.SetInIValue("KEYPAD", "USE_AUTO_IMAGE_RESIZING_CL7200_U", value ? "1" : "0");
            }
        }

        /// <summary>
        /// Highest allowed number for each kind of data record. These are const values, so any
        /// assembly that uses them compiles the numbers into its own code and must be rebuilt when
        /// one changes.
        /// </summary>
        public static class AppDataNoMax
        {
            /// <summary>
            /// PLU 번호 최대값
            /// URY 99,999, 내수기준 999999
            /// </summary>
            public const int Plu = 999999;
            /// <summary>
            /// 부문 번호 최대값
            /// </summary>
            public const int Dept = 99;
            /// <summary>
            /// 그룹 번호 최대값
            /// </summary>
            public const int Group = 99;
            /// <summary>
            /// 세율 번호 최대값
            /// </summary>
            public const int Tax = 9;
            /// <summary>
            /// 할인 판매 문구 번호 최대값
            /// </summary>
            public const int SaleMsg = 99;
            /// <summary>
            /// 원산지 번호 최대값
            /// </summary>
            public const int Origin = 500;
            /// <summary>
            /// 바코드  번호 최대값
            /// </summary>
            public const int Barcode = 99;
            /// <summary>
            /// 용기 중량 번호 최대값
            /// </summary>
            public const int Tare = 99;
            /// <summary>
            /// 특수 문자  번호 최대값
            /// </summary>
            public const int Symbol = 8;
            /// <summary>
            /// 식재료명 번호 최대값
            /// </summary>
            public const int Ingredient = 9999;
            /// <summary>
            /// 스토어 번호 최대값
            /// </summary>
            public const int Store = 10;
            /// <summary>
            /// 클러크 번호 최대값
            /// </summary>
            public const int Clerk = 95;
            /// <summary>
            /// 스크롤메세지 번호 최대값
            /// </summary>
            public const int ScrollMsg = 9;
            /// <summary>
            /// 재출력 번호 최대값
            /// </summary>
            public const int PriceCorrection = 10;
            /// <summary>
            /// 이력정보/유통이력(개체명) 번호 최대값
            /// </summary>
            public const int KTraceability = 99;
            /// <summary>
            /// 이력정보/유통이력(도축장) 번호 최대값
            /// </summary>
            public const int KSlaught = 9999;
            /// <summary>
            /// 이력정보/유통이력(용도) 번호 최대값
            /// </summary>
            public const int KUse = 99;
            /// <summary>
            /// 이력정보/유통이력(부위) 번호 최대값
            /// </summary>
            public const int KPart = 99;
            /// <summary>
            /// 이력정보/유통이력(등급) 번호 최대값
            /// </summary>
            public const int KGrade = 99;
            /// <summary>
            /// 영양가 번호 최대값
            /// </summary>
            public const int Nutrifact = 500;
            /// <summary>
            /// 수출국 번호 최대값
            /// </summary>
            public const int Country = 999;
            /// <summary>
            /// 추적성 번호 최대값
            /// </summary>
            public const int Traceability = 999;
            /// <summary>
            /// 도축장 번호 최대값
            /// </summary>
            public const int SlaughterHouse = 999;
            /// <summary>
            /// 절단장 번호 최대값
            /// </summary>
            public const int Cuttinghall = 999;
            /// <summary>
            /// 스캐너에서 동작시키는 Macro 번호 최대값
            /// </summary>
            public const int Scanner = 10000;
            /// <summary>
            /// 고객 번호 최대값
            /// </summary>
            public const int Customer = 89;
            /// <summary>
            /// 무비 번호 최대값
            /// </summary>
            public const int Movie = 99;
            /// <summary>
            /// 라벨 캡션 번호 최대값
            /// </summary>
            public const int LabCaption = 10;
            /// <summary>
            /// 라벨 카테고리 번호 최대값
            /// </summary>
            public const int CategoryCode = 99;
            /// <summary>
            /// 슬라이스 쇼 나라별 번호 최대값
            /// </summary>
            public const int SlideShow = 5;
            /// <summary>
            /// TTF 폰트 번호 최대값
            /// </summary>
            public const int TTFFontID = 20;
            /// <summary>
            /// CL8000 파라메타 번호 최대값
            /// </summary>
            public const int Parameter8000 = 9999;
            /// <summary>
            /// 스케일 그룹 번호 최대값
            /// </summary>
            public const int ScaleGroup = 99;
            public const int SparSaleScreenSetting = 1;
        }

        /// <summary>
        /// Lowest allowed record numbers. Only the category code has one here, set to 1.
        /// </summary>
        public static class AppDataNoMin
        {
            /// <summary>
            /// 카테고리 번호 최소값
            /// </summary>
            public const int CategoryCode = 1;
        }
    }
}
