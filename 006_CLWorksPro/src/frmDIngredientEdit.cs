using System;
using System.Text;
using System.Windows.Forms;
using AlteVik;
using DBManager;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public partial class frmDIngredientEdit : Form
    {
        /// <summary>
        /// Byte length already used by other text, set only by the foreign-nation constructor. It
        /// stays 0 for the Korea constructor, so the whole maximum goes to this box.
        /// </summary>
        private int m_nDirectIngredientLength;
        private int m_nMaxLength;

        /// <summary>
        /// Direct Ingredient Text
        /// </summary>
        public string m_strDirectIngredientStringValue
        {
            // Returns the live text box content, which holds the edited value after the dialog
            // closes with OK.
            get { return txtDirectIngredient.Text; }
        }

        /// <summary>
        /// Direct Ingredient Text in Data Grid View
        /// </summary>
        public string m_strDirectIngredient = string.Empty;

        /// <summary>
        /// Character code 12 is the form feed inserted as the page separator.
        /// </summary>
        private int formFeed = 12;

        /// <summary>
        /// Use When Direct Ingredient ( Korea )
        /// </summary>
        /// <param name="strDirectIngredientText">Direct Ingredient Text in Data Grid View</param>
        public frmDIngredientEdit(int nCode , string strDirectIngredientText)
        {
            InitializeComponent();

            // Only the Korea constructor shows the separator button.
            InitBtnSeparator(true);
            
            //Direct Ingredient Text in Data Grid View
            m_strDirectIngredient = strDirectIngredientText;

            // Captions are loaded before InitControls, which sets the window title from nCode.
            LoadCaption();
            //각종 컨드롤러 초기화
            InitControls(nCode);
            //Set Direct Ingredient Text
            SetDirectIngredientFromDgvCell(m_strDirectIngredient);
        }

        /// <summary>
        /// Use When Direct Ingredient ( Foreign Nation )
        /// </summary>
        /// <param name="strDirectIngredientText">Direct Ingredient Text in Data Grid View</param>
        /// <param name="nDirectIngredientLength">Direct Ingredient Text Length</param>
        public frmDIngredientEdit(int nCode , string strDirectIngredientText , int nDirectIngredientLength)
        {
            InitializeComponent();
            // The separator button is hidden here, so the separator is never inserted for foreign
            // nations.
            InitBtnSeparator(false);
            //Direct Ingredient Text in Data Grid View
            m_strDirectIngredient = strDirectIngredientText;
            //Direct Ingredient Text Length
            m_nDirectIngredientLength = nDirectIngredientLength;

            LoadCaption();
            //각종 컨드롤러 초기화
            InitControls(nCode);
            //Set Direct Ingredient Text
            SetDirectIngredientFromDgvCell(m_strDirectIngredient);
        }

        /// <summary>
        /// Visible Separator Button
        /// </summary>
        /// <param name="visibleFlag">Visible Separator Button</param>
        private void InitBtnSeparator(bool visibleFlag)
        {
            btnSeparator.Visible = visibleFlag;
        }

        /// <summary>
        /// Falls back to "OK" and "Cancel" when no caption is found, which replaces the designer
        /// texts.
        /// </summary>
        private void LoadCaption()
        {
            btnOK.Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DirectIngredientEditorForm, "BTN_OK", "OK");
            btnCancel.Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DirectIngredientEditorForm, "BTN_CANCEL", "Cancel");
        }

        /// <summary>
        /// 컨트롤러 초기화.
        /// </summary>
        private void InitControls(int nCode)
        {
            //Direct Ingredient 입력 상한치 구분
            switch (AlteVik.AppInformation.AppCountryCode)
            {
                case AppDefines.AppCountryCodeName.KR:
                    // The config value DIRECT_INGREDIENT_SIZE overrides the country default for
                    // every country. The default string is used only when the key is absent.
                    m_nMaxLength = AlteVik.WinAPI.GetInIIntValue("APP", "DIRECT_INGREDIENT_SIZE", "300", AlteVik.AppPath.AppConfigFilePath);
                    break;
                case AppDefines.AppCountryCodeName.FR:
                case AppDefines.AppCountryCodeName.ES:
                case AppDefines.AppCountryCodeName.IN:
                case AppDefines.AppCountryCodeName.UK:
                    m_nMaxLength = AlteVik.WinAPI.GetInIIntValue("APP", "DIRECT_INGREDIENT_SIZE", "2100", AlteVik.AppPath.AppConfigFilePath);
                    break;
                case AppDefines.AppCountryCodeName.TW:
                    m_nMaxLength = AlteVik.WinAPI.GetInIIntValue("APP", "DIRECT_INGREDIENT_SIZE", "1050", AlteVik.AppPath.AppConfigFilePath);
                    break;
                case AppDefines.AppCountryCodeName.CN:
                case AppDefines.AppCountryCodeName.HK:
                case AppDefines.AppCountryCodeName.TH:
                    m_nMaxLength = AlteVik.WinAPI.GetInIIntValue("APP", "DIRECT_INGREDIENT_SIZE", "2100", AlteVik.AppPath.AppConfigFilePath);
                    break;
                default:
                    m_nMaxLength = AlteVik.WinAPI.GetInIIntValue("APP", "DIRECT_INGREDIENT_SIZE", "1050", AlteVik.AppPath.AppConfigFilePath);
                    break;
            }

            //Direct Ingredient Code 구분(99 : Making Box 선택 1번째 Direct Ingredient / 300 : 선택 2번째 Direct Ingredient / 301 : 선택 3번째 Direct Ingredient)
            switch (nCode)
            {
                case 99:
                    this.Text = DIRECT_INGREDIENT1;
                    break;
                case 300:
                    this.Text = DIRECT_INGREDIENT2;
                    break;
                case 301:
                    this.Text = DIRECT_INGREDIENT3;
                    break;
                default:
                    this.Text = INGREDIENT;
                    break;
            }

            //Direct Ingredient Text Length Display
            lblTextLength.Text = string.Format("{0}/{1} Byte", m_nDirectIngredientLength + m_strDirectIngredient.Length, m_nMaxLength);

            //Direct Ingredient Text Box Length Max
            txtDirectIngredient.MaxLength = m_nMaxLength - m_nDirectIngredientLength;

            // 베트남과 이집트는 RTL로 변경
            if (AlteVik.AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.VN ||
                AlteVik.AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.EG)
            {
                // Runs after all other control setup so the right-to-left setting covers every
                // control already added.
                AppFunctions.SetRTLToAllControl(this.Controls);
            }
        }

        
        /// <summary>
        /// Set Direct Ingredient  Data Grid View Value
        /// </summary>
        private void SetDirectIngredientFromDgvCell(string strDirectIngredient)
        {
            //Set Direct Ingredient
            txtDirectIngredient.Text = strDirectIngredient;
        }

        /// <summary>
        /// Click Event : OK Button
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //Set DialogResult
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// When Change Text : DirectIngredient Text Box,View Text Length
        /// </summary>
        private void txtDirectIngredient_TextChanged(object sender, EventArgs e)
        {
            byte[] arrayBytes;

            // Counts bytes in the encoding for the application language code, not characters, so
            // each character may count as more than one byte.
            arrayBytes = Encoding.GetEncoding(AppInformation.AppLanguageCode).GetBytes(txtDirectIngredient.Text);

            //Direct Ingredient Text Length Display
            lblTextLength.Text = string.Format("{0}/{1} Byte", m_nDirectIngredientLength + arrayBytes.Length, m_nMaxLength);
        }

        /// <summary>
        /// Event handler : Direct Ingredient Key Press Event
        /// </summary>
        /// <remarks> 다이렉트 인그리드언트 입력 상한치 관리 기능 </remarks>
        private void txtDirectIngredient_KeyPress(object sender, KeyPressEventArgs e)
        {
            // MaxLength 0 means no limit in a TextBox, so when the stored length uses up the whole
            // maximum, typed keys are swallowed here instead. Pasting is not blocked by this.
            if (txtDirectIngredient.MaxLength == 0)
            {
                //키보드 입력을 막는다.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event Handler : Click Separator Button
        /// </summary>
        private void btnSeparator_Click(object sender, EventArgs e)
        {
            int cursorPosition = txtDirectIngredient.SelectionStart;
            string text = txtDirectIngredient.Text;

            // Counts characters here, while the label counts encoded bytes, so a multi-byte text
            // can pass this check while already over the byte limit shown. The separator goes in
            // without regard to the box's MaxLength, which only limits typing and pasting.
            if (this.m_nMaxLength > text.Length)
            {
                if (text.Length > cursorPosition)
                {
                    // Splits at the caret and puts one form-feed character (code 12) between the
                    // two halves. Any selected text is kept, not replaced.
                    txtDirectIngredient.Text = string.Concat(text.Substring(0, cursorPosition), Convert.ToChar(formFeed).ToString(), text.Substring(cursorPosition));
                }
                else
                {
                    // With the caret at or past the end, the separator is appended instead, so
                    // Substring is never called with an index beyond the text.
                    txtDirectIngredient.Text = string.Concat(txtDirectIngredient.Text, Convert.ToChar(formFeed).ToString());
                }

                txtDirectIngredient.Focus();
                // Setting Text moves the caret to the start, so it is placed again just after the
                // inserted separator. Example: caret at 5 before insertion ends at 6.
                txtDirectIngredient.Select(cursorPosition + 1, 0);
            }
        }


    }
}
