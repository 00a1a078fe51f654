/*
 * A modal dialog that edits one PropertyString. The constructor copies its values into the
 * controls, and btnOK_Click writes back each value that changed and sets a flag that IsUpdated
 * reports. The Detail tab runs in one of two font modes: TTF when the single font ID is 101 to
 * 109, and built-in fonts otherwise. SetTTFFont and SetZaldetorFont switch the enabled controls,
 * magnitude ranges and captions, then refill both font lists. The same methods run when the user
 * clicks a font radio button. The chosen TTF model is kept in a static field, so it carries over
 * to the next dialog and decides which TTF button SetTTFFont checks.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace CL_Works_Pro_LabelEditor
{
	/// <summary>
	/// Callers pass the property set and a font table, show the dialog, then read IsUpdated and
	/// GetProperties. Only btnOK_Click writes into the property object, so Cancel leaves its values
	/// as they were.
	/// </summary>
	public class frmStringProperties : System.Windows.Forms.Form
	{
        /// <summary>
        /// The property set being edited. InitControls reads from it, btnOK_Click writes changed
        /// values into it, and GetProperties returns it.
        /// </summary>
        private PropertyString m_propertyString;
        /// <summary>
        /// Starts false and is only ever set to true, by btnOK_Click, when at least one control
        /// differs from the stored value. An OK with no changes leaves it false.
        /// </summary>
        private bool m_isUpdated;
        /// <summary>
        /// Font table from the caller. SetTTFFontComboBox reads its FontID and FontName columns to
        /// build the TTF list.
        /// </summary>
        private System.Data.DataTable m_dtTTFFont = null;
        /// <summary>
        /// Static, so it outlives each dialog. It holds "CL7200", "CL8000" or "ZaldetorFont" and
        /// starts null; for any value other than the two TTF names, SetTTFFont checks neither TTF
        /// button.
        /// </summary>
        private static string m_selectedFontModel;
        /// <summary>
        /// Read once per dialog from the LABEL section of the application INI file, defaulting to
        /// "English - 1252". SetTTFFontComboBox uses it to pick a default TTF font.
        /// </summary>
        private string m_labelLanguage = AlteVik.WinAPI.GetInIStrValue("LABEL", "LABEL_LANGUAGE", "English - 1252", AlteVik.AppPath.AppConfigFilePath);
                    
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblGrayLine;
		private System.Windows.Forms.TextBox txtHeight;
		private System.Windows.Forms.TextBox txtTop;
		private System.Windows.Forms.Label lblHeight;
		private System.Windows.Forms.Label lblTop;
		private System.Windows.Forms.TextBox txtText;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.TextBox txtWidth;
		private System.Windows.Forms.Label lblWidth;
		private System.Windows.Forms.TextBox txtLeft;
		private System.Windows.Forms.Label lblLeft;
		private System.Windows.Forms.TabPage tabDetail;
		private System.Windows.Forms.Label lblLine;
		private System.Windows.Forms.PictureBox picSize;
		private System.Windows.Forms.ComboBox cboRotation;
		private System.Windows.Forms.Label lblRotation;
		private System.Windows.Forms.CheckBox chkDoubleStrikeout;
		private System.Windows.Forms.CheckBox chkWordwrap;
		private System.Windows.Forms.Label lblLineSpacing;
		private System.Windows.Forms.Label lblInterspacing;
		private System.Windows.Forms.NumericUpDown updnLineSpacing;
		private System.Windows.Forms.NumericUpDown updnInterspacing;
		private System.Windows.Forms.CheckBox chkOutline;
		private System.Windows.Forms.CheckBox chkShadow;
		private System.Windows.Forms.CheckBox chkReverse;
		private System.Windows.Forms.Label lblFontTable;
		private System.Windows.Forms.ComboBox cboFontTable;
		private System.Windows.Forms.CheckBox chkNoType;
		private System.Windows.Forms.CheckBox chkMirrorX;
		private System.Windows.Forms.CheckBox chkFixedWidth;
		private System.Windows.Forms.CheckBox chkAutoShrink;
		private System.Windows.Forms.Label lblTextRotation;
		private System.Windows.Forms.ComboBox cboTextRotation;
		private System.Windows.Forms.Label lblDoubleFontID;
		private System.Windows.Forms.Label lblSingleFontID;
		private System.Windows.Forms.CheckBox chkOpaque;
		private System.Windows.Forms.CheckBox chkBold;
		private System.Windows.Forms.CheckBox chkUnderLine;
		private System.Windows.Forms.CheckBox chkItalic;
		private System.Windows.Forms.Label lblJustification;
		private System.Windows.Forms.NumericUpDown numJustification;
		private System.Windows.Forms.Label lblMagnitudeY;
		private System.Windows.Forms.NumericUpDown numMagnitudeY;
		private System.Windows.Forms.Label lblMagnitudeX;
		private System.Windows.Forms.NumericUpDown numMagnitudeX;
		private System.Windows.Forms.Label lblVertical;
		private System.Windows.Forms.NumericUpDown numVertical;
		private System.Windows.Forms.CheckBox chkStrikeout;
        private System.Windows.Forms.RadioButton btnTTFFontCL7200;
        private System.Windows.Forms.RadioButton btnZaldetorFont;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboDoubleFontID;
        private System.Windows.Forms.ComboBox comboSingleFontID;
        private System.Windows.Forms.RadioButton btnTTFFontCL8000;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null; // Required designer variable.

		/// <summary>
		/// InitializeComponent must run first so that the controls exist. Both fields must be set
		/// before InitControls, which reads the property object and, in TTF mode, the font table.
		/// </summary>
		public frmStringProperties( PropertyString propertyString, DataTable m_dtData)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_propertyString = propertyString;
            m_dtTTFFont = m_dtData;


			InitControls();
	
			LoadCaption();
		}

		/// <summary>
		/// Returns m_propertyString with whatever btnOK_Click wrote into it; read it after the
		/// dialog closes.
		/// </summary>
		public PropertyString GetProperties()
		{
			return m_propertyString;
		}

		/// <summary>
		/// True only if btnOK_Click found at least one value that differed from the stored one.
		/// </summary>
		public bool IsUpdated()
		{
			return m_isUpdated;
		}

		/// <summary>
		/// Copies every stored value into its control. Combo indexes and up-down values are
		/// assigned directly, so a stored value outside a control's range throws
		/// ArgumentOutOfRangeException. Rotation and TextRotation must be 0-3, FontTable 0-1,
		/// Interspacing and LineSpacing 0-10, AlignHorizontal 0-2 and AlignVertical 0-1.
		/// </summary>
		private void InitControls()
		{
            // In Arabic mode every control is set to right-to-left before any values are loaded.
            if (AlteVik.AppInformation.AppCountryCode == AlteVik.AppDefines.AppCountryCodeName.AR)
            {
                AlteVik.AppFunctions.SetRTLToAllControl(this.Controls);
            }

			
            // The lists show degree labels, but the stored value is the list index. A Rotation of
            // 1 shows as "90", and btnOK_Click stores SelectedIndex back, not the label.
            this.cboRotation.Items.AddRange(new object[] { "0", "90", "180", "270" });
			this.cboTextRotation.Items.AddRange(new object[] { "0", "90", "180", "270" });

			this.txtLeft.Text = Convert.ToString(m_propertyString.Left);
			this.txtTop.Text = Convert.ToString(m_propertyString.Top);
			this.txtWidth.Text = Convert.ToString(m_propertyString.Width);
			this.txtHeight.Text = Convert.ToString(m_propertyString.Height);
			this.cboRotation.SelectedIndex = m_propertyString.Rotation;
			this.updnInterspacing.Value = m_propertyString.Interspacing;
			this.updnLineSpacing.Value = m_propertyString.LineSpacing;
			this.chkWordwrap.Checked = Convert.ToBoolean(m_propertyString.Wordwrap);
			this.chkShadow.Checked = Convert.ToBoolean(m_propertyString.Shadow);
			this.chkReverse.Checked = Convert.ToBoolean(m_propertyString.Reverse);
			this.chkDoubleStrikeout.Checked = Convert.ToBoolean(m_propertyString.DoubleStrikeout);
			this.chkOutline.Checked = Convert.ToBoolean(m_propertyString.Outline);
			this.chkAutoShrink.Checked = Convert.ToBoolean(m_propertyString.AutoShrink);
			this.chkFixedWidth.Checked = Convert.ToBoolean(m_propertyString.FixedWidth);
			this.chkMirrorX.Checked = Convert.ToBoolean(m_propertyString.MirrorX);
			this.chkNoType.Checked = Convert.ToBoolean(m_propertyString.NoType);
            this.cboFontTable.SelectedIndex = m_propertyString.FontTable;
            this.cboTextRotation.SelectedIndex = m_propertyString.TextRotation;
            string temp = "";
            switch (AlteVik.AppInformation.AppCountryCode)
            {
                case AlteVik.AppDefines.AppCountryCodeName.AR:
                    // Western digits 0-9 are shown as Extended Arabic-Indic digits, for display
                    // only. OK maps them back before it compares and stores txtText.
                    temp = m_propertyString.Text.Replace("0", "۰").Replace("1", "۱").Replace("2", "۲").Replace("3", "۳").Replace("4", "۴").Replace("5", "۵").Replace("6", "۶").Replace("7", "۷").Replace("8", "۸").Replace("9", "۹");
                    txtText.Text = temp;
                    break;
                case AlteVik.AppDefines.AppCountryCodeName.KZ:
                    // Certain stored code points are shown as Kazakh letters, for display only. As
                    // with the Arabic case, OK maps them back before it stores the text.
                    temp = m_propertyString.Text.Replace("\u00AD", "Ө").Replace("®", "ө").Replace("Ї", "₮").Replace("Ѕ", "Ү").Replace("ѕ", "ү");
                    txtText.Text = temp;
                    break;
                default:
                    // For other country codes the stored text is shown as it is, and btnOK_Click
                    // stores it back without any mapping.
                    this.txtText.Text = m_propertyString.Text;
                    break;
            }

            // The single font ID alone picks the font mode. Only 101 to 109 selects TTF; every
            // other value, including 0, uses the built-in fonts and also passes the double font ID
            // along.
            byte fontId = Convert.ToByte(m_propertyString.SingleFontID);

            if (fontId >= 101 && fontId <= 109)
            {
                // The font mode must be set before MagnitudeX and MagnitudeY are assigned below,
                // because SetTTFFont and SetZaldetorFont change Minimum and Maximum and reset Value.
                // The TTF range is 5-50 and the built-in range is 1-5. Assigning the stored value
                // first would either be overwritten or fall outside the old range.
                SetTTFFont(m_propertyString.SingleFontID);
            }
            else
            {
                // The designer already checks btnZaldetorFont, so setting it again here changes
                // nothing and raises no CheckedChanged event during this call.
                SetZaldetorFont(m_propertyString.SingleFontID, m_propertyString.DoubleFontID);
            }
            
			this.chkOpaque.Checked = Convert.ToBoolean(m_propertyString.Opaque);
			this.chkUnderLine.Checked = Convert.ToBoolean(m_propertyString.UnderLine);
			this.chkItalic.Checked = Convert.ToBoolean(m_propertyString.Italic);
			this.chkBold.Checked = Convert.ToBoolean(m_propertyString.Bold);
            // The value must fall in the range the font-mode call above just set. For example, a
            // stored magnitude of 3 in TTF mode is below the minimum of 5 and throws.
            this.numMagnitudeX.Value = m_propertyString.MagnitudeX;
            this.numMagnitudeY.Value = m_propertyString.MagnitudeY;
			this.numJustification.Value = m_propertyString.AlignHorizontal;
			this.numVertical.Value = m_propertyString.AlignVertical;
			this.chkStrikeout.Checked = Convert.ToBoolean(m_propertyString.Strikeout);
		}

		/// <summary>
		/// Replaces the designer captions with localized ones. Each caption is looked up by key
		/// under the LabelForm category, with the English text passed alongside.
		/// </summary>
		private void LoadCaption()
		{
			this.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "STRING_PROPERTY", "String Properties");
			tabGeneral.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "GENERAL", "General");
			tabDetail.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "DETAIL", "Detail");
			lblLeft.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "LEFT", "Left:");
			lblTop.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "TOP", "Top:");
			lblWidth.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "WIDTH", "Width:");
			lblHeight.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "HEIGHT", "Height:");
			lblRotation.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "ROTATION", "Rotation:");
			lblText.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "TEXT", "Text:");
			lblInterspacing.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "INTER_SPACING", "Interspacing:");
			lblLineSpacing.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "LINE_SPACING", "Line Spacing:");
			lblFontTable.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "FONT_TABLE", "Font Table:");
			lblTextRotation.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "TEXT_ROTATION", "Text Rotation:");
			lblSingleFontID.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "SINGLE_FONT_ID", "SingleFontID:");
			lblDoubleFontID.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "DOUBLE_FONT_ID", "DoubleFontID:");
			lblMagnitudeX.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "MAGNITUDE_X", "MagnitudeX:");
			lblMagnitudeY.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "MAGNITUDE_Y", "MagnitudeY:");
			lblJustification.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "JUSTIFICATION", "Justification:");
			lblVertical.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "VERTICAL", "Vertical:");
			this.chkWordwrap.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "WORDWRAP", "Wordwrap");
			this.chkShadow.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "SHADOW", "Shadow");
			this.chkReverse.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "REVERSE", "Reverse");
			this.chkDoubleStrikeout.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "DOUBLE_STRIKEOUT", "Double Strikeout");
			this.chkOutline.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "OUTLINE", "Outline");
			this.chkAutoShrink.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "AUTO_SHRINK", "Auto Shrink");
			this.chkFixedWidth.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "FIXEDWIDTH", "Fixed Width");
			this.chkMirrorX.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "MIRRORX", "Mirror X");
			this.chkNoType.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "NOTYPE", "Do not use font style");
			this.chkStrikeout.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "STRIKEOUT", "Strikeout");
			this.chkItalic.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "ITALIC", "Italic");
			this.chkUnderLine.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "UNDERLINE", "Underline");
			this.chkBold.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "BOLD", "Bold");
			this.chkOpaque.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "OPAQUE", "Opaque");
			btnOK.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "OK", "OK");
			btnCancel.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "CANCEL", "Cancel");
		}

		/// <summary>
		/// Non-numeric text in Left, Top, Width or Height keeps the dialog open and changes
		/// nothing. Byte fields go through Convert.ToByte, which throws OverflowException
		/// above 255.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			int left, top, width, height;
			// int.TryParse accepts negative numbers such as "-5", and they are stored. Only text
			// that is not an integer, or lies beyond the int range, blocks OK.
			if( !int.TryParse(this.txtLeft.Text, out left) || !int.TryParse(this.txtTop.Text, out top) || !int.TryParse(this.txtWidth.Text, out width) || !int.TryParse(this.txtHeight.Text, out height) )
			{
				this.DialogResult = DialogResult.None;
				return;
			}
			// Every field follows the same pattern: read the control, compare it with the stored
			// value, and only on a difference write it and set m_isUpdated. Unchanged fields are
			// never reassigned.
			int tempValue = left;
			if( m_propertyString.Left != tempValue )
			{
				m_propertyString.Left = tempValue;
				m_isUpdated = true;
			}
			tempValue = top;
			if( m_propertyString.Top != tempValue )
			{
				m_propertyString.Top = tempValue;
				m_isUpdated = true;
			}
			tempValue = width;
			if( m_propertyString.Width != tempValue )
			{
				m_propertyString.Width = tempValue;
				m_isUpdated = true;
			}
			tempValue = height;
			if( m_propertyString.Height != tempValue )
			{
				m_propertyString.Height = tempValue;
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.cboRotation.SelectedIndex);
			if( m_propertyString.Rotation != tempValue )
			{
				m_propertyString.Rotation = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.updnInterspacing.Value);
			if( m_propertyString.Interspacing != tempValue )
			{
				m_propertyString.Interspacing = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.updnLineSpacing.Value);
			if( m_propertyString.LineSpacing != tempValue )
			{
				m_propertyString.LineSpacing = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			// Convert.ToInt32 on a bool gives 1 for checked and 0 for unchecked, which is the form
			// the byte flags are stored in.
			tempValue = Convert.ToInt32(this.chkWordwrap.Checked);
			if( m_propertyString.Wordwrap != tempValue )
			{
				m_propertyString.Wordwrap = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkShadow.Checked);
			if( m_propertyString.Shadow != tempValue )
			{
				m_propertyString.Shadow = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkReverse.Checked);
			if( m_propertyString.Reverse != tempValue )
			{
				m_propertyString.Reverse = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkDoubleStrikeout.Checked);
			if( m_propertyString.DoubleStrikeout != tempValue )
			{
				m_propertyString.DoubleStrikeout = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkOutline.Checked);
			if( m_propertyString.Outline != tempValue )
			{
				m_propertyString.Outline = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkAutoShrink.Checked);
			if( m_propertyString.AutoShrink != tempValue )
			{
				m_propertyString.AutoShrink = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkFixedWidth.Checked);
			if( m_propertyString.FixedWidth != tempValue )
			{
				m_propertyString.FixedWidth = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkMirrorX.Checked);
			if( m_propertyString.MirrorX != tempValue )
			{
				m_propertyString.MirrorX = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkNoType.Checked);
			if( m_propertyString.NoType != tempValue )
			{
				m_propertyString.NoType = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.cboFontTable.SelectedIndex);
			if( m_propertyString.FontTable != tempValue )
			{
				m_propertyString.FontTable = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.cboTextRotation.SelectedIndex);
			if( m_propertyString.TextRotation != tempValue )
			{
				m_propertyString.TextRotation = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			// The display-only characters of InitControls go back to the stored ones first. This
			// is an ordinal string comparison, so a change of case alone counts as an update.
			string text = this.txtText.Text;
			switch (AlteVik.AppInformation.AppCountryCode)
			{
				case AlteVik.AppDefines.AppCountryCodeName.AR:
					text = text.Replace("۰", "0").Replace("۱", "1").Replace("۲", "2").Replace("۳", "3").Replace("۴", "4").Replace("۵", "5").Replace("۶", "6").Replace("۷", "7").Replace("۸", "8").Replace("۹", "9");
					break;
				case AlteVik.AppDefines.AppCountryCodeName.KZ:
					text = text.Replace("Ө", "\u00AD").Replace("ө", "®").Replace("₮", "Ї").Replace("Ү", "Ѕ").Replace("ү", "ѕ");
					break;
			}
			// The comparison runs after the mapping, so text that differs only in the display
			// characters counts as unchanged and does not set m_isUpdated.
			if( m_propertyString.Text != text )
			{
				m_propertyString.Text = text;
				m_isUpdated = true;
			}
            byte tempValue2;
            // List items read "ID. Name", so the text before the first period is the ID: "101.
            // Name" gives "101". The int parse is used for the comparison and the byte parse for
            // the store, so an ID above 255 is skipped rather than thrown.
            string singleFontId = this.comboSingleFontID.SelectedItem.ToString();
            singleFontId = singleFontId.Substring(0, singleFontId.IndexOf("."));
            if (Int32.TryParse(singleFontId, out tempValue) && (m_propertyString.SingleFontID != tempValue))
            {
                if (byte.TryParse(singleFontId, out tempValue2))
                {
                    m_propertyString.SingleFontID = tempValue2;
                    m_isUpdated = true;
                }
            }

            // This also runs in TTF mode. There the disabled double list holds the built-in fonts
            // with index 0 selected, so that first built-in ID is what gets compared and stored.
            string doubleFontId = this.comboDoubleFontID.SelectedItem.ToString();
            doubleFontId = doubleFontId.Substring(0, doubleFontId.IndexOf("."));
            if (Int32.TryParse(doubleFontId, out tempValue) && m_propertyString.DoubleFontID != tempValue)
            {
                if (byte.TryParse(doubleFontId, out tempValue2))
                {
                    m_propertyString.DoubleFontID = tempValue2;
                    m_isUpdated = true;
                }
            }
                
			tempValue = Convert.ToInt32(this.chkOpaque.Checked);
			if( m_propertyString.Opaque != tempValue )
			{
				m_propertyString.Opaque = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkItalic.Checked);
			if( m_propertyString.Italic != tempValue )
			{
				m_propertyString.Italic = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkUnderLine.Checked);
			if( m_propertyString.UnderLine != tempValue )
			{
				m_propertyString.UnderLine = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
			tempValue = Convert.ToInt32(this.chkBold.Checked);
			if( m_propertyString.Bold != tempValue )
			{
				m_propertyString.Bold = Convert.ToByte(tempValue);
				m_isUpdated = true;
			}
            // The decimal is turned into text and parsed twice: as int for the comparison, then as
            // byte for the store. The up-down controls have no decimal places, so a value of 12
            // reads "12" and passes both parses.
            if (Int32.TryParse(this.numMagnitudeX.Value.ToString(), out tempValue))
            {
                if (m_propertyString.MagnitudeX != tempValue)
                {
                    if (byte.TryParse(this.numMagnitudeX.Value.ToString(), out tempValue2))
                    {
                        m_propertyString.MagnitudeX = tempValue2;
                        m_isUpdated = true;
                    }
                }
            }

            if (Int32.TryParse(this.numMagnitudeY.Value.ToString(), out tempValue))
            {
                if (m_propertyString.MagnitudeY != tempValue)
                {
                    if (byte.TryParse(this.numMagnitudeY.Value.ToString(), out tempValue2))
                    {
                        m_propertyString.MagnitudeY = tempValue2;
                        m_isUpdated = true;
                    }
                }
            }

            // Justification and vertical alignment keep the designer ranges, 0-2 and 0-1, in both
            // font modes.
            if (Int32.TryParse(this.numJustification.Value.ToString(), out tempValue))
            {
                if (m_propertyString.AlignHorizontal != tempValue)
                {
                    if (byte.TryParse(this.numJustification.Value.ToString(), out tempValue2))
                    {
                        m_propertyString.AlignHorizontal = tempValue2;
                        m_isUpdated = true;
                    }
                }
            }

            if (Int32.TryParse(this.numVertical.Value.ToString(), out tempValue))
            {
                if (m_propertyString.AlignVertical != tempValue)
                {
                    if (byte.TryParse(this.numVertical.Value.ToString(), out tempValue2))
                    {
                        m_propertyString.AlignVertical = tempValue2;
                        m_isUpdated = true;
                    }
                }
            }

            tempValue = Convert.ToInt32(this.chkStrikeout.Checked);
            if (m_propertyString.Strikeout != tempValue)
            {
                m_propertyString.Strikeout = Convert.ToByte(tempValue);
                m_isUpdated = true;
            }
            // Only a TTF choice is recorded here. Because the field is static, it decides which
            // TTF button SetTTFFont checks the next time a dialog opens in TTF mode.
            if (this.btnTTFFontCL7200.Checked == true)
            {
                m_selectedFontModel = "CL7200";
            }
            else if (this.btnTTFFontCL8000.Checked == true)
            {
                m_selectedFontModel = "CL8000";
            }
		}
        /// <summary>
        /// Puts the Detail tab into TTF mode. It checks the remembered TTF button, disables the
        /// built-in-only controls, sets both magnitude ranges to 5-50 with the value reset to 5,
        /// relabels, and rebuilds the lists. Checking a TTF button here raises
        /// btnTTFFont_CheckedChanged, which runs SetTTFFont(3) before this call continues. For that
        /// reason the final SetTTFFontComboBox call with the real ID has to stay last.
        /// </summary>
        private void SetTTFFont(byte ttfFontId)
        {
            if (m_selectedFontModel == "CL7200")
            {
                btnTTFFontCL7200.Checked = true;
            }
            else if (m_selectedFontModel == "CL8000")
            {
                btnTTFFontCL8000.Checked = true;
            }
            
            // TTF mode disables these ten controls but leaves their checked states and values
            // alone, so btnOK_Click still stores whatever they show.
            comboDoubleFontID.Enabled = false;
            chkMirrorX.Enabled = false;
            chkShadow.Enabled = false;
            chkOutline.Enabled = false;
            chkReverse.Enabled = false;
            numVertical.Enabled = false; 
            cboTextRotation.Enabled = false;
            chkAutoShrink.Enabled = false;
            chkFixedWidth.Enabled = false;
            chkOpaque.Enabled = false;

            numMagnitudeX.Maximum = 50;
            numMagnitudeX.Minimum = 5;
            numMagnitudeX.Value = numMagnitudeX.Minimum;
            numMagnitudeY.Maximum = 50;
            numMagnitudeY.Minimum = 5;
            numMagnitudeY.Value = numMagnitudeY.Minimum;
            lblSingleFontID.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "TTF_FONT_TYPE", "TTF Font Type:");
            lblMagnitudeX.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "FONTSIZE_X", "FontSizeX:");
            lblMagnitudeY.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "FONTSIZE_Y", "FontSizeY:");
            SetTTFFontComboBox(ttfFontId);
        }

        /// <summary>
        /// The built-in counterpart of SetTTFFont. It re-enables the controls that TTF mode turns
        /// off, sets both magnitudes to 1-5 with the value reset to 1, and restores the built-in
        /// captions. Checking btnZaldetorFont unchecks any checked TTF button, whose handler then
        /// runs SetZaldetorFont(3, 3) first. The last line here then applies the real IDs.
        /// </summary>
        private void SetZaldetorFont(byte singleFontId, byte doubleFontId)
        {
            btnZaldetorFont.Checked = true;
            comboDoubleFontID.Enabled = true;
            chkMirrorX.Enabled = true;
            chkShadow.Enabled = true;
            chkOutline.Enabled = true;
            chkReverse.Enabled = true;
            numVertical.Enabled = true;
            cboTextRotation.Enabled = true;
            chkAutoShrink.Enabled = true;
            chkFixedWidth.Enabled = true;
            chkOpaque.Enabled = true;
            
            numMagnitudeX.Maximum = 5;
            numMagnitudeX.Minimum = 1;
            numMagnitudeX.Value = numMagnitudeX.Minimum;
            numMagnitudeY.Maximum = 5;
            numMagnitudeY.Minimum = 1;
            numMagnitudeY.Value = numMagnitudeY.Minimum;
            lblSingleFontID.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "SINGLE_FONT_ID", "SingleFontID:");
            lblMagnitudeX.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "MAGNITUDE_X", "MagnitudeX:");
            lblMagnitudeY.Text = AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.LabelForm, "MAGNITUDE_Y", "MagnitudeY:");
            SetZaldetorFontComboBox(singleFontId, doubleFontId);
        }

        /// <summary>
        /// Builds the TTF list by matching the configured ID list against the font table, then
        /// selects the stored ID or a language default. It also fills the disabled double list with
        /// the built-in fonts.
        /// </summary>
        private void SetTTFFontComboBox(byte ttfFontId)
        {
            int fontID = 0;
            int maxCount = 0;
            string fontName = "";

            // The comma list comes from the LABEL_TTFFONT_LIST key and defaults to IDs 101 through
            // 109. Entries are compared as text, so an entry with spaces around the ID, such as "
            // 102", matches no row.
            string[] ttfFontIdList = AlteVik.WinAPI.GetInIStrValue("LABEL", "LABEL_TTFFONT_LIST", "101,102,103,104,105,106,107,108,109", AlteVik.AppPath.AppConfigFilePath).Split(',');
            comboSingleFontID.Items.Clear();
            comboDoubleFontID.Items.Clear();

            maxCount = ttfFontIdList.Count();

            if (btnTTFFontCL7200.Checked == true)
            {
                // With btnTTFFontCL7200 checked, the last two configured IDs are dropped. The
                // default nine entries become seven: 101 to 107.
                maxCount = maxCount - 2;
            }

            // For each configured ID every table row is scanned. An ID with no row adds nothing,
            // and an ID listed twice adds its row twice.
            for (int idIndex = 0; idIndex < maxCount; idIndex++)
            {
                for (int tableIndex = 0; tableIndex < m_dtTTFFont.Rows.Count; tableIndex++)
                {
                    System.Data.DataRow row = m_dtTTFFont.Rows[tableIndex];

                    fontID = Convert.ToInt32(row["FontID"]);
                    fontName = Convert.ToString(row["FontName"]);

                    if (fontID.ToString() == ttfFontIdList[idIndex])
                    {
                        comboSingleFontID.Items.Add(string.Format("{0}. {1}", fontID.ToString(), fontName));
                    }
                }
            }

            // Sorting is by item text, so the order follows the "ID. Name" strings and not the
            // order of the configured list.
            comboSingleFontID.Sorted = true;
            if ((ttfFontId >= 101) && (ttfFontId <= 109))
            {
                // FindString matches the start of an item's text, so "101" finds "101. Name". When
                // nothing matches it returns -1, and assigning that leaves the list with no
                // selection.
                comboSingleFontID.SelectedIndex = comboSingleFontID.FindString(Convert.ToString(ttfFontId));
            }
            else
            {
                // Any ID outside 101-109, such as the 3 passed by the radio handler, falls back by
                // label language: 103 for "Chinese - 936" and 101 for every other value.
                switch (m_labelLanguage)
                {
                    case "Rusian - 1251":
                        comboSingleFontID.SelectedIndex = comboSingleFontID.FindString("101");
                        break;

                    case "English - 1252":
                        comboSingleFontID.SelectedIndex = comboSingleFontID.FindString("101");
                        break;

                    case "Chinese - 936":
                        comboSingleFontID.SelectedIndex = comboSingleFontID.FindString("103");
                        break;

                    default:
                        comboSingleFontID.SelectedIndex = comboSingleFontID.FindString("101");
                        break;
                }
            }

            // The double list is filled from the built-in table even in TTF mode. Index 0 is
            // selected, and btnOK_Click reads that item as the double font ID.
            foreach (FontMatching item in Define.m_zaldetorFontMatching)
            {
                comboDoubleFontID.Items.Add(string.Format("{0}. {1}", item.fontId, item.fontName));
            }
            comboDoubleFontID.SelectedIndex = 0;
        }

        /// <summary>
        /// Both lists get the same built-in fonts in Define.m_zaldetorFontMatching order. Stored IDs are
        /// restored only when the single ID is 3-7; otherwise the first entry is selected in both.
        /// </summary>
        private void SetZaldetorFontComboBox(byte singleFontId, byte doubleFontId)
        {
            comboSingleFontID.Items.Clear();
            comboDoubleFontID.Items.Clear();

            foreach (FontMatching item in Define.m_zaldetorFontMatching)
            {
                comboSingleFontID.Items.Add(string.Format("{0}. {1}", item.fontId, item.fontName));
                comboDoubleFontID.Items.Add(string.Format("{0}. {1}", item.fontId, item.fontName));
            }
            if ((singleFontId >= 3) && (singleFontId <= 7))
            {
                // Both lookups match by prefix on the "ID. Name" text. A stored double ID with no
                // matching item leaves the double list unselected.
                comboSingleFontID.SelectedIndex = comboSingleFontID.FindString(Convert.ToString(singleFontId));
                comboDoubleFontID.SelectedIndex = comboDoubleFontID.FindString(Convert.ToString(doubleFontId));
            }
            else
            {
                comboSingleFontID.SelectedIndex = 0;
                comboDoubleFontID.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Wired only to the two TTF buttons, and raised on both check and uncheck. btnZaldetorFont has
        /// no handler, so switching back to the built-in font is detected when a TTF button is
        /// unchecked. The first branch covers that case. Each switch resets the font and magnitude
        /// to defaults, using ID 3 for both lists.
        /// </summary>
        private void btnTTFFont_CheckedChanged(object sender, EventArgs e)
        {
            if (btnZaldetorFont.Checked == true)
            {
                m_selectedFontModel = "ZaldetorFont";
                SetZaldetorFont(3, 3);
            }
            else if (btnTTFFontCL7200.Checked == true)
            {
                m_selectedFontModel = "CL7200";
                // An ID of 3 lies outside 101-109, so SetTTFFontComboBox selects the language
                // default instead.
                SetTTFFont(3);
            }
            else if (btnTTFFontCL8000.Checked == true)
            {
                m_selectedFontModel = "CL8000";
                SetTTFFont(3);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // InitializeComponent never assigns components, so it stays null and this check
                // skips the call.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // Runs whether or not disposing is true, so the base form's cleanup happens on both
            // paths.
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.cboRotation = new System.Windows.Forms.ComboBox();
            this.lblRotation = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Label();
            this.picSize = new System.Windows.Forms.PictureBox();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.txtTop = new System.Windows.Forms.TextBox();
            this.lblHeight = new System.Windows.Forms.Label();
            this.lblTop = new System.Windows.Forms.Label();
            this.txtText = new System.Windows.Forms.TextBox();
            this.lblText = new System.Windows.Forms.Label();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.txtLeft = new System.Windows.Forms.TextBox();
            this.lblLeft = new System.Windows.Forms.Label();
            this.tabDetail = new System.Windows.Forms.TabPage();
            this.comboDoubleFontID = new System.Windows.Forms.ComboBox();
            this.comboSingleFontID = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnTTFFontCL7200 = new System.Windows.Forms.RadioButton();
            this.btnZaldetorFont = new System.Windows.Forms.RadioButton();
            this.chkStrikeout = new System.Windows.Forms.CheckBox();
            this.lblVertical = new System.Windows.Forms.Label();
            this.numVertical = new System.Windows.Forms.NumericUpDown();
            this.lblJustification = new System.Windows.Forms.Label();
            this.numJustification = new System.Windows.Forms.NumericUpDown();
            this.lblMagnitudeY = new System.Windows.Forms.Label();
            this.numMagnitudeY = new System.Windows.Forms.NumericUpDown();
            this.lblMagnitudeX = new System.Windows.Forms.Label();
            this.numMagnitudeX = new System.Windows.Forms.NumericUpDown();
            this.chkBold = new System.Windows.Forms.CheckBox();
            this.chkUnderLine = new System.Windows.Forms.CheckBox();
            this.chkItalic = new System.Windows.Forms.CheckBox();
            this.chkOpaque = new System.Windows.Forms.CheckBox();
            this.lblDoubleFontID = new System.Windows.Forms.Label();
            this.lblSingleFontID = new System.Windows.Forms.Label();
            this.lblTextRotation = new System.Windows.Forms.Label();
            this.lblFontTable = new System.Windows.Forms.Label();
            this.cboTextRotation = new System.Windows.Forms.ComboBox();
            this.cboFontTable = new System.Windows.Forms.ComboBox();
            this.chkMirrorX = new System.Windows.Forms.CheckBox();
            this.chkFixedWidth = new System.Windows.Forms.CheckBox();
            this.chkAutoShrink = new System.Windows.Forms.CheckBox();
            this.chkOutline = new System.Windows.Forms.CheckBox();
            this.chkDoubleStrikeout = new System.Windows.Forms.CheckBox();
            this.chkWordwrap = new System.Windows.Forms.CheckBox();
            this.chkNoType = new System.Windows.Forms.CheckBox();
            this.chkShadow = new System.Windows.Forms.CheckBox();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.lblLineSpacing = new System.Windows.Forms.Label();
            this.lblInterspacing = new System.Windows.Forms.Label();
            this.updnLineSpacing = new System.Windows.Forms.NumericUpDown();
            this.updnInterspacing = new System.Windows.Forms.NumericUpDown();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblGrayLine = new System.Windows.Forms.Label();
            this.btnTTFFontCL8000 = new System.Windows.Forms.RadioButton();
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSize)).BeginInit();
            this.tabDetail.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numJustification)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMagnitudeY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMagnitudeX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnLineSpacing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnInterspacing)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Controls.Add(this.tabDetail);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(400, 657);
            this.tabControl1.TabIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.cboRotation);
            this.tabGeneral.Controls.Add(this.lblRotation);
            this.tabGeneral.Controls.Add(this.lblLine);
            this.tabGeneral.Controls.Add(this.picSize);
            this.tabGeneral.Controls.Add(this.txtHeight);
            this.tabGeneral.Controls.Add(this.txtTop);
            this.tabGeneral.Controls.Add(this.lblHeight);
            this.tabGeneral.Controls.Add(this.lblTop);
            this.tabGeneral.Controls.Add(this.txtText);
            this.tabGeneral.Controls.Add(this.lblText);
            this.tabGeneral.Controls.Add(this.txtWidth);
            this.tabGeneral.Controls.Add(this.lblWidth);
            this.tabGeneral.Controls.Add(this.txtLeft);
            this.tabGeneral.Controls.Add(this.lblLeft);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeneral.Size = new System.Drawing.Size(392, 631);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // cboRotation
            // 
            this.cboRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRotation.FormattingEnabled = true;
            this.cboRotation.Location = new System.Drawing.Point(95, 91);
            this.cboRotation.Name = "cboRotation";
            this.cboRotation.Size = new System.Drawing.Size(157, 20);
            this.cboRotation.TabIndex = 9;
            // 
            // lblRotation
            // 
            this.lblRotation.Location = new System.Drawing.Point(17, 95);
            this.lblRotation.Name = "lblRotation";
            this.lblRotation.Size = new System.Drawing.Size(72, 12);
            this.lblRotation.TabIndex = 8;
            this.lblRotation.Text = "Rotation:";
            this.lblRotation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLine
            // 
            this.lblLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine.Location = new System.Drawing.Point(17, 144);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(354, 2);
            this.lblLine.TabIndex = 10;
            // 
            // picSize
            // 
            this.picSize.Location = new System.Drawing.Point(17, 20);
            this.picSize.Name = "picSize";
            this.picSize.Size = new System.Drawing.Size(24, 24);
            this.picSize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picSize.TabIndex = 2;
            this.picSize.TabStop = false;
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(261, 44);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(71, 21);
            this.txtHeight.TabIndex = 7;
            // 
            // txtTop
            // 
            this.txtTop.Location = new System.Drawing.Point(261, 17);
            this.txtTop.Name = "txtTop";
            this.txtTop.Size = new System.Drawing.Size(71, 21);
            this.txtTop.TabIndex = 3;
            // 
            // lblHeight
            // 
            this.lblHeight.Location = new System.Drawing.Point(192, 48);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(60, 12);
            this.lblHeight.TabIndex = 6;
            this.lblHeight.Text = "Height:";
            this.lblHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTop
            // 
            this.lblTop.Location = new System.Drawing.Point(192, 21);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(60, 12);
            this.lblTop.TabIndex = 2;
            this.lblTop.Text = "Top:";
            this.lblTop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtText
            // 
            this.txtText.Location = new System.Drawing.Point(93, 168);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(256, 21);
            this.txtText.TabIndex = 12;
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(17, 172);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(70, 12);
            this.lblText.TabIndex = 11;
            this.lblText.Text = "Text:";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new System.Drawing.Point(95, 44);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(71, 21);
            this.txtWidth.TabIndex = 5;
            // 
            // lblWidth
            // 
            this.lblWidth.Location = new System.Drawing.Point(29, 48);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(60, 12);
            this.lblWidth.TabIndex = 4;
            this.lblWidth.Text = "Width:";
            this.lblWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLeft
            // 
            this.txtLeft.Location = new System.Drawing.Point(95, 17);
            this.txtLeft.Name = "txtLeft";
            this.txtLeft.Size = new System.Drawing.Size(71, 21);
            this.txtLeft.TabIndex = 1;
            // 
            // lblLeft
            // 
            this.lblLeft.Location = new System.Drawing.Point(29, 21);
            this.lblLeft.Name = "lblLeft";
            this.lblLeft.Size = new System.Drawing.Size(60, 12);
            this.lblLeft.TabIndex = 0;
            this.lblLeft.Text = "Left:";
            this.lblLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabDetail
            // 
            this.tabDetail.Controls.Add(this.comboDoubleFontID);
            this.tabDetail.Controls.Add(this.comboSingleFontID);
            this.tabDetail.Controls.Add(this.groupBox1);
            this.tabDetail.Controls.Add(this.chkStrikeout);
            this.tabDetail.Controls.Add(this.lblVertical);
            this.tabDetail.Controls.Add(this.numVertical);
            this.tabDetail.Controls.Add(this.lblJustification);
            this.tabDetail.Controls.Add(this.numJustification);
            this.tabDetail.Controls.Add(this.lblMagnitudeY);
            this.tabDetail.Controls.Add(this.numMagnitudeY);
            this.tabDetail.Controls.Add(this.lblMagnitudeX);
            this.tabDetail.Controls.Add(this.numMagnitudeX);
            this.tabDetail.Controls.Add(this.chkBold);
            this.tabDetail.Controls.Add(this.chkUnderLine);
            this.tabDetail.Controls.Add(this.chkItalic);
            this.tabDetail.Controls.Add(this.chkOpaque);
            this.tabDetail.Controls.Add(this.lblDoubleFontID);
            this.tabDetail.Controls.Add(this.lblSingleFontID);
            this.tabDetail.Controls.Add(this.lblTextRotation);
            this.tabDetail.Controls.Add(this.lblFontTable);
            this.tabDetail.Controls.Add(this.cboTextRotation);
            this.tabDetail.Controls.Add(this.cboFontTable);
            this.tabDetail.Controls.Add(this.chkMirrorX);
            this.tabDetail.Controls.Add(this.chkFixedWidth);
            this.tabDetail.Controls.Add(this.chkAutoShrink);
            this.tabDetail.Controls.Add(this.chkOutline);
            this.tabDetail.Controls.Add(this.chkDoubleStrikeout);
            this.tabDetail.Controls.Add(this.chkWordwrap);
            this.tabDetail.Controls.Add(this.chkNoType);
            this.tabDetail.Controls.Add(this.chkShadow);
            this.tabDetail.Controls.Add(this.chkReverse);
            this.tabDetail.Controls.Add(this.lblLineSpacing);
            this.tabDetail.Controls.Add(this.lblInterspacing);
            this.tabDetail.Controls.Add(this.updnLineSpacing);
            this.tabDetail.Controls.Add(this.updnInterspacing);
            this.tabDetail.Location = new System.Drawing.Point(4, 22);
            this.tabDetail.Name = "tabDetail";
            this.tabDetail.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetail.Size = new System.Drawing.Size(392, 631);
            this.tabDetail.TabIndex = 1;
            this.tabDetail.Text = "Detail";
            this.tabDetail.UseVisualStyleBackColor = true;
            // 
            // comboDoubleFontID
            // 
            this.comboDoubleFontID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDoubleFontID.FormattingEnabled = true;
            this.comboDoubleFontID.Location = new System.Drawing.Point(192, 168);
            this.comboDoubleFontID.Name = "comboDoubleFontID";
            this.comboDoubleFontID.Size = new System.Drawing.Size(166, 20);
            this.comboDoubleFontID.TabIndex = 42;
            // 
            // comboSingleFontID
            // 
            this.comboSingleFontID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSingleFontID.FormattingEnabled = true;
            this.comboSingleFontID.Location = new System.Drawing.Point(192, 135);
            this.comboSingleFontID.Name = "comboSingleFontID";
            this.comboSingleFontID.Size = new System.Drawing.Size(166, 20);
            this.comboSingleFontID.TabIndex = 41;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnTTFFontCL8000);
            this.groupBox1.Controls.Add(this.btnTTFFontCL7200);
            this.groupBox1.Controls.Add(this.btnZaldetorFont);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(380, 48);
            this.groupBox1.TabIndex = 40;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Font Select";
            // 
            // btnTTFFontCL7200
            // 
            this.btnTTFFontCL7200.AutoSize = true;
            this.btnTTFFontCL7200.Location = new System.Drawing.Point(111, 20);
            this.btnTTFFontCL7200.Name = "btnTTFFontCL7200";
            this.btnTTFFontCL7200.Size = new System.Drawing.Size(124, 16);
            this.btnTTFFontCL7200.TabIndex = 39;
            this.btnTTFFontCL7200.TabStop = true;
            this.btnTTFFontCL7200.Text = "TTF Font(CL7200)";
            this.btnTTFFontCL7200.UseVisualStyleBackColor = true;
            this.btnTTFFontCL7200.CheckedChanged += new System.EventHandler(this.btnTTFFont_CheckedChanged);
            // 
            // btnZaldetorFont
            // 
            this.btnZaldetorFont.AutoSize = true;
            this.btnZaldetorFont.Checked = true;
            this.btnZaldetorFont.Location = new System.Drawing.Point(16, 20);
            this.btnZaldetorFont.Name = "btnZaldetorFont";
            this.btnZaldetorFont.Size = new System.Drawing.Size(74, 16);
            this.btnZaldetorFont.TabIndex = 38;
            this.btnZaldetorFont.TabStop = true;
            this.btnZaldetorFont.Text = "Zaldetor Font";
            this.btnZaldetorFont.UseVisualStyleBackColor = true;
            // 
            // chkStrikeout
            // 
            this.chkStrikeout.AutoSize = true;
            this.chkStrikeout.Location = new System.Drawing.Point(27, 413);
            this.chkStrikeout.Name = "chkStrikeout";
            this.chkStrikeout.Size = new System.Drawing.Size(72, 16);
            this.chkStrikeout.TabIndex = 37;
            this.chkStrikeout.Text = "Strikeout";
            this.chkStrikeout.UseVisualStyleBackColor = true;
            // 
            // lblVertical
            // 
            this.lblVertical.AutoSize = true;
            this.lblVertical.Location = new System.Drawing.Point(26, 304);
            this.lblVertical.Name = "lblVertical";
            this.lblVertical.Size = new System.Drawing.Size(47, 12);
            this.lblVertical.TabIndex = 35;
            this.lblVertical.Text = "Vertical";
            // 
            // numVertical
            // 
            this.numVertical.Location = new System.Drawing.Point(193, 304);
            this.numVertical.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numVertical.Name = "numVertical";
            this.numVertical.Size = new System.Drawing.Size(52, 21);
            this.numVertical.TabIndex = 36;
            // 
            // lblJustification
            // 
            this.lblJustification.AutoSize = true;
            this.lblJustification.Location = new System.Drawing.Point(25, 275);
            this.lblJustification.Name = "lblJustification";
            this.lblJustification.Size = new System.Drawing.Size(75, 12);
            this.lblJustification.TabIndex = 33;
            this.lblJustification.Text = "Justification:";
            // 
            // numJustification
            // 
            this.numJustification.Location = new System.Drawing.Point(192, 271);
            this.numJustification.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numJustification.Name = "numJustification";
            this.numJustification.Size = new System.Drawing.Size(52, 21);
            this.numJustification.TabIndex = 34;
            // 
            // lblMagnitudeY
            // 
            this.lblMagnitudeY.AutoSize = true;
            this.lblMagnitudeY.Location = new System.Drawing.Point(25, 242);
            this.lblMagnitudeY.Name = "lblMagnitudeY";
            this.lblMagnitudeY.Size = new System.Drawing.Size(76, 12);
            this.lblMagnitudeY.TabIndex = 31;
            this.lblMagnitudeY.Text = "MagnitudeY:";
            // 
            // numMagnitudeY
            // 
            this.numMagnitudeY.Location = new System.Drawing.Point(192, 238);
            this.numMagnitudeY.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numMagnitudeY.Name = "numMagnitudeY";
            this.numMagnitudeY.Size = new System.Drawing.Size(52, 21);
            this.numMagnitudeY.TabIndex = 32;
            this.numMagnitudeY.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblMagnitudeX
            // 
            this.lblMagnitudeX.AutoSize = true;
            this.lblMagnitudeX.Location = new System.Drawing.Point(25, 209);
            this.lblMagnitudeX.Name = "lblMagnitudeX";
            this.lblMagnitudeX.Size = new System.Drawing.Size(76, 12);
            this.lblMagnitudeX.TabIndex = 29;
            this.lblMagnitudeX.Text = "MagnitudeX:";
            // 
            // numMagnitudeX
            // 
            this.numMagnitudeX.Location = new System.Drawing.Point(192, 205);
            this.numMagnitudeX.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numMagnitudeX.Name = "numMagnitudeX";
            this.numMagnitudeX.Size = new System.Drawing.Size(52, 21);
            this.numMagnitudeX.TabIndex = 30;
            this.numMagnitudeX.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkBold
            // 
            this.chkBold.AutoSize = true;
            this.chkBold.Location = new System.Drawing.Point(192, 391);
            this.chkBold.Name = "chkBold";
            this.chkBold.Size = new System.Drawing.Size(49, 16);
            this.chkBold.TabIndex = 28;
            this.chkBold.Text = "Bold";
            this.chkBold.UseVisualStyleBackColor = true;
            // 
            // chkUnderLine
            // 
            this.chkUnderLine.AutoSize = true;
            this.chkUnderLine.Location = new System.Drawing.Point(192, 368);
            this.chkUnderLine.Name = "chkUnderLine";
            this.chkUnderLine.Size = new System.Drawing.Size(81, 16);
            this.chkUnderLine.TabIndex = 27;
            this.chkUnderLine.Text = "UnderLine";
            this.chkUnderLine.UseVisualStyleBackColor = true;
            // 
            // chkItalic
            // 
            this.chkItalic.AutoSize = true;
            this.chkItalic.Location = new System.Drawing.Point(192, 345);
            this.chkItalic.Name = "chkItalic";
            this.chkItalic.Size = new System.Drawing.Size(50, 16);
            this.chkItalic.TabIndex = 26;
            this.chkItalic.Text = "Italic";
            this.chkItalic.UseVisualStyleBackColor = true;
            // 
            // chkOpaque
            // 
            this.chkOpaque.AutoSize = true;
            this.chkOpaque.Location = new System.Drawing.Point(27, 552);
            this.chkOpaque.Name = "chkOpaque";
            this.chkOpaque.Size = new System.Drawing.Size(68, 16);
            this.chkOpaque.TabIndex = 25;
            this.chkOpaque.Text = "Opaque";
            this.chkOpaque.UseVisualStyleBackColor = true;
            // 
            // lblDoubleFontID
            // 
            this.lblDoubleFontID.AutoSize = true;
            this.lblDoubleFontID.Location = new System.Drawing.Point(25, 176);
            this.lblDoubleFontID.Name = "lblDoubleFontID";
            this.lblDoubleFontID.Size = new System.Drawing.Size(83, 12);
            this.lblDoubleFontID.TabIndex = 23;
            this.lblDoubleFontID.Text = "DoubleFontID:";
            // 
            // lblSingleFontID
            // 
            this.lblSingleFontID.AutoSize = true;
            this.lblSingleFontID.Location = new System.Drawing.Point(25, 143);
            this.lblSingleFontID.Name = "lblSingleFontID";
            this.lblSingleFontID.Size = new System.Drawing.Size(79, 12);
            this.lblSingleFontID.TabIndex = 21;
            this.lblSingleFontID.Text = "SingleFontID:";
            // 
            // lblTextRotation
            // 
            this.lblTextRotation.AutoSize = true;
            this.lblTextRotation.Location = new System.Drawing.Point(190, 499);
            this.lblTextRotation.Name = "lblTextRotation";
            this.lblTextRotation.Size = new System.Drawing.Size(83, 12);
            this.lblTextRotation.TabIndex = 15;
            this.lblTextRotation.Text = "Text Rotation:";
            // 
            // lblFontTable
            // 
            this.lblFontTable.AutoSize = true;
            this.lblFontTable.Location = new System.Drawing.Point(190, 441);
            this.lblFontTable.Name = "lblFontTable";
            this.lblFontTable.Size = new System.Drawing.Size(69, 12);
            this.lblFontTable.TabIndex = 13;
            this.lblFontTable.Text = "Font Table:";
            // 
            // cboTextRotation
            // 
            this.cboTextRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTextRotation.FormattingEnabled = true;
            this.cboTextRotation.Location = new System.Drawing.Point(192, 516);
            this.cboTextRotation.Name = "cboTextRotation";
            this.cboTextRotation.Size = new System.Drawing.Size(113, 20);
            this.cboTextRotation.TabIndex = 16;
            // 
            // cboFontTable
            // 
            this.cboFontTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFontTable.FormattingEnabled = true;
            this.cboFontTable.Items.AddRange(new object[] {
            "1 byte",
            "2 byte"});
            this.cboFontTable.Location = new System.Drawing.Point(192, 458);
            this.cboFontTable.Name = "cboFontTable";
            this.cboFontTable.Size = new System.Drawing.Size(113, 20);
            this.cboFontTable.TabIndex = 14;
            // 
            // chkMirrorX
            // 
            this.chkMirrorX.AutoSize = true;
            this.chkMirrorX.Location = new System.Drawing.Point(27, 529);
            this.chkMirrorX.Name = "chkMirrorX";
            this.chkMirrorX.Size = new System.Drawing.Size(69, 16);
            this.chkMirrorX.TabIndex = 11;
            this.chkMirrorX.Text = "Mirror X";
            this.chkMirrorX.UseVisualStyleBackColor = true;
            // 
            // chkFixedWidth
            // 
            this.chkFixedWidth.AutoSize = true;
            this.chkFixedWidth.Location = new System.Drawing.Point(27, 506);
            this.chkFixedWidth.Name = "chkFixedWidth";
            this.chkFixedWidth.Size = new System.Drawing.Size(89, 16);
            this.chkFixedWidth.TabIndex = 10;
            this.chkFixedWidth.Text = "Fixed Width";
            this.chkFixedWidth.UseVisualStyleBackColor = true;
            // 
            // chkAutoShrink
            // 
            this.chkAutoShrink.AutoSize = true;
            this.chkAutoShrink.Location = new System.Drawing.Point(27, 483);
            this.chkAutoShrink.Name = "chkAutoShrink";
            this.chkAutoShrink.Size = new System.Drawing.Size(88, 16);
            this.chkAutoShrink.TabIndex = 9;
            this.chkAutoShrink.Text = "Auto Shrink";
            this.chkAutoShrink.UseVisualStyleBackColor = true;
            // 
            // chkOutline
            // 
            this.chkOutline.AutoSize = true;
            this.chkOutline.Location = new System.Drawing.Point(27, 460);
            this.chkOutline.Name = "chkOutline";
            this.chkOutline.Size = new System.Drawing.Size(63, 16);
            this.chkOutline.TabIndex = 8;
            this.chkOutline.Text = "Outline";
            this.chkOutline.UseVisualStyleBackColor = true;
            // 
            // chkDoubleStrikeout
            // 
            this.chkDoubleStrikeout.AutoSize = true;
            this.chkDoubleStrikeout.Location = new System.Drawing.Point(27, 437);
            this.chkDoubleStrikeout.Name = "chkDoubleStrikeout";
            this.chkDoubleStrikeout.Size = new System.Drawing.Size(115, 16);
            this.chkDoubleStrikeout.TabIndex = 7;
            this.chkDoubleStrikeout.Text = "Double Strikeout";
            this.chkDoubleStrikeout.UseVisualStyleBackColor = true;
            // 
            // chkWordwrap
            // 
            this.chkWordwrap.AutoSize = true;
            this.chkWordwrap.Location = new System.Drawing.Point(27, 345);
            this.chkWordwrap.Name = "chkWordwrap";
            this.chkWordwrap.Size = new System.Drawing.Size(80, 16);
            this.chkWordwrap.TabIndex = 4;
            this.chkWordwrap.Text = "Wordwrap";
            this.chkWordwrap.UseVisualStyleBackColor = true;
            // 
            // chkNoType
            // 
            this.chkNoType.AutoSize = true;
            this.chkNoType.Location = new System.Drawing.Point(27, 584);
            this.chkNoType.Name = "chkNoType";
            this.chkNoType.Size = new System.Drawing.Size(140, 16);
            this.chkNoType.TabIndex = 12;
            this.chkNoType.Text = "Do not use font style";
            this.chkNoType.UseVisualStyleBackColor = true;
            // 
            // chkShadow
            // 
            this.chkShadow.AutoSize = true;
            this.chkShadow.Location = new System.Drawing.Point(27, 368);
            this.chkShadow.Name = "chkShadow";
            this.chkShadow.Size = new System.Drawing.Size(70, 16);
            this.chkShadow.TabIndex = 5;
            this.chkShadow.Text = "Shadow";
            this.chkShadow.UseVisualStyleBackColor = true;
            // 
            // chkReverse
            // 
            this.chkReverse.AutoSize = true;
            this.chkReverse.Location = new System.Drawing.Point(27, 391);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.Size = new System.Drawing.Size(70, 16);
            this.chkReverse.TabIndex = 6;
            this.chkReverse.Text = "Reverse";
            this.chkReverse.UseVisualStyleBackColor = true;
            // 
            // lblLineSpacing
            // 
            this.lblLineSpacing.AutoSize = true;
            this.lblLineSpacing.Location = new System.Drawing.Point(25, 110);
            this.lblLineSpacing.Name = "lblLineSpacing";
            this.lblLineSpacing.Size = new System.Drawing.Size(83, 12);
            this.lblLineSpacing.TabIndex = 2;
            this.lblLineSpacing.Text = "Line Spacing:";
            // 
            // lblInterspacing
            // 
            this.lblInterspacing.AutoSize = true;
            this.lblInterspacing.Location = new System.Drawing.Point(25, 77);
            this.lblInterspacing.Name = "lblInterspacing";
            this.lblInterspacing.Size = new System.Drawing.Size(78, 12);
            this.lblInterspacing.TabIndex = 0;
            this.lblInterspacing.Text = "Interspacing:";
            // 
            // updnLineSpacing
            // 
            this.updnLineSpacing.Location = new System.Drawing.Point(192, 106);
            this.updnLineSpacing.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.updnLineSpacing.Name = "updnLineSpacing";
            this.updnLineSpacing.Size = new System.Drawing.Size(52, 21);
            this.updnLineSpacing.TabIndex = 3;
            // 
            // updnInterspacing
            // 
            this.updnInterspacing.Location = new System.Drawing.Point(192, 73);
            this.updnInterspacing.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.updnInterspacing.Name = "updnInterspacing";
            this.updnInterspacing.Size = new System.Drawing.Size(52, 21);
            this.updnInterspacing.TabIndex = 1;
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnOK);
            this.pnlBottom.Controls.Add(this.lblGrayLine);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 675);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(424, 45);
            this.pnlBottom.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(313, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(99, 27);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(208, 9);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(99, 27);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblGrayLine
            // 
            this.lblGrayLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.lblGrayLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblGrayLine.Location = new System.Drawing.Point(0, 0);
            this.lblGrayLine.Name = "lblGrayLine";
            this.lblGrayLine.Size = new System.Drawing.Size(424, 1);
            this.lblGrayLine.TabIndex = 0;
            // 
            // btnTTFFontCL8000
            // 
            this.btnTTFFontCL8000.AutoSize = true;
            this.btnTTFFontCL8000.Location = new System.Drawing.Point(249, 20);
            this.btnTTFFontCL8000.Name = "btnTTFFontCL8000";
            this.btnTTFFontCL8000.Size = new System.Drawing.Size(124, 16);
            this.btnTTFFontCL8000.TabIndex = 40;
            this.btnTTFFontCL8000.TabStop = true;
            this.btnTTFFontCL8000.Text = "TTF Font(CL8000)";
            this.btnTTFFontCL8000.UseVisualStyleBackColor = true;
            this.btnTTFFontCL8000.CheckedChanged += new System.EventHandler(this.btnTTFFont_CheckedChanged);
            // 
            // frmStringProperties
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 720);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmStringProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "String Properties";
            this.tabControl1.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSize)).EndInit();
            this.tabDetail.ResumeLayout(false);
            this.tabDetail.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numJustification)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMagnitudeY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMagnitudeX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnLineSpacing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnInterspacing)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
