/*
 * Runs a modal picker in which the user chooses a scale model and a keypad layout from tabbed icon
 * lists, and hands the choice back through Type and Model. LoadCaption first fills the caption
 * fields, which serve both as list item text and as the strings that btnOK_Click later looks up in
 * KeypadTools.dicScaleTypeName to recover a ScaleType. The country code decides which tabs remain,
 * which tab opens first, which model names the model combo offers and which layouts each list
 * starts with. Changing the tab, the model combo or the two CL8000 combos rebuilds the affected
 * list, so a list's items follow the latest combo choice rather than its starting contents.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using KeyPad;

namespace CL_Works_Pro
{
    public partial class frmSelectKeyPadLayout : Form
    {
        /// <summary>
        /// Display names filled by LoadCaption. Each one is used both as ListView item text and as
        /// the string that btnOK_Click passes to KeypadTools.dicScaleTypeName.FindKeyByValue. An
        /// item's text must therefore equal a dictionary value for the pick to resolve to a
        /// ScaleType other than None. CL7200_U and the CL3000 Bench item are first translated by
        /// GetScaleType.
        /// </summary>
        private string BENCH;
        private string POLE;
        private string HANGING;
        private string SELF;
        private string DOUBLE_BODY;
        private string CL3000_BENCH;

        private string CL5200_BENCH_9X6;

        private string CL7200_U;
        private string SELF_1X1;
        private string SELF_2X1;
        private string SELF_3X2;
        private string SELF_4X2;
        private string SELF_5X3;
        private string SELF_6X3;
        private string SELF_7X4;
        private string SELF_8X5;
        private string SELF_9X6;

        private string CL8000_SELF_1X1;
        private string CL8000_SELF_2X1;
        private string CL8000_SELF_3X2;
        private string CL8000_SELF_4X2;
        private string CL8000_SELF_5X3;
        private string CL8000_SELF_6X3;
        private string CL8000_SELF_7X4;

        private string STANDARD_15IN_FIXED_8x6;
        private string STANDARD_15IN_FIXED_7x5;
        private string STANDARD_15IN_FIXED_5x4;
        private string STANDARD_15IN_FIXED_4x3;

        private string CL8000_15INCH_EXTENDED_TYPE_7x5;
        private string CL8000_15INCH_EXTENDED_TYPE_6x4;
        private string CL8000_15INCH_EXTENDED_TYPE_5x3;

        private string CL8000_10INCH_EXTENDED_TYPE_5x4;
        private string CL8000_10INCH_EXTENDED_TYPE_4x4;
        private string CL8000_10INCH_EXTENDED_TYPE_3x3;

        private string STANDARD_15IN_FULL_11x7;
        private string STANDARD_15IN_FULL_9x6;
        private string STANDARD_15IN_FULL_7x4;
        private string STANDARD_15IN_FULL_5x3;

        private string STANDARD_10IN_FIXED_5x6;
        private string STANDARD_10IN_FIXED_4x5;
        private string STANDARD_10IN_FIXED_3x3;

        private string STANDARD_10IN_FULL_8x6;
        private string STANDARD_10IN_FULL_7x5;
        private string STANDARD_10IN_FULL_6x4;
        private string STANDARD_10IN_FULL_5x4;
        private string STANDARD_10IN_FULL_4x3;

        /// <summary>
        /// These ten start as string.Empty, and LoadCaption assigns every one of them. The
        /// initializer therefore only matters before the constructor reaches LoadCaption.
        /// </summary>
        private string SELF_10X10 = string.Empty;
        private string CL5200N_HANGING_12X6 = string.Empty;
        private string CL7200_ALPHABET = string.Empty;
        private string CL8000_SELF_8X5 = string.Empty;
        private string STANDARD_15IN_FIXED_3x2 = string.Empty;
        private string CL8000_15INCH_EXTENDED_TYPE_4x2 = string.Empty;
        private string CL8000_10INCH_EXTENDED_TYPE_3x2 = string.Empty;
        private string STANDARD_15IN_FULL_4x2 = string.Empty;
        private string STANDARD_10IN_FIXED_2x2 = string.Empty;
        private string STANDARD_10IN_FULL_3x2 = string.Empty;

        /// <summary>
        /// Combo data sources keyed by the text shown to the user. They are bound through a
        /// BindingSource with DisplayMember Key and ValueMember Value. SelectedValue then yields
        /// the enum, and SelectedItem is a KeyValuePair.
        /// </summary>
        private Dictionary<string, ScaleModel> m_dicMatchCL3000;
        private Dictionary<string, ScaleModel> m_dicMatchCL5000;
        private Dictionary<string, CL8000Type> m_dicMatchCL8000Type;
        private Dictionary<string, CL8000KeypadType> m_dicMatchCL8000KeypadType;

        /// <summary>
        /// Outcome read by the caller. Both stay None unless OK is accepted with an item selected.
        /// The Cancel button has no handler and never touches them, and OK without a selection
        /// resets them through Exit. Type can still be None after a successful OK if the item text
        /// matches no entry in dicScaleTypeName.
        /// </summary>
        public ScaleType Type { get; private set; }
        public ScaleModel Model { get; private set; }

        /// <summary>
        /// The order matters. Captions must be loaded before any list is filled, and the model
        /// dictionaries must exist before the model combo is bound to them. Tabs are chosen by
        /// country before the final InitComboBoxItems call, so the model combo ends up bound for
        /// the tab that is actually shown.
        /// </summary>
        public frmSelectKeyPadLayout()
        {
            InitializeComponent();

            this.Type = ScaleType.None;
            this.Model = ScaleModel.None;

            LoadCaption();

            this.initDicMatchCL8000Type();
            this.initDicMatchCL8000KeypadType();
            // At this point the designer's first tab, Self100, is selected, so this call binds
            // nothing. The CL8000 combos are bound later, when that tab is chosen.
            this.InitTypeComboBoxItems(this.tabKeypad.SelectedTab);
            this.InitDicMatchingModel(AppInformation.AppCountryCode);
            this.InitTabPageByCountry(AppInformation.AppCountryCode);
            // Seeds the lists with their starting items. The InitComboBoxItems call after it binds
            // the model combo, and that combo's change handler can then replace one list's
            // contents for the first model in the combo.
            this.InitListByCountry(AppInformation.AppCountryCode);
            this.InitComboBoxItems(this.tabKeypad.SelectedTab);
        }

        /// <summary>
        /// Builds the model choices for the model combo. Outside the US each display name maps to
        /// the model of the same name, and the CL3000 map serves only the CL3000 tab. In the US the
        /// CL3000 map stays empty because its tab is removed, and the labels are remapped: "CL3000"
        /// yields ScaleModel.CL5200 and "CL5000" yields ScaleModel.CL5500. Those are the values
        /// that cmbSelectModel_SelectedIndexChanged and btnOK_Click act on.
        /// </summary>
        private void InitDicMatchingModel(AppCountryCodeName codeName)
        {
            // The maps are recreated on every call, so a repeat call starts empty instead of
            // failing on a duplicate key in Add.
            this.m_dicMatchCL3000 = new Dictionary<string, ScaleModel>();
            this.m_dicMatchCL5000 = new Dictionary<string, ScaleModel>();
            this.m_dicMatchCL3000.Clear();
            this.m_dicMatchCL5000.Clear();

            if (codeName != AppCountryCodeName.US)
            {
                this.m_dicMatchCL3000.Add("CL3000", ScaleModel.CL3000);
                this.m_dicMatchCL3000.Add("CN1", ScaleModel.CN1);
                this.m_dicMatchCL5000.Add("CL5000", ScaleModel.CL5000);
                this.m_dicMatchCL5000.Add("CL5000J", ScaleModel.CL5000J);
                this.m_dicMatchCL5000.Add("CL5200(N)", ScaleModel.CL5200);
                this.m_dicMatchCL5000.Add("CL5200J", ScaleModel.CL5200J);
                this.m_dicMatchCL5000.Add("CL5500(N)", ScaleModel.CL5500);
                this.m_dicMatchCL5000.Add("CL7000", ScaleModel.CL7000);
            }
            else
            {
                this.m_dicMatchCL5000.Add("CL3000", ScaleModel.CL5200);
                this.m_dicMatchCL5000.Add("CL5000", ScaleModel.CL5500);
            }
        }

        /// <summary>
        /// Display names for cmbSelectType. The chosen CL8000Type decides which family of layouts
        /// Init_lstviewCL8000 shows.
        /// </summary>
        private void initDicMatchCL8000Type()
        {
            this.m_dicMatchCL8000Type = new Dictionary<string, CL8000Type>();
            this.m_dicMatchCL8000Type.Clear();
            this.m_dicMatchCL8000Type.Add("Self", CL8000Type.Self);
            this.m_dicMatchCL8000Type.Add("Standard_15in", CL8000Type.Standard_15in);
            this.m_dicMatchCL8000Type.Add("Standard_10in", CL8000Type.Standard_10in);
        }

        /// <summary>
        /// Display names for cmbKeypadType. Init_lstviewCL8000 treats Fixed as one list and any
        /// other value as the Full list, and it ignores this value for the Self type.
        /// </summary>
        private void initDicMatchCL8000KeypadType()
        {
            this.m_dicMatchCL8000KeypadType = new Dictionary<string, CL8000KeypadType>();
            this.m_dicMatchCL8000KeypadType.Clear();
            this.m_dicMatchCL8000KeypadType.Add("Fixed", CL8000KeypadType.Fixed);
            this.m_dicMatchCL8000KeypadType.Add("Full", CL8000KeypadType.Full);
        }

        /// <summary>
        /// Removes the tabs a country does not offer and picks the opening tab. The US loses
        /// Self100 and CL3000 and opens on CL5000, Korea opens on the CL7200 tab (tabCL7000), and
        /// every other country opens on CL5000. The block after the switch sets which labels and
        /// combo boxes are visible for the selected tab.
        /// </summary>
        private void InitTabPageByCountry(AppCountryCodeName codeName)
        {
            switch (codeName)
            {
                case AppCountryCodeName.US:
                    this.tabKeypad.TabPages.Remove(this.tabSelf100);
                    this.tabKeypad.TabPages.Remove(this.tabCL3000);
                    this.tabKeypad.SelectTab(this.tabCL5000);
                    break;

                case AppCountryCodeName.KR:
                    this.tabKeypad.SelectTab(this.tabCL7000);
                    break;

                default:
                    this.tabKeypad.SelectTab(this.tabCL5000);
                    break;
            }

            // CL5000 needs only the model combo. The CL7200 tab needs no combo at all, because
            // btnOK_Click fixes its model to CL7200.
            if (this.tabKeypad.SelectedTab == this.tabCL5000)
            {
                this.lblModel.Visible = true;
                this.lblType.Visible = false;
                this.lblKeypadType.Visible = false;
                this.cmbSelectModel.Visible = true;
                this.cmbSelectType.Visible = false;
                this.cmbKeypadType.Visible = false;
            }
            else if (this.tabKeypad.SelectedTab == this.tabCL8000)
            {
                this.lblType.Visible = true;
                this.lblKeypadType.Visible = false;
                this.lblModel.Visible = false;
                this.cmbSelectModel.Visible = false;
                this.cmbSelectType.Visible = true;
                this.cmbKeypadType.Visible = true;
            }
            else if (this.tabKeypad.SelectedTab == this.tabCL7000)
            {
                this.lblModel.Visible = false;
                this.lblType.Visible = false;
                this.lblKeypadType.Visible = false;
                this.cmbSelectModel.Visible = false;
                this.cmbSelectType.Visible = false;
                this.cmbKeypadType.Visible = false;
            }
            else
            {
                this.lblModel.Visible = false;
                this.lblType.Visible = false;
                this.lblKeypadType.Visible = false;
                this.cmbSelectModel.Visible = true;
                this.cmbSelectType.Visible = false;
                this.cmbKeypadType.Visible = false;
            }
        }

        /// <summary>
        /// Binds cmbSelectModel to the model map for the given tab. CL3000 uses m_dicMatchCL3000,
        /// while Self100, CL5000 and CL7000 share m_dicMatchCL5000. Any other tab name, such as
        /// tabCL8000, leaves the current binding in place. For the designer's tabs both country
        /// branches bind the same maps, so the country difference lies only in the map contents
        /// built by InitDicMatchingModel.
        /// </summary>
        private void InitComboBoxItems(TabPage tabPage)
        {
            AlteVik.AppDefines.AppCountryCodeName countryCode = AlteVik.AppInformation.AppCountryCode;

            if (countryCode != AlteVik.AppDefines.AppCountryCodeName.US)
            {
                switch (tabPage.Name)
                {
                    case "tabCL3000":
                        this.cmbSelectModel.DisplayMember = "Key";
                        this.cmbSelectModel.ValueMember = "Value";
                        this.cmbSelectModel.DataSource = new BindingSource(this.m_dicMatchCL3000, null);
                        break;
                    case "tabSelf100":
                    case "tabCL5000":
                    case "tabCL7000":
                    case "tabCL":
                        this.cmbSelectModel.DisplayMember = "Key";
                        this.cmbSelectModel.ValueMember = "Value";
                        this.cmbSelectModel.DataSource = new BindingSource(this.m_dicMatchCL5000, null);
                        break;
                }
            }
            else
            {
                switch (tabPage.Name)
                {
                    case "tabCL3000":
                        this.cmbSelectModel.DisplayMember = "Key";
                        this.cmbSelectModel.ValueMember = "Value";
                        this.cmbSelectModel.DataSource = new BindingSource(this.m_dicMatchCL3000, null);
                        break;
                    case "tabSelf100":
                    case "tabCL5000":
                    case "tabCL7000":
                        this.cmbSelectModel.DisplayMember = "Key";
                        this.cmbSelectModel.ValueMember = "Value";
                        this.cmbSelectModel.DataSource = new BindingSource(this.m_dicMatchCL5000, null);
                        break;
                }
            }

            // Setting index 0 raises SelectedIndexChanged when the index changes, and
            // cmbSelectModel_SelectedIndexChanged then rebuilds a list for the first model.
            // Example outside the US on the CL3000 tab: the first key "CL3000" gives
            // ScaleModel.CL3000, and the CL3000 list is refilled with Bench and Pole. The combo
            // must be bound to a non-empty source here, because index 0 on an empty combo throws
            // ArgumentOutOfRangeException.
            this.cmbSelectModel.SelectedIndex = 0;
        }

        /// <summary>
        /// The second argument of Items.Add is an index into imglstKeyPadLayout, the LargeImageList
        /// of every list. For example, 13 shows the image keyed "keypad_cl5200n_bench_9x6.png" and
        /// 6 the one keyed "keypad_cl7200.png". Korea gets a shorter set than other non-US
        /// countries: no 12x6 hanging layout, and only the U layout for CL7200. The US gets no
        /// Self100 or CL3000 items because those tabs are removed.
        /// </summary>
        private void InitListByCountry(AppCountryCodeName codeName)
        {
            if (codeName != AppCountryCodeName.US)
            {
                switch (codeName)
                {
                    case AppCountryCodeName.KR:

                        this.lstviewSelf100.Items.Add(this.SELF_10X10, 1);
                        this.lstviewCL3000.Items.Add(this.BENCH, 1);
                        this.lstviewCL3000.Items.Add(this.POLE, 2);
                        this.lstviewCL5000.Items.Add(this.BENCH, 1);
                        this.lstviewCL5000.Items.Add(this.POLE, 2);
                        this.lstviewCL5000.Items.Add(this.HANGING, 3);
                        this.lstviewCL5000.Items.Add(this.CL5200_BENCH_9X6, 13);
                        this.lstviewCL5000.Items.Add(this.DOUBLE_BODY, 5);
                        this.lstviewCL7000.Items.Add(this.CL7200_U, 6);

                        break;

                    default:

                        this.lstviewSelf100.Items.Add(this.SELF_10X10, 1);
                        this.lstviewCL3000.Items.Add(this.BENCH, 1);
                        this.lstviewCL3000.Items.Add(this.POLE, 2);
                        this.lstviewCL5000.Items.Add(this.BENCH, 1);
                        this.lstviewCL5000.Items.Add(this.POLE, 2);
                        this.lstviewCL5000.Items.Add(this.HANGING, 3);
                        this.lstviewCL5000.Items.Add(this.CL5200_BENCH_9X6, 13);
                        this.lstviewCL5000.Items.Add(this.CL5200N_HANGING_12X6, 12);
                        this.lstviewCL5000.Items.Add(this.DOUBLE_BODY, 5);
                        this.lstviewCL7000.Items.Add(this.CL7200_U, 6);
                        this.lstviewCL7000.Items.Add(this.SELF_6X3, 7);
                        this.lstviewCL7000.Items.Add(this.SELF_7X4, 8);
                        this.lstviewCL7000.Items.Add(this.SELF_8X5, 9);
                        this.lstviewCL7000.Items.Add(this.SELF_9X6, 10);
                        this.lstviewCL7000.Items.Add(this.CL7200_ALPHABET, 11);
                        break;
                }
            }
            else
            {
                this.lstviewCL5000.Items.Add(this.BENCH, 1);
                this.lstviewCL5000.Items.Add(this.POLE, 2);
                this.lstviewCL5000.Items.Add(this.CL5200N_HANGING_12X6, 12);
                this.lstviewCL7000.Items.Add(this.SELF_6X3, 7);
                this.lstviewCL7000.Items.Add(this.SELF_7X4, 8);
                this.lstviewCL7000.Items.Add(this.SELF_8X5, 9);
                this.lstviewCL7000.Items.Add(this.SELF_9X6, 10);
            }

            // Add CL8000 Keypads
            this.Init_lstviewCL8000(CL8000Type.Self, CL8000KeypadType.Fixed);
        }

        /// <summary>
        /// Reads every layout name from KeypadTools.dicScaleTypeName by its ScaleType, so list text
        /// and the later reverse lookup in btnOK_Click use the same strings. CL7200_U alone comes
        /// from the caption table (key TYPE_U, fallback "U"), which is why GetScaleType translates
        /// it. The final call applies the KeyPadForm captions to the form itself.
        /// </summary>
        private void LoadCaption()
        {
            this.SELF_10X10 = KeypadTools.dicScaleTypeName[ScaleType.Self100];
            this.CL3000_BENCH = KeypadTools.dicScaleTypeName[ScaleType.CL3000_Bench];
            this.BENCH = KeypadTools.dicScaleTypeName[ScaleType.Bench];
            this.POLE = KeypadTools.dicScaleTypeName[ScaleType.Pole];
            this.HANGING = KeypadTools.dicScaleTypeName[ScaleType.Hanging];
            this.SELF = KeypadTools.dicScaleTypeName[ScaleType.Self];
            this.DOUBLE_BODY = KeypadTools.dicScaleTypeName[ScaleType.DoubleBody];

            this.CL5200_BENCH_9X6 = KeypadTools.dicScaleTypeName[ScaleType.CL5200_Bencn_9x6];
            this.CL5200N_HANGING_12X6 = KeypadTools.dicScaleTypeName[ScaleType.CL5200_Hanging_12x6];

            this.CL7200_U = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TYPE_U", "U");
            this.SELF_6X3 = KeypadTools.dicScaleTypeName[ScaleType.CL7200_Self_6x3];
            this.SELF_7X4 = KeypadTools.dicScaleTypeName[ScaleType.CL7200_Self_7x4];
            this.SELF_8X5 = KeypadTools.dicScaleTypeName[ScaleType.CL7200_Self_8x5];
            this.SELF_9X6 = KeypadTools.dicScaleTypeName[ScaleType.CL7200_Self_9x6];
            this.CL7200_ALPHABET = KeypadTools.dicScaleTypeName[ScaleType.CL7200_Self_Alphabet_8x4];

            this.CL8000_SELF_8X5 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Self_8x5];
            this.CL8000_SELF_7X4 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Self_7x4];
            this.CL8000_SELF_6X3 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Self_6x3];
            this.CL8000_SELF_5X3 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Self_5x3];
            this.CL8000_SELF_4X2 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Self_4x2];
            this.CL8000_SELF_3X2 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Self_3x2];
            this.CL8000_SELF_2X1 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Self_2x1];
            this.CL8000_SELF_1X1 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Self_1x1];

            this.STANDARD_15IN_FIXED_3x2 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_fixed_3x2];
            this.STANDARD_15IN_FIXED_4x3 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_fixed_4x3];
            this.STANDARD_15IN_FIXED_5x4 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_fixed_5x4];
            this.STANDARD_15IN_FIXED_7x5 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_fixed_7x5];
            this.STANDARD_15IN_FIXED_8x6 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_fixed_8x6];
            this.STANDARD_15IN_FULL_11x7 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_full_11x7];
            this.STANDARD_15IN_FULL_9x6 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_full_9x6];
            this.STANDARD_15IN_FULL_7x4 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_full_7x4];
            this.STANDARD_15IN_FULL_5x3 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_full_5x3];
            this.STANDARD_15IN_FULL_4x2 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_15in_full_4x2];

            this.STANDARD_10IN_FIXED_5x6 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_fixed_5x6];
            this.STANDARD_10IN_FIXED_4x5 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_fixed_4x5];
            this.STANDARD_10IN_FIXED_3x3 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_fixed_3x3];
            this.STANDARD_10IN_FIXED_2x2 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_fixed_2x2];
            this.STANDARD_10IN_FULL_8x6 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_full_8x6];
            this.STANDARD_10IN_FULL_7x5 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_full_7x5];
            this.STANDARD_10IN_FULL_6x4 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_full_6x4];
            this.STANDARD_10IN_FULL_5x4 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_full_5x4];
            this.STANDARD_10IN_FULL_4x3 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_full_4x3];
            this.STANDARD_10IN_FULL_3x2 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_Standard_10in_full_3x2];

            this.CL8000_15INCH_EXTENDED_TYPE_7x5 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5];
            this.CL8000_15INCH_EXTENDED_TYPE_6x4 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4];
            this.CL8000_15INCH_EXTENDED_TYPE_5x3 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3];
            this.CL8000_15INCH_EXTENDED_TYPE_4x2 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2];
            this.CL8000_10INCH_EXTENDED_TYPE_5x4 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4];
            this.CL8000_10INCH_EXTENDED_TYPE_4x4 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4];
            this.CL8000_10INCH_EXTENDED_TYPE_3x3 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3];
            this.CL8000_10INCH_EXTENDED_TYPE_3x2 = KeypadTools.dicScaleTypeName[ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2];

            AppFunctions.SetCaption(AppCaptionCategory.KeyPadForm, this);
        }

        /// <summary>
        /// Runs for the OK button, for the Enter key (the form's AcceptButton) and for
        /// double-clicks on the CL3000, CL5000 and CL7200 lists. It takes the list on the current
        /// tab and fixes Model: from the model combo for Self100, CL3000 and CL5000, or as CL7200
        /// or CL8000 for those two tabs. It then turns the first selected item's text into a
        /// ScaleType. Without a selection it shows a warning, resets through Exit and still closes,
        /// with DialogResult.No.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            ListView lstView = null;

            if (this.tabKeypad.SelectedTab == this.tabCL5000)
            {
                lstView = this.lstviewCL5000;
                // SelectedItem is a KeyValuePair because the combo is bound to a Dictionary
                // through a BindingSource. Its Value is the ScaleModel, which in the US differs
                // from the label shown.
                var cbVal = ((KeyValuePair<string, KeyPad.ScaleModel>)this.cmbSelectModel.SelectedItem).Value;
                this.Model = ((KeyValuePair<string, KeyPad.ScaleModel>)this.cmbSelectModel.SelectedItem).Value;
            }
            else if (this.tabKeypad.SelectedTab == this.tabCL3000)
            {
                lstView = this.lstviewCL3000;
                var cbVal = ((KeyValuePair<string, KeyPad.ScaleModel>)this.cmbSelectModel.SelectedItem).Value;
                this.Model = ((KeyValuePair<string, KeyPad.ScaleModel>)this.cmbSelectModel.SelectedItem).Value;
            }
            else if (this.tabKeypad.SelectedTab == this.tabSelf100)
            {
                lstView = this.lstviewSelf100;
                var cbVal = ((KeyValuePair<string, KeyPad.ScaleModel>)this.cmbSelectModel.SelectedItem).Value;
                this.Model = ((KeyValuePair<string, KeyPad.ScaleModel>)this.cmbSelectModel.SelectedItem).Value;
            }
            else if (this.tabKeypad.SelectedTab == this.tabCL7000)
            {
                lstView = this.lstviewCL7000;
                this.Model = ScaleModel.CL7200;
            }
            else if (this.tabKeypad.SelectedTab == this.tabCL8000)
            {
                lstView = this.lstviewCL8000;
                this.Model = ScaleModel.CL8000;
            }


            if (lstView == null || lstView.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_SELECT_KEYPAD_LAYOUT", "Select KeyPad Layout"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Exit();
            }
            else
            {
                // Example: on the CL7200 tab with "U" picked, Model is CL7200 and GetScaleType
                // returns the Pole caption. FindKeyByValue then returns the ScaleType whose name
                // equals that caption, or ScaleType.None when no entry matches.
                string scaleType = this.GetScaleType(lstView.SelectedItems[0].Text);
                this.Type = KeypadTools.dicScaleTypeName.FindKeyByValue(scaleType, ScaleType.None);

                // Setting DialogResult is what makes ShowDialog return OK. The Close below ends
                // the dialog on both paths.
                this.DialogResult = DialogResult.OK;

            }

            this.Close();
        }

        /// <summary>
        /// Maps list text to the name used in dicScaleTypeName, and it relies on btnOK_Click having
        /// set Model first. Only two texts are rewritten. The CL7200 "U" item becomes the TYPE_POLE
        /// caption, and the Bench item under CL3000 or CN1 becomes the TYPE_CL3000_BENCH caption.
        /// Every other text passes through unchanged, including Bench for the CL5000-style models.
        /// </summary>
        private string GetScaleType(string strSelectedItem)
        {
            string t_Type = string.Empty;

            if (this.Model == ScaleModel.CL7200)
            {
                if (strSelectedItem == this.CL7200_U)
                {
                    t_Type = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TYPE_POLE", "Pole");
                }
                else
                {
                    t_Type = strSelectedItem;
                }
            }
            else if (this.Model == ScaleModel.CL3000 || this.Model == ScaleModel.CN1)
            {
                if (strSelectedItem == this.BENCH)
                {
                    t_Type = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TYPE_CL3000_BENCH", "ALPHABET 8x4");
                }
                else
                {
                    t_Type = strSelectedItem;
                }
            }
            else
            {
                t_Type = strSelectedItem;
            }

            return t_Type;
        }

        /// <summary>
        /// Marks a refused pick. It clears both results and sets DialogResult.No, a value distinct
        /// from the Cancel button's DialogResult.Cancel.
        /// </summary>
        private void Exit()
        {
            this.Model = ScaleModel.None;
            this.Type = ScaleType.None;
            this.DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Rebinds the model combo and, for the CL8000 tab, the type combos, then shows only the
        /// controls the new tab uses. Rebinding the model combo can rerun its handler and rebuild a
        /// list. For example, moving to the CL7200 tab outside the US binds m_dicMatchCL5000, whose
        /// first entry CL5000 falls to the default case and refills the CL5000 list with Bench,
        /// Pole and Hanging.
        /// </summary>
        private void tabKeypad_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.InitComboBoxItems(this.tabKeypad.SelectedTab);
            this.InitTypeComboBoxItems(this.tabKeypad.SelectedTab);

            if (this.tabKeypad.SelectedTab == this.tabCL5000 || this.tabKeypad.SelectedTab == this.tabCL3000)
            {
                this.cmbSelectModel.Visible = true;
                this.lblModel.Visible = true;
                this.lblType.Visible = false;
                this.lblKeypadType.Visible = false;
                this.cmbSelectType.Visible = false;
                this.cmbKeypadType.Visible = false;
            }
            else if (this.tabKeypad.SelectedTab == this.tabCL8000)
            {
                this.cmbSelectModel.Visible = false;
                this.lblModel.Visible = false;
                this.lblType.Visible = true;
                this.lblKeypadType.Visible = true;
                this.cmbSelectType.Visible = true;
                this.cmbKeypadType.Visible = true;
                // Disabled because InitTypeComboBoxItems has just reset the type to its first
                // entry, Self, which has no keypad-type choice.
                this.cmbKeypadType.Enabled = false;
            }
            else
            {
                this.cmbSelectModel.Visible = false;
                this.lblModel.Visible = false;
                this.lblType.Visible = false;
                this.lblKeypadType.Visible = false;
                this.cmbSelectType.Visible = false;
                this.cmbKeypadType.Visible = false;
            }

            // Clearing every list's selection means that OK right after a tab switch shows the
            // select prompt until the user picks an item on the new tab.
            this.lstviewSelf100.SelectedItems.Clear();
            this.lstviewCL3000.SelectedItems.Clear();
            this.lstviewCL5000.SelectedItems.Clear();
            this.lstviewCL7000.SelectedItems.Clear();
            this.lstviewCL8000.SelectedItems.Clear();

        }

        /// <summary>
        /// Each branch clears and refills the list for the chosen model. ListView.Clear also
        /// removes columns, not only items. Any model without its own case refills the CL5000
        /// list with Bench, Pole and Hanging.
        /// </summary>
        private void cmbSelectModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The CL3000 and CN1 cases refill the CL3000 list. Every other case, the default
            // included, refills the CL5000 list, even when the combo was bound for the Self100 or
            // CL7200 tab.
            switch ((ScaleModel)(sender as ComboBox).SelectedValue)
            {
                case ScaleModel.CL5200J:
                    this.lstviewCL5000.Clear();
                    this.lstviewCL5000.Items.Add(this.CL5200_BENCH_9X6, 13);
                    this.lstviewCL5000.Items.Add(this.POLE, 2);
                    break;

                case ScaleModel.CL5500:
                    this.lstviewCL5000.Clear();
                    
                    // In the US this case serves the "CL5000" label and offers the two hanging
                    // layouts. Elsewhere it offers Bench, Pole, Double Body and Hanging.
                    if (AlteVik.AppInformation.AppCountryCode == AlteVik.AppDefines.AppCountryCodeName.US)
                    {
                        this.lstviewCL5000.Items.Add(this.HANGING, 3);
                        this.lstviewCL5000.Items.Add(this.CL5200N_HANGING_12X6, 12);
                    }
                    else
                    {
                        this.lstviewCL5000.Items.Add(this.BENCH, 1);
                        this.lstviewCL5000.Items.Add(this.POLE, 2);
                        this.lstviewCL5000.Items.Add(this.DOUBLE_BODY, 5);
                        this.lstviewCL5000.Items.Add(this.HANGING, 3);
                    }
                    
                    break;

                case ScaleModel.CL5200:
                    this.lstviewCL5000.Clear();
                    this.lstviewCL5000.Items.Add(this.CL5200_BENCH_9X6, 13);
                    this.lstviewCL5000.Items.Add(this.POLE, 2);
                    
                    // The 12x6 hanging layout is added only outside the US. The US "CL3000" label,
                    // mapped to CL5200, therefore shows just the 9x6 bench and the pole.
                    if (AlteVik.AppInformation.AppCountryCode != AlteVik.AppDefines.AppCountryCodeName.US)
                        this.lstviewCL5000.Items.Add(this.CL5200N_HANGING_12X6, 12);
                    break;

                case ScaleModel.CL3000:
                    this.lstviewCL3000.Clear();
                    this.lstviewCL3000.Items.Add(this.BENCH, 1);
                    this.lstviewCL3000.Items.Add(this.POLE, 2);
                    break;

                // CN1 offers only the Pole layout.
                case ScaleModel.CN1:
                    this.lstviewCL3000.Clear();
                    this.lstviewCL3000.Items.Add(this.POLE, 2);
                    break;

                // From the non-US map, CL5000, CL5000J and CL7000 land here, since none of them
                // has its own case.
                default:
                    this.lstviewCL5000.Clear();
                    this.lstviewCL5000.Items.Add(this.BENCH, 1);
                    this.lstviewCL5000.Items.Add(this.POLE, 2);
                    this.lstviewCL5000.Items.Add(this.HANGING, 3);
                    break;
            }
        }

        /// <summary>
        /// Acts only for the CL8000 tab and ignores every other tab. cmbSelectType is bound first
        /// because cmbKeypadType's handler, which rebinding the keypad combo can trigger, casts
        /// cmbSelectType.SelectedValue.
        /// </summary>
        private void InitTypeComboBoxItems(TabPage tabPage)
        {
            switch (tabPage.Name)
            {
                case "tabCL8000":
                    this.cmbSelectType.DisplayMember = "Key";
                    this.cmbSelectType.ValueMember = "Value";
                    this.cmbSelectType.DataSource = new BindingSource(this.m_dicMatchCL8000Type, null);
                    this.cmbSelectType.SelectedIndex = 0;

                    this.cmbKeypadType.DisplayMember = "Key";
                    this.cmbKeypadType.ValueMember = "Value";
                    this.cmbKeypadType.DataSource = new BindingSource(this.m_dicMatchCL8000KeypadType, null);
                    this.cmbKeypadType.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Changing the CL8000 type rebinds the keypad combo, which resets it to its first entry
        /// (Fixed), and then rebuilds the list for the new pair. The rebind comes first so the cast
        /// on cmbKeypadType.SelectedValue reads the reset value. For example, switching from
        /// Standard_10in with Full to Standard_15in shows the 15-inch Fixed list.
        /// </summary>
        private void cmbSelectType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cmbKeypadType.DisplayMember = "Key";
            this.cmbKeypadType.ValueMember = "Value";
            this.cmbKeypadType.DataSource = new BindingSource(this.m_dicMatchCL8000KeypadType, null);
            this.cmbKeypadType.SelectedIndex = 0;

            this.Init_lstviewCL8000((CL8000Type)this.cmbSelectType.SelectedValue, (CL8000KeypadType)this.cmbKeypadType.SelectedValue);
        }

        /// <summary>
        /// Rebuilds the CL8000 list when the keypad type changes. For the Self type the new value
        /// makes no difference, because the Self layouts are listed regardless.
        /// </summary>
        private void cmbKeypadType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Init_lstviewCL8000((CL8000Type)this.cmbSelectType.SelectedValue, (CL8000KeypadType)this.cmbKeypadType.SelectedValue);
        }

        /// <summary>
        /// Replaces the CL8000 list for a type and keypad-type pair, and enables cmbKeypadType only
        /// for the two Standard types. Image indices reuse shared artwork. The Self 6x3 to 8x5
        /// items use the CL7200 images 7 to 9, and 15-inch Fixed 3x2 uses index 29, keyed
        /// "keypad_3x2.png". A CL8000Type outside the three cases leaves the list empty.
        /// </summary>
        private void Init_lstviewCL8000(CL8000Type cL8000Type, CL8000KeypadType cL8000KeypadType)
        {
            this.lstviewCL8000.Clear();

            switch (cL8000Type)
            {
                case CL8000Type.Self:
                    this.cmbKeypadType.Enabled = false;
                    this.lstviewCL8000.Items.Add(this.CL8000_SELF_1X1, 14);
                    this.lstviewCL8000.Items.Add(this.CL8000_SELF_2X1, 15);
                    this.lstviewCL8000.Items.Add(this.CL8000_SELF_3X2, 16);
                    this.lstviewCL8000.Items.Add(this.CL8000_SELF_4X2, 17);
                    this.lstviewCL8000.Items.Add(this.CL8000_SELF_5X3, 18);
                    this.lstviewCL8000.Items.Add(this.CL8000_SELF_6X3, 7);
                    this.lstviewCL8000.Items.Add(this.CL8000_SELF_7X4, 8);
                    this.lstviewCL8000.Items.Add(this.CL8000_SELF_8X5, 9);
                    break;

                case CL8000Type.Standard_15in:
                    this.cmbKeypadType.Enabled = true;

                    // Fixed gets the standard 15-inch grids plus the extended ones, whose images
                    // 32 to 35 are keyed "keypad_cl8000_extendedType_15in_*". Any other keypad
                    // type gets the Full list.
                    if (cL8000KeypadType == CL8000KeypadType.Fixed)
                    {
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FIXED_3x2, 29);
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FIXED_4x3, 30);
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FIXED_5x4, 31);
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FIXED_7x5, 20);
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FIXED_8x6, 19);
                        this.lstviewCL8000.Items.Add(this.CL8000_15INCH_EXTENDED_TYPE_7x5, 32);
                        this.lstviewCL8000.Items.Add(this.CL8000_15INCH_EXTENDED_TYPE_6x4, 33);
                        this.lstviewCL8000.Items.Add(this.CL8000_15INCH_EXTENDED_TYPE_5x3, 34);
                        this.lstviewCL8000.Items.Add(this.CL8000_15INCH_EXTENDED_TYPE_4x2, 35);
                    }
                    else
                    {
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FULL_4x2, 17);
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FULL_5x3, 18);
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FULL_7x4, 8);
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FULL_9x6, 23);
                        this.lstviewCL8000.Items.Add(this.STANDARD_15IN_FULL_11x7, 22);
                    }
                    break;

                case CL8000Type.Standard_10in:
                    this.cmbKeypadType.Enabled = true;

                    // Fixed gets the standard 10-inch grids plus the extended ones, whose images
                    // 36 to 39 are keyed "keypad_cl8000_extendedType_10in_*". Any other keypad
                    // type gets the Full list.
                    if (cL8000KeypadType == CL8000KeypadType.Fixed)
                    {
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FIXED_2x2, 27);
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FIXED_3x3, 26);
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FIXED_4x5, 25);
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FIXED_5x6, 24);
                        this.lstviewCL8000.Items.Add(this.CL8000_10INCH_EXTENDED_TYPE_5x4, 36);
                        this.lstviewCL8000.Items.Add(this.CL8000_10INCH_EXTENDED_TYPE_4x4, 37);
                        this.lstviewCL8000.Items.Add(this.CL8000_10INCH_EXTENDED_TYPE_3x3, 38);
                        this.lstviewCL8000.Items.Add(this.CL8000_10INCH_EXTENDED_TYPE_3x2, 39);
                    }
                    else
                    {
                        // The Full 10-inch items reuse images 29 to 31, the same ones as the
                        // 15-inch Fixed grids, along with the plain grid images 28, 20 and 19.
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FULL_3x2, 29);
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FULL_4x3, 30);
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FULL_5x4, 31);
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FULL_6x4, 28);
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FULL_7x5, 20);
                        this.lstviewCL8000.Items.Add(this.STANDARD_10IN_FULL_8x6, 19);
                    }
                    break;

            }
        }



    }
}
