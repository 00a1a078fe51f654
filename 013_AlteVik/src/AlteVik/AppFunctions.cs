/*
 * Shared static helpers for the WinForms screens: numeric key filtering, caption loading from
 * per-category .cap files, conversion between scaled integers and delimited decimal text, SQL
 * quote doubling, rewriting the stored main-database settings, control-tree walks, simple HTML tag
 * handling and local subnet ranges. Caption loading runs through SetCaption, then
 * GetCaptionFileName for the file, then SetControlCaption down the control tree, with
 * SetSubMenuStripCaption for nested menus; each of these lookups uses the form Name as section and
 * the item Name as key. The ...ValueWithDelimiter methods turn an integer and a decimal count into
 * text, and the ConvertPoint... methods read such text back. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

using System.Linq;



namespace AlteVik
{
    /// <summary>
    /// 에플리케이션 내부에서 사용하는 함수]
    /// </summary>
    public static class AppFunctions
    {
        /// <summary>
        /// 숫자 입력 박스에 대한 필터
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="includePoint"></param>
        /// <param name="includeMinus"></param>
        public static void TypingOnlyNumber(object sender, KeyPressEventArgs e, bool includePoint, bool includeMinus)
        {
            // Meant as the body of a KeyPress handler: setting e.Handled drops the key. Digits and
            // control keys such as Backspace pass the first test. A '.' or '-' passes it only when
            // its flag is set, and then faces the extra checks below.
            bool isPermitted = false;

            if (!Char.IsControl(e.KeyChar)
                && !Char.IsDigit(e.KeyChar))
            {
                if(includePoint && e.KeyChar == '.')
                {
                    isPermitted = true;
                }
                if(includeMinus && e.KeyChar == '-')
                {
                    isPermitted = true;
                }

                if(isPermitted == false)
                {
                    e.Handled = true;
                }
            }

            // A point is refused when the box is empty after trimming or already holds a point
            // anywhere in its text. So "12" accepts one '.' to give "12.", and a second '.' is
            // dropped. sender must be a TextBox here, since its Text is read through an as-cast.
            if(includePoint && e.KeyChar == '.')
            {
                if (string.IsNullOrEmpty((sender as TextBox).Text.Trim()) || (sender as TextBox).Text.IndexOf('.') > -1 )
                {
                    e.Handled = true;
                }
            }

            // A minus is refused whenever the box already has any non-blank text, so '-' can only
            // be typed into an empty box, as its first character.
            if(includeMinus && e.KeyChar == '-')
            {
                if (!string.IsNullOrEmpty((sender as TextBox).Text.Trim()) || (sender as TextBox).Text.IndexOf('-') > -1)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// foem의 Caption을 Custom 으로 설정해서 가져온다.
        /// </summary>
        /// <param name="enumCategory"></param>
        /// <param name="frmCurrentForm"></param>
        public static void SetCaption(AppDefines.AppCaptionCategory enumCategory, Form frmCurrentForm)
        {
            // An empty path here means the category has no caption file; see GetCaptionFileName.
            string strCapFileLocation = GetCaptionFileName(enumCategory);
            string strFormName = frmCurrentForm.Name;
            string strFormCaption = string.Empty;

            // The form's own caption is stored under its Name, used as both section and key; an
            // empty result keeps the designer text.
            strFormCaption = WinAPI.GetInIStrValue(strFormName, strFormName, string.Empty, strCapFileLocation);

            if (!string.IsNullOrEmpty(strFormCaption))
            {
                frmCurrentForm.Text = strFormCaption;
            }

            // Only top-level controls are passed in; SetControlCaption descends into containers
            // itself.
            if (!string.IsNullOrEmpty(strCapFileLocation))
            {
                foreach (Control control in frmCurrentForm.Controls)
                {
                    SetControlCaption(strFormName, control, strCapFileLocation);
                }
            }
        }

        /// <summary>
        /// 폼의 카테고리에 맞는 캡션 파일 경로를 반환한다. 카테고리에 맞는 파일이 없으면 빈 문자열을 반환
        /// </summary>
        /// <param name="enumCategory"></param>
        public static string GetCaptionFileName(AppDefines.AppCaptionCategory enumCategory)
        {
            // Several categories share one file, and the value set in the switch is only a base
            // name until the folder and the .cap extension are added below.
            string strCapFileLocation = string.Empty;

            switch (enumCategory)
            {
                case AppDefines.AppCaptionCategory.CommonCaption:
                case AppDefines.AppCaptionCategory.MainFrame:
                case AppDefines.AppCaptionCategory.DBConverterForm:
                case AppDefines.AppCaptionCategory.NewDatabaseForm:
                case AppDefines.AppCaptionCategory.ExcelImportForm:  // export/import
                case AppDefines.AppCaptionCategory.CSVImportForm:
                case AppDefines.AppCaptionCategory.TextImportForm:
                case AppDefines.AppCaptionCategory.ReplaceForm://자재 대체

                case AppDefines.AppCaptionCategory.EditReplaceDataForm:
                case AppDefines.AppCaptionCategory.DirectIngredientEditorForm:
                    strCapFileLocation = "main";
                    break;

                case AppDefines.AppCaptionCategory.PLUForm:

                    strCapFileLocation = "plu";
                    break;

                case AppDefines.AppCaptionCategory.DataMain:
                case AppDefines.AppCaptionCategory.DepartForm:
                case AppDefines.AppCaptionCategory.GroupForm:
                case AppDefines.AppCaptionCategory.TaxForm:
                case AppDefines.AppCaptionCategory.SaleMSGForm:
                case AppDefines.AppCaptionCategory.OriginForm:
                case AppDefines.AppCaptionCategory.BarcodeForm:
                case AppDefines.AppCaptionCategory.TareForm:
                case AppDefines.AppCaptionCategory.SymbolForm:
                case AppDefines.AppCaptionCategory.DiscountForm:
                case AppDefines.AppCaptionCategory.IngredientForm:
                case AppDefines.AppCaptionCategory.NutritionForm:
                case AppDefines.AppCaptionCategory.TraceForm:
                case AppDefines.AppCaptionCategory.CuttingHallForm:
                case AppDefines.AppCaptionCategory.SlaughtForm:
                case AppDefines.AppCaptionCategory.CountryForm:

                case AppDefines.AppCaptionCategory.KTraceForm:
                case AppDefines.AppCaptionCategory.KGradeForm:
                case AppDefines.AppCaptionCategory.KUseForm:
                case AppDefines.AppCaptionCategory.KPartForm:
                case AppDefines.AppCaptionCategory.KSlaughtForm:
                case AppDefines.AppCaptionCategory.DiscountKeyForm:
                case AppDefines.AppCaptionCategory.TTFFontForm:

                    strCapFileLocation = "data";
                    break;
                case AppDefines.AppCaptionCategory.StoreMain:
                case AppDefines.AppCaptionCategory.StoreForm:
                case AppDefines.AppCaptionCategory.CustomerForm:
                case AppDefines.AppCaptionCategory.ScrollMsgForm:
                case AppDefines.AppCaptionCategory.ClerkForm:
                case AppDefines.AppCaptionCategory.ScannerMapForm:
                case AppDefines.AppCaptionCategory.MovieForm:
                case AppDefines.AppCaptionCategory.StorePriceCorrection:
                case AppDefines.AppCaptionCategory.LabelCaptionForm:
                case AppDefines.AppCaptionCategory.CategoryNameForm:
                case AppDefines.AppCaptionCategory.SlideShowForm:
                    strCapFileLocation = "store";
                    break;
                case AppDefines.AppCaptionCategory.KeyPadForm:
                    strCapFileLocation = "key";
                    break;

                case AppDefines.AppCaptionCategory.ReportForm:
                case AppDefines.AppCaptionCategory.ReportData:
                    strCapFileLocation = "report";
                    break;
                case AppDefines.AppCaptionCategory.LabelForm:
                case AppDefines.AppCaptionCategory.LabelField:
                    strCapFileLocation = "label";
                    break;
                case AppDefines.AppCaptionCategory.ScaleSetForm:
                case AppDefines.AppCaptionCategory.MultiDownForm:
                case AppDefines.AppCaptionCategory.ParameterForm:
                case AppDefines.AppCaptionCategory.DateTimeSync:
                case AppDefines.AppCaptionCategory.Parameter8000Form:
                case AppDefines.AppCaptionCategory.SparSaleScreenSettings:
                case AppDefines.AppCaptionCategory.ScaleGroupForm:
                    strCapFileLocation = "scale";
                    break;
                case AppDefines.AppCaptionCategory.ConfigMain:
                case AppDefines.AppCaptionCategory.GeneralSetForm:
                case AppDefines.AppCaptionCategory.PLUFieldSetForm:
                case AppDefines.AppCaptionCategory.DatabaseSetForm:
                case AppDefines.AppCaptionCategory.UserSetForm:
                case AppDefines.AppCaptionCategory.KeypadSetForm:
                case AppDefines.AppCaptionCategory.PLUField:
                case AppDefines.AppCaptionCategory.ConfigUserForm: // config user form 추가
                case AppDefines.AppCaptionCategory.Login:
                    strCapFileLocation = "config";
                    break;
                case AppDefines.AppCaptionCategory.CommManager:
                    strCapFileLocation = "trans";
                    break;

                case AppDefines.AppCaptionCategory.KeypadFunction:
                    strCapFileLocation = "KeypadFunction";
                    break;

                // ID_List and any category not listed fall through with an empty name, which
                // callers treat as having no caption file.
                case AppDefines.AppCaptionCategory.ID_List:
                default:
                    break;
            }
            // Only a non-empty name is turned into a path, so the empty string survives for
            // callers to test. Example: PLUForm gives Path.Combine(AppPath.AppCaptionFolderPath,
            // "plu") + ".cap".
            if (!string.IsNullOrEmpty(strCapFileLocation))
            {
                strCapFileLocation = string.Format("{0}.cap", Path.Combine(AppPath.AppCaptionFolderPath, strCapFileLocation));
            }
            return strCapFileLocation;
        }

        /// <summary>
        /// subitem 호출때문에 예외로 뻬서 함수 따로 빼둠
        /// </summary>
        /// <param name="strFormName"></param>
        /// <param name="ctrlMenuStrip"></param>
        /// <param name="strCapFileLocation"></param>
        private static void SetSubMenuStripCaption(string strFormName, ToolStripMenuItem ctrlMenuStrip, string strCapFileLocation)
        {
            // Items that are not ToolStripMenuItem, such as separators, yield null from the
            // as-cast and are skipped.
            ToolStripMenuItem subControl;
            string strControlName = string.Empty;

            for (int index = 0; index < ctrlMenuStrip.DropDownItems.Count; index++)
            {
                subControl = ctrlMenuStrip.DropDownItems[index] as ToolStripMenuItem;

                if (subControl != null)
                {
                    // An item with its own drop-down is only recursed into; its own text is not
                    // looked up here, unlike leaf items. Top-level items get theirs in
                    // SetControlCaption.
                    if (subControl.HasDropDownItems)
                    {
                        SetSubMenuStripCaption(strFormName, subControl, strCapFileLocation);
                    }
                    else
                    {
                        // The lookup section is the form Name and the key is the item Name, the
                        // same scheme SetCaption uses for controls.
                        strControlName = WinAPI.GetInIStrValue(strFormName, subControl.Name, string.Empty, strCapFileLocation);

                        if (!string.IsNullOrEmpty(strControlName))
                        {
                            subControl.Text = strControlName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 각 폼의 컨트롤을 돌면서 필요하면 subcontrol도 검사하면서 캡션 변경
        /// </summary>
        /// <param name="strFormName"></param>
        /// <param name="ctrlControl"></param>
        /// <param name="strCapFileLocation"></param>
        private static void SetControlCaption(string strFormName, Control ctrlControl, string strCapFileLocation)
        {
            string strControlName = string.Empty;

            // The type test is exact, so a class derived from Panel or from any of these
            // containers is not descended into; it still gets its own caption from the lookup at
            // the end. Recursion allows any nesting depth.
            if (ctrlControl.GetType() == typeof(Panel) || ctrlControl.GetType() == typeof(GroupBox) || ctrlControl.GetType() == typeof(TableLayoutPanel) || ctrlControl.GetType() == typeof(TabControl) || ctrlControl.GetType() == typeof(TabPage) || ctrlControl.GetType() == typeof(SplitContainer) || ctrlControl.GetType() == typeof(SplitterPanel))
            {
                foreach (Control subControl in ctrlControl.Controls)
                {
                    SetControlCaption(strFormName, subControl, strCapFileLocation);
                }
            }
            else if (ctrlControl.GetType() == typeof(ToolStrip))
            {
                // ToolStrip items are captioned one level deep only; drop-downs under a ToolStrip
                // button are not visited.
                foreach (ToolStripItem menuStrip in (ctrlControl as ToolStrip).Items)
                {
                    strControlName = WinAPI.GetInIStrValue(strFormName, menuStrip.Name, string.Empty, strCapFileLocation);

                    if (!string.IsNullOrEmpty(strControlName))
                    {
                        menuStrip.Text = strControlName;
                    }
                }
            }
            else if (ctrlControl.GetType() == typeof(MenuStrip))
            {
                // The foreach casts every top-level item to ToolStripMenuItem, so a MenuStrip is
                // expected to hold only that item type at its top level.
                foreach (ToolStripMenuItem menuStrip in (ctrlControl as MenuStrip).Items)
                {
                    // Nested menus are filled first, and then the top-level item's own text is
                    // looked up as well.
                    if (menuStrip.HasDropDownItems)
                    {
                        SetSubMenuStripCaption(strFormName, menuStrip, strCapFileLocation);
                    }

                    strControlName = WinAPI.GetInIStrValue(strFormName, menuStrip.Name, string.Empty, strCapFileLocation);

                    if (!string.IsNullOrEmpty(strControlName))
                    {
                        menuStrip.Text = strControlName;
                    }
                }
            }
            else if (ctrlControl is TreeView)
            {
                // Unlike the container test, 'is' also matches TreeView subclasses. Only root
                // nodes and their direct children are captioned, and deeper nodes keep their text.
                // Nodes are looked up by their Name, not their Text.
                foreach (TreeNode node in (ctrlControl as TreeView).Nodes)
                {
                    // Set Nodes Level 1 Caption
                    foreach (TreeNode subNode in node.Nodes)
                    {
                        strControlName = WinAPI.GetInIStrValue(strFormName, subNode.Name, string.Empty, strCapFileLocation);

                        if (!string.IsNullOrEmpty(strControlName))
                        {
                            subNode.Text = strControlName;
                        }
                    }

                    // Set Root Node Caption
                    strControlName = WinAPI.GetInIStrValue(strFormName, node.Name, string.Empty, strCapFileLocation);

                    if (!string.IsNullOrEmpty(strControlName))
                    {
                        node.Text = strControlName;
                    }
                }
            }

            // Every control that reaches here, containers included, also gets its own caption by
            // Name; a missing key leaves Text unchanged.
            strControlName = WinAPI.GetInIStrValue(strFormName, ctrlControl.Name, string.Empty, strCapFileLocation);

            if (!string.IsNullOrEmpty(strControlName))
            {
                ctrlControl.Text = strControlName;
            }
        }

        /// <summary>
        /// view에서 사용하는 캡션 처리 함수
        /// </summary>
        /// <param name="enumCategory"></param>
        /// <param name="strKey"></param>
        /// <param name="strDefault"></param>
        /// <returns></returns>
        public static string GetCaption(AppDefines.AppCaptionCategory enumCategory, String strKey, String strDefault)
        {
            // Unlike SetCaption, the section here is the category's enum name, not a form name,
            // and strDefault is handed to the INI lookup as its fallback.
            string strResult = WinAPI.GetInIStrValue(enumCategory.ToString(), strKey, strDefault, GetCaptionFileName(enumCategory));
                   
            return strResult;
        }

        /// <summary>
        /// 값에 소수점이 있는지 확인한다.
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool IsPointedValue(string strValue, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            bool IsPointed = false;
            // The enum's numeric value is used as the character code of the delimiter.
            char defineChar = Convert.ToChar(delimiter);
            // A null strValue throws. The delimiter may sit at any position, so "-.5" and "5."
            // both report true.
            if (strValue.Contains(defineChar))
            {
                IsPointed = true;
            }
            return IsPointed;
        }

        /// <summary>
        /// 전달된 문자열을 DB에 저장할 수 있도록 (')문자를 ('')로 변환한다.
        /// </summary>
        /// <param name="strOriginText"></param>
        /// <returns></returns>
        public static string ReplaceQutationForDB(string strOriginText)
        {
            // Doubles each single quote so the text can sit inside a quoted SQL literal: O'Neil
            // becomes O''Neil. A null argument throws.
            return strOriginText.Replace("'", "''");
        }

        /// <summary>
        /// Formats a scaled integer as decimal text by inserting the delimiter nDecimal digits from
        /// the right. Examples with '.': 1234 with 2 gives "12.34", 5 with 3 gives "0.005", and
        /// 1234 with 0 gives "1234". The sign is taken off first and put back at the end, so -5
        /// with 1 gives "-0.5". int.MinValue makes Math.Abs throw OverflowException.
        /// </summary>
        public static string ConvertValueWithDelimiter(int nValue, int nDecimal = 1, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            string strResult = string.Empty;
            string tempDel;
            bool IsMinus = false;
            char defineChar = Convert.ToChar(delimiter);

            if (nValue < 0)
            {
                IsMinus = true;
            }

            strResult = Math.Abs(nValue).ToString();

            if (nDecimal > 0)
            {
                // When there are more digits than decimals, the delimiter fits inside the digits:
                // 1234 with 2 becomes "12" + "." + "34".
                if (strResult.Length > nDecimal)
                {
                    strResult = strResult.Insert(strResult.Length - nDecimal, defineChar.ToString());
                }
                else
                {
                    // Otherwise a "0" plus delimiter prefix is built and padded with zeros up to
                    // nDecimal digits: 5 with 3 gives "0." + "00" + "5".
                    tempDel = string.Format("0{0}", defineChar);

                    for (int index = 0; index < nDecimal - strResult.Length; index++)
                    {
                        tempDel += "0";
                    }

                    strResult = tempDel + strResult;
                }
            }

            if (IsMinus)
            {
                strResult = string.Format("-{0}", strResult);
            }
            return strResult;
        }

        /// <summary>
        /// Same steps as the enum overload, with the delimiter passed directly as a character. In
        /// this overload the delimiter comes before nDecimal in the parameter list.
        /// </summary>
        public static string ConvertValueWithDelimiter(int nValue, char cDelimiter, int nDecimal = 1)
        {
            string strResult = string.Empty;
            string tempDel;
            bool IsMinus = false;
            char defineChar = cDelimiter;

            if (nValue < 0)
            {
                IsMinus = true;
            }

            strResult = Math.Abs(nValue).ToString();

            if (nDecimal > 0)
            {
                if (strResult.Length > nDecimal)
                {
                    strResult = strResult.Insert(strResult.Length - nDecimal, defineChar.ToString());
                }
                else
                {
                    tempDel = string.Format("0{0}", defineChar);

                    for (int index = 0; index < nDecimal - strResult.Length; index++)
                    {
                        tempDel += "0";
                    }

                    strResult = tempDel + strResult;
                }
            }

            if (IsMinus)
            {
                strResult = string.Format("-{0}", strResult);
            }
            return strResult;
        }

        /// <summary>
        /// Same formatting as ConvertValueWithDelimiter, applied to price values: 1999 with 2
        /// decimals gives "19.99".
        /// </summary>
        public static string ConvertPriceValueWithDelimiter(int nValue, int nDecimal = 1, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            string strResult = string.Empty;
            string tempDel;
            bool IsMinus = false;
            char defineChar = Convert.ToChar(delimiter);

            if (nValue < 0)
            {
                IsMinus = true;
            }

            strResult = Math.Abs(nValue).ToString();

            if (nDecimal > 0)
            {
                if (strResult.Length > nDecimal)
                {
                    strResult = strResult.Insert(strResult.Length - nDecimal, defineChar.ToString());
                }
                else
                {
                    tempDel = string.Format("0{0}", defineChar);

                    for (int index = 0; index < nDecimal - strResult.Length; index++)
                    {
                        tempDel += "0";
                    }

                    strResult = tempDel + strResult;
                }
            }

            if (IsMinus)
            {
                strResult = string.Format("-{0}", strResult);
            }
            return strResult;
        }

        /// <summary>
        /// Character-delimiter form of the price formatter, with the same steps and results as
        /// ConvertValueWithDelimiter(int, char, int).
        /// </summary>
        public static string ConvertPriceValueWithDelimiter(int nValue, char cDelimiter, int nDecimal = 1)
        {
            string strResult = string.Empty;
            string tempDel;
            bool IsMinus = false;
            char defineChar = cDelimiter;

            if (nValue < 0)
            {
                IsMinus = true;
            }

            strResult = Math.Abs(nValue).ToString();

            if (nDecimal > 0)
            {
                if (strResult.Length > nDecimal)
                {
                    strResult = strResult.Insert(strResult.Length - nDecimal, defineChar.ToString());
                }
                else
                {
                    tempDel = string.Format("0{0}", defineChar);

                    for (int index = 0; index < nDecimal - strResult.Length; index++)
                    {
                        tempDel += "0";
                    }

                    strResult = tempDel + strResult;
                }
            }

            if (IsMinus)
            {
                strResult = string.Format("-{0}", strResult);
            }
            return strResult;
        }

        /// <summary>
        /// Same formatting, applied to weight values: 1500 with 3 decimals gives "1.500", and 25
        /// with 3 gives "0.025".
        /// </summary>
        public static string ConvertWeightValueWithDelimiter(int nValue, int nDecimal = 1, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            string strResult = string.Empty;
            string tempDel;
            bool IsMinus = false;
            char defineChar = Convert.ToChar(delimiter);

            if (nValue < 0)
            {
                IsMinus = true;
            }

            strResult = Math.Abs(nValue).ToString();

            if (nDecimal > 0)
            {
                if (strResult.Length > nDecimal)
                {
                    strResult = strResult.Insert(strResult.Length - nDecimal, defineChar.ToString());
                }
                else
                {
                    tempDel = string.Format("0{0}", defineChar);

                    for (int index = 0; index < nDecimal - strResult.Length; index++)
                    {
                        tempDel += "0";
                    }

                    strResult = tempDel + strResult;
                }
            }

            if (IsMinus)
            {
                strResult = string.Format("-{0}", strResult);
            }
            return strResult;
        }

        /// <summary>
        /// Character-delimiter form of the weight formatter; it gives the same results as the other
        /// overloads for equal inputs.
        /// </summary>
        public static string ConvertWeightValueWithDelimiter(int nValue, char cDelimiter, int nDecimal = 1)
        {
            string strResult = string.Empty;
            string tempDel;
            bool IsMinus = false;
            char defineChar = cDelimiter;

            if (nValue < 0)
            {
                IsMinus = true;
            }

            strResult = Math.Abs(nValue).ToString();

            if (nDecimal > 0)
            {
                if (strResult.Length > nDecimal)
                {
                    strResult = strResult.Insert(strResult.Length - nDecimal, defineChar.ToString());
                }
                else
                {
                    tempDel = string.Format("0{0}", defineChar);

                    for (int index = 0; index < nDecimal - strResult.Length; index++)
                    {
                        tempDel += "0";
                    }

                    strResult = tempDel + strResult;
                }
            }

            if (IsMinus)
            {
                strResult = string.Format("-{0}", strResult);
            }
            return strResult;
        }

        /// <summary>
        /// Builds the delimited text first and then parses it back, so 1234 with 2 decimals becomes
        /// 12.34f.
        /// </summary>
        public static float ConvertWithDelimeterToSingle(int nVale, int nDecimal = 1, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            float returnValue;
            // Parsing treats the delimiter as the decimal separator, independent of the current
            // culture. If the text cannot be parsed, 0 is returned.
            returnValue = float.TryParse(ConvertValueWithDelimiter(nVale, nDecimal, delimiter), NumberStyles.Float, new NumberFormatInfo { NumberDecimalSeparator = Convert.ToChar(delimiter).ToString() }, out returnValue) ? returnValue : 0.0f;
            return returnValue;
        }

        /// <summary>
        /// Character-delimiter form; the same character is used both to format and as the parse
        /// decimal separator, so the two always agree.
        /// </summary>
        public static float ConvertWithDelimeterToSingle(int nVale, char cDelimiter, int nDecimal = 1)
        {
            float returnValue;
            returnValue = float.TryParse(ConvertValueWithDelimiter(nVale, cDelimiter, nDecimal), NumberStyles.Float, new NumberFormatInfo { NumberDecimalSeparator = cDelimiter.ToString() }, out returnValue) ? returnValue : 0.0f;
            return returnValue;
        }

        /// <summary>
        /// Same round trip into a double: -125 with 1 decimal formats to "-12.5" and parses to
        /// -12.5; a failed parse yields 0.0.
        /// </summary>
        public static double ConvertIntWithDelimiterToDouble(int nValue, int nDecimal = 1, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            double convertVll;
            convertVll = double.TryParse(ConvertValueWithDelimiter(nValue, nDecimal, delimiter), NumberStyles.Float, new NumberFormatInfo { NumberDecimalSeparator = Convert.ToChar(delimiter).ToString() }, out convertVll) ? convertVll : 0.0;
            return convertVll;
        }

        /// <summary>
        /// Character-delimiter form of the double conversion, with the same character used for
        /// formatting and parsing.
        /// </summary>
        public static double ConvertIntWithDelimiterToDouble(int nValue, char cDelimiter, int nDecimal = 1)
        {
            double convertVll;
            convertVll = double.TryParse(ConvertValueWithDelimiter(nValue, cDelimiter, nDecimal), NumberStyles.Float, new NumberFormatInfo { NumberDecimalSeparator = cDelimiter.ToString() }, out convertVll) ? convertVll : 0.0;
            return convertVll;
        }

        /// <summary>
        /// Reads delimited text back into a scaled integer by dropping the sign and every
        /// delimiter, parsing the digits and restoring the sign. The scale equals the number of
        /// digits written after the delimiter: "12.34" gives 1234, "12.3" gives 123 and "12.30"
        /// gives 1230. Callers must therefore supply text with the expected decimal count.
        /// </summary>
        public static int ConvertPointNumberWithDelimiterToScale(string strValue, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            int nPointedVal = 0;
            string strDelimiter = string.Empty;
            int pointValue = 0;
            bool IsMinus = false;
            char cDelimiter = Convert.ToChar(delimiter);

            // Null or empty text yields 0 without parsing.
            if (string.IsNullOrEmpty(strValue))
            {
                return nPointedVal;
            }

            // A minus anywhere in the text makes the result negative, and every minus is removed
            // before parsing.
            if (strValue.Contains('-'))
            {
                IsMinus = true;
                strValue = strValue.Replace("-", "");
            }

            strDelimiter = string.Format("{0}", (char)(int)delimiter);

            // Convert.ToInt32 throws FormatException on other characters such as letters or a
            // different separator, and OverflowException beyond the int range.
            pointValue = Convert.ToInt32(strValue.Replace(strDelimiter, ""));

            if (IsMinus)
            {
                nPointedVal = pointValue * (-1);
            }
            else
            {
                nPointedVal = pointValue;
            }

            return nPointedVal;
        }

        /// <summary>
        /// Same as the enum overload, with the delimiter passed as a character: "-0.05" with '.'
        /// gives -5.
        /// </summary>
        public static int ConvertPointNumberWithDelimiterToScale(string strValue, char cDelimiter)
        {
            int nPointedVal = 0;
            string strDelimiter = string.Empty;
            int pointValue = 0;
            bool IsMinus = false;
            char delimiter = cDelimiter;

            if (string.IsNullOrEmpty(strValue))
            {
                return nPointedVal;
            }

            if (strValue.Contains('-'))
            {
                IsMinus = true;
                strValue = strValue.Replace("-", "");
            }

            strDelimiter = string.Format("{0}", delimiter);

            pointValue = Convert.ToInt32(strValue.Replace(strDelimiter, ""));

            if (IsMinus)
            {
                nPointedVal = pointValue * (-1);
            }
            else
            {
                nPointedVal = pointValue;
            }

            return nPointedVal;
        }

        /// <summary>
        /// Text form of the reverse conversion. The delimiters are removed and the digits are
        /// printed again through int, so leading zeros drop: "0.05" gives "5" and "12.34" gives
        /// "1234". Null or empty input returns an empty string.
        /// </summary>
        public static string ConvertPointStringWithDelimiterToScale(string strValue, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            string strPointedVal = string.Empty;
            string strDelimiter = string.Empty;
            int pointValue = 0;
            bool IsMinus = false;
            char cDelimiter = Convert.ToChar(delimiter);

            if (string.IsNullOrEmpty(strValue))
            {
                return strPointedVal;
            }

            if (strValue.Contains('-'))
            {
                IsMinus = true;
                strValue.Replace("-", "");
            }

            strDelimiter = string.Format("{0}", (char)(int)delimiter);

            // The integer parse is what normalises the digits; text that is not an integer once
            // the delimiter is removed throws FormatException.
            pointValue = Convert.ToInt32(strValue.Replace(strDelimiter, ""));

            strPointedVal = Convert.ToString(pointValue);

            return strPointedVal;
        }

        /// <summary>
        /// Character-delimiter form of the text conversion, with the same results.
        /// </summary>
        public static string ConvertPointStringWithDelimiterToScale(string strValue, char cDelimiter)
        {
            string strPointedVal = string.Empty;
            string strDelimiter = string.Empty;
            int pointValue = 0;
            bool IsMinus = false;
            char delimiter = cDelimiter;

            if (string.IsNullOrEmpty(strValue))
            {
                return strPointedVal;
            }

            if (strValue.Contains('-'))
            {
                IsMinus = true;
                strValue.Replace("-", "");
            }

            strDelimiter = string.Format("{0}", delimiter);

            pointValue = Convert.ToInt32(strValue.Replace(strDelimiter, ""));

            strPointedVal = Convert.ToString(pointValue);

            return strPointedVal;
        }

        /// <summary>
        /// Scales a decimal up to its integer form: 12.345 with 2 decimals gives 1234.5, which the
        /// uint cast truncates to 1234. With 0 decimals the fraction is simply cut off. A result of
        /// -1 or below, or above uint.MaxValue, throws OverflowException, because decimal-to-uint
        /// casts are range checked. The delimiter parameter does not affect the result.
        /// </summary>
        public static uint ConvertPriceValueToScale(decimal nDecValue, int nDecimal = 0, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            uint val = 0;

            if (nDecimal == 0)
            {
                val = (uint)nDecValue;
            }
            else
            {
                val = (uint)(nDecValue * (decimal)Math.Pow(10, nDecimal));
            }
            return val;
        }

        /// <summary>
        /// Same scaling for weights: 1.5 with 3 decimals gives 1500.
        /// </summary>
        public static uint ConvertWeightValueToScale(decimal nDecValue, int nDecimal = 0, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            uint val = 0;

            if (nDecimal == 0)
            {
                val = (uint)nDecValue;
            }
            else
            {
                val = (uint)(nDecValue * (decimal)Math.Pow(10, nDecimal));
            }
            return val;
        }

        /// <summary>
        /// Same scaling for percentages: 7.25 with 2 decimals gives 725.
        /// </summary>
        public static uint ConvertPercentValueToScale(decimal nDecValue, int nDecimal = 0, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            uint val = 0;

            if (nDecimal == 0)
            {
                val = (uint)nDecValue;
            }
            else
            {
                val = (uint)(nDecValue * (decimal)Math.Pow(10, nDecimal));
            }
            return val;
        }

        /// <summary>
        /// Reverse of ConvertPriceValueToScale: 1234 with 2 decimals gives 12.34.
        /// </summary>
        public static decimal ConvertPriceValueFromScale(decimal nDecValue, int nDecimal = 0, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            decimal val = 0M;

            if (nDecimal == 0)
            {
                // With no decimals the value passes through uint, so any fraction is dropped and a
                // value of -1 or below throws OverflowException.
                val = (uint)nDecValue;
            }
            else
            {
                // Math.Pow returns a double that is cast to decimal; for whole powers of ten such
                // as 100 the divisor is exact.
                val = (decimal)(nDecValue / (decimal)(Math.Pow(10, nDecimal)));
            }
            return val;
        }

        /// <summary>
        /// Weight form of the reverse scaling: 1500 with 3 decimals gives 1.5.
        /// </summary>
        public static decimal ConvertWeightValueFromScale(decimal nDecValue, int nDecimal = 0, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            decimal val = 0M;

            if (nDecimal == 0)
            {
                val = (uint)nDecValue;
            }
            else
            {
                val = (decimal)(nDecValue / (decimal)(Math.Pow(10, nDecimal)));
            }
            return val;
        }

        /// <summary>
        /// Percent form of the reverse scaling: 725 with 2 decimals gives 7.25.
        /// </summary>
        public static decimal ConvertPercentValueFromScale(decimal nDecValue, int nDecimal = 0, AppDefines.AppDelimiter delimiter = AppDefines.AppDelimiter.Period)
        {
            decimal val = 0;

            if (nDecimal == 0)
            {
                val = (uint)nDecValue;
            }
            else
            {
                val = (decimal)(nDecValue / (decimal)(Math.Pow(10, nDecimal)));
            }
            return val;
        }

        /// <summary>
        /// True only when the text is non-empty and every character passes Char.IsNumber, which
        /// also accepts Unicode numerals beyond 0-9. An empty string gives false because the loop
        /// never runs, and null throws.
        /// </summary>
        public static bool CheckIsDigit(string strText)
        {
            bool IsDigitVal = false;

            for (int index = 0; index < strText.Length; index++)
            {
                if (Char.IsNumber(strText, index))
                {
                    IsDigitVal = true;
                }
                else
                {
                    IsDigitVal = false;
                    break;
                }
            }
            return IsDigitVal;
        }

        /// <summary>
        /// Like CheckIsDigit, but it also accepts strPoint, compared one character at a time, so a
        /// strPoint longer than one character never matches. Any number of points is allowed:
        /// "1.2.3" and "." both give true, while "" gives false.
        /// </summary>
        public static bool CheckIsNumber(string strText, string strPoint = ".")
        {
            bool IsNumberVal = false;

            for (int index = 0; index < strText.Length; index++)
            {
                if (Char.IsNumber(strText, index))
                {
                    IsNumberVal = true;
                }
                else if (strPoint.Equals(strText.Substring(index, 1)))
                {
                    IsNumberVal = true;
                }
                else
                {
                    IsNumberVal = false;
                    break;
                }
            }
            return IsNumberVal;
        }


        /// <summary>
        /// Replaces the stored main-database settings in the config database's DB_INFO table with
        /// one row built from the arguments. Returns true only when the Access insert succeeds.
        /// </summary>
        public static bool SetMainDBInfo(byte nDbType, string strDataSource, string strUserPassword)
        {
            bool blReturn = false;
            int nDBCon = 0;
            int nRtn = 0;

            string strSql = string.Empty;

            DBManager.CDBManager objDbCon = new DBManager.CDBManager();

            // Only the Access type has an insert statement below; for the other types the stored
            // settings are kept and false is returned.
            if (nDbType != (byte)AppDefines.AppDBType.MDB)
            {
                return blReturn;
            }

            // The delete and the insert run as two separate commands, so when the insert fails
            // DB_INFO is left with no rows.
            strSql = "delete * from DB_INFO";
            // The config database is always opened as an OLE DB Access file, whatever nDbType
            // names. If it fails to open, a message box is shown and false is returned.
            if (objDbCon.OpenDB((byte)AppDefines.AppDBConnectionType.OleDB, (byte)AppDefines.AppDBType.MDB, AppDatabase.ConfigDBConnectString, out nDBCon) == (byte)AppDefines.ReturnValue.en_SUCCESS)
            {
                nRtn = objDbCon.ExcuteCmdByQuery(nDBCon, strSql);
                if (nRtn == (byte)AppDefines.ReturnValue.en_SUCCESS)
                {
                    // Only the Access type builds an insert statement; the other types returned above.
                    switch (nDbType)
                    {
                        case (byte)AppDefines.AppDBType.MDB:
                            strSql = "insert into DB_INFO (DB_TYPE, DB_CONNECTION_TYPE, OLE_DATA_SOURCE, OLE_PROVIDER, DB_PASSWORD) values ({0}, {1}, '{2}', '{3}', '{4}')";
                            // The data source and password are quote-doubled, and null is stored
                            // as an empty string; the type codes are written unquoted as numbers.
                            strSql = string.Format(strSql, nDbType, (byte)AppDefines.AppDBConnectionType.OleDB, ReplaceQutationForDB(strDataSource ?? string.Empty), "Microsoft.Jet.OLEDB.4.0", ReplaceQutationForDB(strUserPassword ?? string.Empty));
                            break;
                        case (byte)AppDefines.AppDBType.MSSQL:
                            ;break;
                        case (byte)AppDefines.AppDBType.MySQL:
                            ;break;

                        case (byte)AppDefines.AppDBType.en_POSTGRE:
                            ;break;
                    }

                    nRtn = objDbCon.ExcuteCmdByQuery(nDBCon, strSql);

                    // The connection is closed after the insert whether or not the insert
                    // succeeded.
                    objDbCon.CloseDB(nDBCon);

                    if (nRtn == (byte)AppDefines.ReturnValue.en_SUCCESS)
                    {
                        blReturn = true;
                    }
                }
            }
            else
            {
                MessageBox.Show("Config DB Open Fail");
            }
            return blReturn;
        }
        
        /// <summary>
        /// Extension that yields every descendant depth-first, with each control coming after all
        /// of its own descendants: a form holding a Panel with a TextBox yields the TextBox, then
        /// the Panel. It is lazy, so the control tree is read while the caller enumerates.
        /// </summary>
        public static IEnumerable<Control> GetAllSubControl(this Control.ControlCollection controls)
        {
            foreach(Control subControl in controls)
            {
                foreach(Control subControl2 in GetAllSubControl(subControl.Controls))
                {
                    yield return subControl2;
                }
                yield return subControl;
            }
        }

        public static void SetRTLToAllControl(Control.ControlCollection controls)
        {
            // The whole tree is copied into a list before any property is changed.
            List<Control> subControl = new List<Control>(GetAllSubControl(controls));
            Type objType;

            foreach(Control control in subControl)
            {
                objType = control.GetType();

                // NumericUpDown must match exactly, while subclasses of TextBox and ComboBox are
                // also covered by the 'is' tests; other controls are left as they are.
                if(objType == typeof(TextBox) || objType == typeof(ComboBox) || objType == typeof(NumericUpDown)
                    || control is ComboBox || control is TextBox)
                {
                    control.RightToLeft = RightToLeft.Yes;
                }
            }
        }

        /// <summary>
        /// No escaping is done: WrapHtmlTag("b", "x") returns "&lt;b&gt;x&lt;/b&gt;", with tag and
        /// content inserted as given.
        /// </summary>
        public static String WrapHtmlTag(String strTag, String strContent)
        {
            string strOpenTag = "<" + strTag + ">";
            string strCloseTag = "</" + strTag + ">";

            return strOpenTag + strContent + strCloseTag;
        }

        /// <summary>
        /// First removes every run from '&lt;' to the next '&gt;', then deletes lines that hold
        /// only whitespace. Example: "&lt;p&gt;Hi&lt;/p&gt;\n&lt;br&gt;\n" becomes "Hi\n\n" and
        /// then "Hi\n".
        /// </summary>
        public static string StripHtmlTag(string strHtml)
        {
             return System.Text.RegularExpressions.Regex.Replace(
              System.Text.RegularExpressions.Regex.Replace(strHtml, @"<[^>]*>", string.Empty), @"^\s*$\n", string.Empty,
              System.Text.RegularExpressions.RegexOptions.Multiline);
        }

        public static void GetMyNetworkArea(out int nStartOctet, out int nEndOctet)
        {
            string strIP, strSubNet;
            int nHostNumber = 254;
            AppFunctions.GetIPAndSubNetMask(out strIP, out strSubNet);

            nHostNumber = AppFunctions.ApplySubNettingHost(strSubNet);

            string[] myIPArr = strIP.Split('.');

            nStartOctet = 1;
            nEndOctet = 254;

            // The address is split on '.', so the first address from GetIPAndSubNetMask is
            // expected in IPv4 dotted form with four parts.
            int nMyLastOctet = Convert.ToInt32(myIPArr[3]);

            if (nHostNumber < 254)
            {
                FindMyNetworkArea(nHostNumber, nMyLastOctet, out nStartOctet, out nEndOctet);
            }      
        }

        /// <summary>
        /// Cuts 0 to 255 into 256 / n blocks, each n addresses wide, finds the block holding the
        /// machine's last octet and returns it without its first and last addresses. Example with n
        /// = 64 and last octet 70: the blocks are 0-63, 64-127, 128-191 and 192-255; 70 falls in
        /// 64-127, giving 65 to 126.
        /// </summary>
        private static void FindMyNetworkArea(int nHostCntEachNetwork, int nMyIPLastOctet, out int nStartOctet, out int nEndOctet)
        {
            int nSize = 256 / nHostCntEachNetwork;
            int[] nAreaStart = new int[nSize];
            int[] nAreaEnd = new int[nSize];

            initAreaData(ref nAreaStart, ref nAreaEnd);

            for (int i = 0; i < nAreaStart.Length; i++)
            {
                nAreaStart[i] = i * (nHostCntEachNetwork);
                nAreaEnd[i] = nAreaStart[i] + (nHostCntEachNetwork - 1);
            }

            int index = GetMyNetworkAreaIndex(nAreaStart, nAreaEnd, nMyIPLastOctet);
            // The +1 and -1 skip the block's network and broadcast addresses.
            nStartOctet = nAreaStart[index] + 1;
            nEndOctet = nAreaEnd[index] - 1;
        }

        private static int GetMyNetworkAreaIndex(int[] nAreaStart, int[] nAreaEnd, int nMyIPLastOctet)
        {
            for(int i = 0; i < nAreaStart.Length; i++)
            {
                if(nMyIPLastOctet >= nAreaStart[i] && nMyIPLastOctet <= nAreaEnd[i])
                {
                    return i;
                }
            }

            // A last octet outside every block falls back to the first block.
            return 0;
        }

        /// <summary>
        /// Queries WMI for IP-enabled adapters and takes the first entry of each adapter's
        /// IPAddress and IPSubnet arrays. Each adapter overwrites the previous values, so with
        /// several adapters the last one enumerated wins; with none, both outputs stay empty.
        /// </summary>
        public static void GetIPAndSubNetMask(out string strIP, out string strSubNet)
        {
            System.Management.ManagementObjectSearcher mobjSearch =
     new System.Management.ManagementObjectSearcher
         ("select * from Win32_NetworkAdapterConfiguration where IPEnabled = 'True'");

            strIP = "";
            strSubNet = "";

            foreach (System.Management.ManagementObject mobjMO in mobjSearch.Get())
            {
                strIP = ((string[])mobjMO["IPAddress"])[0];
                strSubNet = ((string[])mobjMO["IPSubnet"])[0];
            }
        }

        private static int ApplySubNettingHost(string strSubNet)
        {
            int nHost = 0;
            string[] octets = strSubNet.Split('.');

            for (int index = 0; index < octets.Length; index++)
            {
                if (octets[index] == "255")
                {
                    continue;
                }

                if (octets[index] != "0" && index == octets.Length - 1)
                {
                    nHost = GetSubNettingHost(octets[index]);
                }
                else
                {
                    nHost = 255;
                }
            }

            return nHost;
        }

        // 4번째 옥텟 계산
        private static int GetSubNettingHost(string octet)
        {
            // The octet is written in binary without leading zeros, and the first 0 bit, at index
            // i, gives 2 to the power (length - i). For 192, "11000000" has its first 0 at index
            // 2, so the count is 2^6 = 64; for 128 it is 2^7 = 128. With no 0 bit the result stays
            // 0.
            char[] chArr = Convert.ToString(Convert.ToInt32(octet), 2).ToCharArray();
            int nHost = 0;

            for (int i = 0; i < chArr.Length; i++)
            {
                if (chArr[i] == '0')
                {
                    nHost = Convert.ToInt32(Math.Pow(2, chArr.Length - i));
                    break;
                }
            }

            return nHost;
        }

        /// <summary>
        /// Sets every entry of both arrays to 0; nAreaEnd must be at least as long as nAreaStart.
        /// </summary>
        private static void initAreaData(ref int[] nAreaStart, ref int[] nAreaEnd)
        {
            for (int i = 0; i < nAreaStart.Length; i++)
            {
                nAreaStart[i] = 0;
                nAreaEnd[i] = 0;
            }
        }
    }
}
