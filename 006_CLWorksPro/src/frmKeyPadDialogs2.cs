/*
 * Small modal dialogs for the keypad editor, all built on frmKeyPadDialogBase. Each constructor
 * adds labelled rows with AddRow, with captions from GetCaption and an English fallback. Each
 * OnConfirm override reads those controls and copies the values into public fields or properties
 * that the caller reads afterwards. The category and page dialogs check the number against their
 * range and return false after ShowError to reject it. The function-key dialog writes its result
 * straight to the caption file instead of exposing it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using KeyPad;

// The category/page/transfer dialogs that frmKeyPad's pieces call (built on frmKeyPadDialogBase).
namespace CL_Works_Pro
{
    /// <summary>
    /// 카테고리 추가/편집: 번호, 이름, 이미지 파일
    /// </summary>
    public class frmCategoryAdd : frmKeyPadDialogBase
    {
        public TextBox txtNo;
        public TextBox txtName;
        public TextBox txtImageName;
        /// <summary>
        /// These three are set only by OnConfirm after the number passes its check. Until then they
        /// keep their defaults, 0 and null.
        /// </summary>
        public int nCategoryCode;
        public string strCategoryName;
        public string strCategoryImageFile;
        /// <summary>
        /// Inclusive bounds for the number typed in txtNo, given by the caller.
        /// </summary>
        private int m_nMax, m_nMin;

        public frmCategoryAdd(int nMax, int nMin, ScaleType type)
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_CATEGORY", "Category"))
        {
            m_nMax = nMax;
            m_nMin = nMin;
            txtNo = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "NO", "No."), new TextBox());
            txtName = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "NAME", "Name"), new TextBox());
            txtImageName = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "IMAGE", "Image"), new TextBox());
            // The browse button gets its own row with an empty label, under the image text box.
            Button btnBrowse = AddRow(string.Empty, new Button() { Text = "..." });
            btnBrowse.Click += (s, e) =>
            {
                // The full path of the chosen file replaces the image text. Cancelling leaves the
                // text as it was.
                OpenFileDialog ofd = new OpenFileDialog() { Filter = "Image|*.bmp;*.jpg;*.jpeg;*.png;*.gif" };
                if (ofd.ShowDialog(this) == DialogResult.OK)
                    txtImageName.Text = ofd.FileName;
            };
        }

        protected override bool OnConfirm()
        {
            int n;
            // TryParse fails on empty or non-numeric text. Both bounds are inclusive: with min 1
            // and max 10, "0" and "11" are rejected and "10" is accepted.
            if (!int.TryParse(txtNo.Text, out n) || n < m_nMin || n > m_nMax)
            {
                ShowError("MSG_INVALID_CATEGORY_NO", string.Format("Enter a number from {0} to {1}.", m_nMin, m_nMax));
                return false;
            }
            // Results are copied only after the check, so a rejected entry leaves the previous
            // values.
            nCategoryCode = n;
            strCategoryName = txtName.Text;
            // Name and image path are not checked, so empty text is accepted as is.
            strCategoryImageFile = txtImageName.Text;
            return true;
        }
    }

    /// <summary>
    /// 페이지 추가/편집: 번호, 이름
    /// </summary>
    public class frmPageAdd : frmKeyPadDialogBase
    {
        public TextBox txtNo;
        public TextBox txtName;
        public int nPageCode;
        public string strPageName;
        private int m_nMax, m_nMin;

        public frmPageAdd(int nMax, int nMin, ScaleType type)
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_PAGE", "Page"))
        {
            m_nMax = nMax;
            m_nMin = nMin;
            txtNo = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "NO", "No."), new TextBox());
            txtName = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "NAME", "Name"), new TextBox());
        }

        protected override bool OnConfirm()
        {
            int n;
            // Same inclusive range check as in frmCategoryAdd, e.g. min 1 and max 5 accepts "1" to
            // "5".
            if (!int.TryParse(txtNo.Text, out n) || n < m_nMin || n > m_nMax)
            {
                ShowError("MSG_INVALID_PAGE_NO", string.Format("Enter a number from {0} to {1}.", m_nMin, m_nMax));
                return false;
            }
            nPageCode = n;
            strPageName = txtName.Text;
            return true;
        }
    }

    /// <summary>
    /// 카테고리/페이지 번호로 바로 가기
    /// </summary>
    public class frmMoveToCategoryPage : frmKeyPadDialogBase
    {
        private NumericUpDown numCategory;
        private NumericUpDown numPage;
        public int CategoryNo { get; private set; }
        public int PageNo { get; private set; }

        public frmMoveToCategoryPage()
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_MOVE_TO", "Move to"))
        {
            // NumericUpDown keeps its value between Minimum and Maximum, so OnConfirm needs no
            // range check.
            numCategory = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "CATEGORY", "Category"), new NumericUpDown() { Minimum = KeypadTools.CATEGORY_MIN_CODE, Maximum = KeypadTools.INDEX_CATEGORY_CODE });
            numPage = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "PAGE", "Page"), new NumericUpDown() { Minimum = KeypadTools.PAGE_MIN_VALUE, Maximum = KeypadTools.PAGE_MAX_VALUE });
        }

        protected override bool OnConfirm()
        {
            // The decimal Value is cast to int; with no decimal places set, the value is a whole
            // number.
            CategoryNo = (int)numCategory.Value;
            PageNo = (int)numPage.Value;
            return true;
        }
    }

    /// <summary>
    /// 보낼 키 세트 고르기 (하나 또는 모두)
    /// </summary>
    public class frmSelectKeySet : frmKeyPadDialogBase
    {
        private ComboBox cmbKeySet;
        public int KeySet { get; private set; }
        public bool AllKeySetSelected { get; private set; }

        public frmSelectKeySet(ScaleModel model, ScaleType type)
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_KEY_SET", "Key set"))
        {
            object obj;
            // The category count comes from KeypadInfo for this model and type when it has one,
            // otherwise from the Key default constant.
            int nCount = KeypadInfo.TryGet(model, type, KeypadInfo.CATEGORY_MAX, out obj) ? (int)obj : Zaldetor.Scale.Data.Structure.Key.KEY_CATEGORY_COUNT;
            // Index 0 is "All" and the numbers follow it, e.g. a count of 4 gives All, 1, 2, 3, 4.
            List<string> items = new List<string>() { AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "ALL", "All") };
            for (int i = 1; i <= nCount; i++) items.Add(i.ToString());
            cmbKeySet = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "KEY_SET", "Key set"), NewCombo(items, items[0]));
        }

        protected override bool OnConfirm()
        {
            AllKeySetSelected = cmbKeySet.SelectedIndex == 0;
            // The list index is turned into a zero-based key set: choosing "3" (index 3) gives
            // KeySet 2. "All" also gives 0, so callers must test AllKeySetSelected first.
            KeySet = AllKeySetSelected ? 0 : cmbKeySet.SelectedIndex - 1;
            return true;
        }
    }

    /// <summary>
    /// CL8000 으로 보낼 카테고리 고르기
    /// </summary>
    public class frmCategorySelector : frmKeyPadDialogBase
    {
        private NumericUpDown numCategory;
        public int nSelCategory { get; private set; }

        public frmCategorySelector()
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_CATEGORY", "Category"))
        {
            numCategory = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "CATEGORY", "Category"), new NumericUpDown() { Minimum = KeypadTools.CATEGORY_MIN_CODE, Maximum = KeypadTools.CATEGORY_MAX_COUNT_8000 });
        }

        protected override bool OnConfirm()
        {
            // Made zero-based: category 1 is returned as 0.
            nSelCategory = (int)numCategory.Value - 1;
            return true;
        }
    }

    /// <summary>
    /// V2 키패드에서 보낼 카테고리들 고르기
    /// </summary>
    public class frmSeletCategory : frmKeyPadDialogBase
    {
        private CheckedListBox lstCategory;
        public List<int> CheckedCategoryCodeList { get; private set; }

        public frmSeletCategory(KeyPadDataV2 data)
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_CATEGORY", "Category"))
        {
            // Created here so the list is never null, even if the dialog is not confirmed.
            CheckedCategoryCodeList = new List<int>();
            lstCategory = AddRow(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "CATEGORY", "Category"), new CheckedListBox() { Height = 200, CheckOnClick = true });
            foreach (int nCode in data.GetCategoryCodeList())
            {
                // GetCategory takes nCode - 1, so the codes from GetCategoryCodeList are
                // one-based.
                var category = data.GetCategory(nCode - 1);
                // Each item pairs the code with "code. name" text; e.g. code 3 named Fruit shows
                // "3. Fruit". Its initial check state is the category's Use flag.
                lstCategory.Items.Add(new KeyValuePair<int, string>(nCode, string.Format("{0}. {1}", nCode, category.Name)), category.Use);
            }
            // Shows the formatted text rather than the pair's default string.
            lstCategory.DisplayMember = "Value";
        }

        protected override bool OnConfirm()
        {
            // Cleared first so that confirming more than once does not repeat codes.
            CheckedCategoryCodeList.Clear();
            // CheckedItems follows list order, so the codes come back in the order they were
            // added.
            foreach (object item in lstCategory.CheckedItems)
                CheckedCategoryCodeList.Add(((KeyValuePair<int, string>)item).Key);
            return true;
        }
    }

    /// <summary>
    /// 기능 키 이름 바꾸기 (KeypadFunction 캡션 파일)
    /// </summary>
    public class frmEditFunctionKeyCaption : frmKeyPadDialogBase
    {
        private TextBox txtCaption;
        private string m_strIndex;

        public frmEditFunctionKeyCaption(string strIndex, string strCaption)
            : base(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE_FUNCTION_CAPTION", "Function key name"))
        {
            m_strIndex = strIndex;
            // The row's label is the key index itself. A null caption starts as empty text.
            txtCaption = AddRow(strIndex, new TextBox() { Text = strCaption ?? string.Empty });
        }

        protected override bool OnConfirm()
        {
            // The caption goes under the key strIndex + "_NEW" in the KeypadFunction section, e.g.
            // "F01_NEW" for "F01". The key strIndex itself is not rewritten.
            WinAPI.SetInIValue(AppCaptionCategory.KeypadFunction.ToString(), m_strIndex + "_NEW", txtCaption.Text,
                AppFunctions.GetCaptionFileName(AppCaptionCategory.KeypadFunction));
            return true;
        }
    }
}
