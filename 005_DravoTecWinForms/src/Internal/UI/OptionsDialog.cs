/*
 * Shows a modal, tabbed settings dialog whose pages come from an ISettingsPageProvider, and
 * provides static factories that build WinForms controls from localized resources. ShowOptions
 * creates the dialog, shows it modally, disposes it and reports whether OK finished. Each factory
 * selects a resource entry by name through ResourceContext.SetCurrent, then copies onto the new
 * control only the values that are present. ApplyControlSettings handles the properties shared by
 * every control, plus DPI scaling. A flag array parallel to the pages marks which pages count as
 * loaded, and ApplyChanges validates and then applies only those pages before notifying a Chart
 * instance.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Resources;
using System.Data;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal.UI {
	/// <summary>Custom dialog used for editing properties</summary>
	internal sealed class OptionsDialog: Form {
		private System.Windows.Forms.TabControl tabPages;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button applyButton;
		private System.ComponentModel.Container components;
		/// <summary>
		/// Parallel to pages, one flag per page. A page is validated and applied by ApplyChanges
		/// only when its flag is true.
		/// </summary>
		private bool[] loadedPages;
		private object instance;
		private AxisPageBase[] pages;
		private System.Resources.ResourceSet resources;
		private IUIObject uiObject;
		int selectedTab;

		public OptionsDialog(object instance, IUIObject uiobject, ISettingsPageProvider category, System.Resources.ResourceSet resources, int defaultTab) {
			// Must be stored before InitializeComponent, because InitializeComponent builds its
			// ResourceContext from this field.
			this.resources = resources;
			this.InitializeComponent();
			// Set after InitializeComponent, so it replaces any AutoScaleDimensions that
			// ApplyFormSettings took from the AutoScaleBaseSize resource.
			this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.pages = category.GetDialogPages(this);
			this.loadedPages = new bool[this.pages.Length];
			this.instance = instance;
			this.uiObject = uiobject;

			foreach (AxisPageBase page in this.pages) {
				this.tabPages.Controls.Add(page);
				page.Bind(this.instance, this.uiObject, this);
			}

			// The default page is flagged before its index is selected, so the tab-change handler
			// finds it already loaded and does not bind it again.
			this.loadedPages[defaultTab] = true;
			this.selectedTab = defaultTab;
			this.tabPages.SelectedIndex = this.selectedTab;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		}
		
		/// <summary>Clean up any resources being used</summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.components != null) {
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each Create call moves the shared context to its own entry name before reading, so the
		/// calls can run in any order. ApplyFormSettings runs before the controls are added, so
		/// scaling the form does not scale its children a second time.
		/// </summary>
		private void InitializeComponent() {
			ResourceContext context = new ResourceContext(this.resources, typeof(DravoTec.WinForms.Internal.UI.OptionsDialog));
			
			this.SuspendLayout();
			this.okButton = OptionsDialog.CreateButton(context, "btnOk");
			this.cancelButton = OptionsDialog.CreateButton(context, "btnCancel");
			this.applyButton = OptionsDialog.CreateButton(context, "btnApply");
			this.tabPages = OptionsDialog.CreateTabControl(context, "tabPages");
			this.okButton.Click += new System.EventHandler(this.OnOkClick);
			this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
			this.applyButton.Click += new System.EventHandler(this.OnApplyClick);
			this.tabPages.SelectedIndexChanged += new System.EventHandler(this.OnSelectedTabChanged);

			ApplyFormSettings(context, (System.Windows.Forms.Form)this);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cancelButton,
																		  this.okButton,
																		  this.applyButton,
																		  this.tabPages});
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}

		/// <summary>Displayes a dialog with a list of properties to edit</summary>
		internal static bool ShowOptions(object owner, object instance, IUIObject uiobject, int defaultTab, System.Resources.ResourceSet resources) {
			// An owner that does not provide pages gets false back, and no dialog is created or
			// shown.
			ISettingsPageProvider category = owner as ISettingsPageProvider;
			
			if (category == null)
				return false;

			OptionsDialog dlg = new OptionsDialog(instance, uiobject, category, resources, defaultTab);
			// Only DialogResult.OK counts as success. The OK button sets it after the changes
			// apply, and closing any other way yields Cancel.
			bool b = dlg.ShowDialog(owner as System.Windows.Forms.Control) == DialogResult.OK;
			// Disposed here because closing a dialog shown with ShowDialog hides it without
			// disposing it.
			dlg.Dispose();

			return b;
		}

		protected override void OnLoad(EventArgs e) {
			// Runs the tab handler with null arguments, which it ignores, so the page selected at
			// load time goes through the same lazy-binding path as a later tab switch.
			this.OnSelectedTabChanged(null, null);
		}

		private void OnSelectedTabChanged(object sender, EventArgs e) {
			int ai = this.tabPages.SelectedIndex;
			// The page is bound only the first time it becomes selected. The flag is set before
			// Bind, which also marks the page for validation and apply in ApplyChanges.
			if (this.loadedPages[ai] == false) {
				this.loadedPages[ai] = true;
				this.pages[ai].Bind(this.instance, this.uiObject, this);
			}
		}

		/// <summary>Localizes control properties</summary>
		internal static void ApplyFormSettings(ResourceContext context, System.Windows.Forms.Form target) {
			// "$this" selects the form's own resource entry. The common control properties are
			// applied first, then the properties that only a Form has.
			context.SetCurrent("$this");
			ApplyControlSettings(context, (System.Windows.Forms.Control)target);

			object aRegion;

			// The value is read as a Size and converted to SizeF. For example, a stored 6×13
			// becomes 6.0×13.0.
			aRegion = context.GetObject("AutoScaleBaseSize");
			if (aRegion != null)
				target.AutoScaleDimensions = (System.Drawing.SizeF)(System.Drawing.Size)aRegion;
			aRegion = context.GetObject("AutoScroll");
			if (aRegion != null)
				target.AutoScroll = (bool)aRegion;
			aRegion = context.GetObject("AutoScrollMargin");
			if (aRegion != null)
				target.AutoScrollMargin = (System.Drawing.Size)aRegion;
			aRegion = context.GetObject("AutoScrollMinSize");
			if (aRegion != null)
				target.AutoScrollMinSize = (System.Drawing.Size)aRegion;
			aRegion = context.GetObject("BackgroundImage");
			if (aRegion != null)
				target.BackgroundImage = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("ClientSize");
			if (aRegion != null)
				target.ClientSize = (System.Drawing.Size)aRegion;
			aRegion = context.GetObject("Icon");
			if (aRegion != null)
				target.Icon = (System.Drawing.Icon)aRegion;
			aRegion = context.GetObject("MaximumSize");
			if (aRegion != null)
				target.MaximumSize = (System.Drawing.Size)aRegion;
			aRegion = context.GetObject("MinimumSize");
			if (aRegion != null)
				target.MinimumSize = (System.Drawing.Size)aRegion;
			aRegion = context.GetObject("StartPosition");
			if (aRegion != null)
				target.StartPosition = (System.Windows.Forms.FormStartPosition)aRegion;
		}

		/// <summary>Localizes control properties</summary>
		internal static void ApplyControlSettings(ResourceContext context, System.Windows.Forms.Control target) {
			// Each value is assigned only when its resource is present, so a missing key leaves
			// the control's default in place. The exceptions are the two accessible strings, which
			// are always assigned, and the name, which is always taken from the context's current
			// entry.
			object aRegion;

			aRegion = context.GetObject("Location");
			if (aRegion != null)
				target.Location = (System.Drawing.Point)aRegion;
			aRegion = context.GetObject("Size");
			if (aRegion != null)
				target.Size = (System.Drawing.Size)aRegion;
			aRegion = context.GetObject("TabIndex");
			if (aRegion != null)
				target.TabIndex = (int)aRegion;
			target.AccessibleDescription = context.GetString("AccessibleDescription");
			target.AccessibleName = context.GetString("AccessibleName");
			aRegion = context.GetString("Text");
			if (aRegion != null)
				target.Text = (string)aRegion;
			aRegion = context.GetObject("Anchor");
			if (aRegion != null)
				target.Anchor = (System.Windows.Forms.AnchorStyles)aRegion;
			aRegion = context.GetObject("Cursor");
			if (aRegion != null)
				target.Cursor = (System.Windows.Forms.Cursor)aRegion;
			aRegion = context.GetObject("Dock");
			if (aRegion != null)
				target.Dock = (System.Windows.Forms.DockStyle)aRegion;
			aRegion = context.GetObject("Enabled");
			if (aRegion != null)
				target.Enabled = (bool)aRegion;
			aRegion = context.GetObject("Font");
			if (aRegion != null)
				target.Font = (System.Drawing.Font)aRegion;
			aRegion = context.GetObject("ImeMode");
			if (aRegion != null)
				target.ImeMode = (System.Windows.Forms.ImeMode)aRegion;
			aRegion = context.GetObject("RightToLeft");
			if (aRegion != null)
				target.RightToLeft = (System.Windows.Forms.RightToLeft)aRegion;
			aRegion = context.GetObject("Visible");
			if (aRegion != null)
				target.Visible = (bool)aRegion;
			// Scaling runs last, so the Location and Size resources are treated as 96-DPI values.
			// At 144 DPI the factor is 144 / 96.0 = 1.5, so a stored location of (10, 20) and size
			// of (100, 30) become (15, 30) and (150, 45). At 96 DPI nothing is scaled.
			target.Name = context.Name;
			if (ScaleInfoBase.ScreenDpi != 96)
				target.Scale(new SizeF((float)(ScaleInfoBase.ScreenDpi / 96.0), (float)(ScaleInfoBase.ScreenDpi / 96.0)));
		}

		/// <summary>
		/// Common settings, and therefore scaling, are applied before the child controls are added.
		/// Children built by the other factories have already been scaled, so the group box's Scale
		/// call does not scale them twice.
		/// </summary>
		internal static System.Windows.Forms.GroupBox CreateGroupBox(ResourceContext context, string name, System.Windows.Forms.Control[] controls) {
			System.Windows.Forms.GroupBox aGroupBox = new System.Windows.Forms.GroupBox();
			context.SetCurrent(name);
			ApplyControlSettings(context, (System.Windows.Forms.Control)aGroupBox);

			object arg;
			arg = context.GetObject("BackgroundImage");
			if (arg != null)
				aGroupBox.BackgroundImage = (System.Drawing.Image)arg;
			// A group box only contains other controls, so it is kept out of the tab order.
			aGroupBox.TabStop = false;
			aGroupBox.SuspendLayout();
			aGroupBox.Controls.AddRange(controls);
			aGroupBox.ResumeLayout();
			return aGroupBox;
		}

		internal static System.Windows.Forms.Label CreateLabel(ResourceContext context, string name) {
			System.Windows.Forms.Label aLabel = new System.Windows.Forms.Label();
			context.SetCurrent(name);

			object aRegion;
			// AutoSize is applied before the common settings, so the Size resource is assigned
			// while AutoSize already has its final value.
			aRegion = context.GetObject("AutoSize");
			if (aRegion != null)
				aLabel.AutoSize = (bool)aRegion;
			ApplyControlSettings(context, (System.Windows.Forms.Control)aLabel);
			aRegion = context.GetObject("Image");
			if (aRegion != null)
				aLabel.Image = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("ImageAlign");
			if (aRegion != null)
				aLabel.ImageAlign = (System.Drawing.ContentAlignment)aRegion;
			aRegion = context.GetObject("ImageIndex");
			if (aRegion != null)
				aLabel.ImageIndex = (int)aRegion;
			aRegion = context.GetObject("TextAlign");
			if (aRegion != null)
				aLabel.TextAlign = (System.Drawing.ContentAlignment)aRegion;
			return aLabel;
		}

		/// <summary>Allows to create controll</summary>
		internal static System.Windows.Forms.Button CreateButton(ResourceContext context, string name) {
			System.Windows.Forms.Button aButton = new System.Windows.Forms.Button();
			context.SetCurrent(name);
			ApplyControlSettings(context, (System.Windows.Forms.Control)aButton);

			object aRegion;
			aRegion = context.GetObject("BackgroundImage");
			if (aRegion != null)
				aButton.BackgroundImage = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("FlatStyle");
			if (aRegion != null)
				aButton.FlatStyle = (System.Windows.Forms.FlatStyle)aRegion;
			aRegion = context.GetObject("Image");
			if (aRegion != null)
				aButton.Image = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("ImageAlign");
			if (aRegion != null)
				aButton.ImageAlign = (System.Drawing.ContentAlignment)aRegion;
			aRegion = context.GetObject("ImageIndex");
			if (aRegion != null)
				aButton.ImageIndex = (int)aRegion;
			aRegion = context.GetObject("TextAlign");
			if (aRegion != null)
				aButton.TextAlign = (System.Drawing.ContentAlignment)aRegion;
			return aButton;
		}

		private static System.Windows.Forms.TabControl CreateTabControl(ResourceContext context, string name) {
			System.Windows.Forms.TabControl aTabControl = new System.Windows.Forms.TabControl();
			// A SelectedIndex resource is read here, but the constructor later sets the dialog's
			// selection to defaultTab.
			context.SetCurrent(name);
			
			object aRegion;
			ApplyControlSettings(context, (System.Windows.Forms.Control)aTabControl);
			aRegion = context.GetObject("Alignment");
			if (aRegion != null)
				aTabControl.Alignment = (System.Windows.Forms.TabAlignment)aRegion;
			aRegion = context.GetObject("Appearance");
			if (aRegion != null)
				aTabControl.Appearance = (System.Windows.Forms.TabAppearance)aRegion;
			aRegion = context.GetObject("BackgroundImage");
			if (aRegion != null)
				aTabControl.BackgroundImage = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("ItemSize");
			if (aRegion != null)
				aTabControl.ItemSize = (System.Drawing.Size)aRegion;
			aRegion = context.GetObject("Padding");
			if (aRegion != null)
				aTabControl.Padding = (System.Drawing.Point)aRegion;
			aRegion = context.GetObject("SelectedIndex");
			if (aRegion != null)
				aTabControl.SelectedIndex = (int)aRegion;
			aRegion = context.GetObject("ShowToolTips");
			if (aRegion != null)
				aTabControl.ShowToolTips = (bool)aRegion;
			return aTabControl;
		}

		/// <summary>
		/// Shared by the plain and command combo boxes, so both read the same keys for their entry
		/// name.
		/// </summary>
		private static void InitializeComboBox(System.Windows.Forms.ComboBox comboBox, ResourceContext context, string name) {
			context.SetCurrent(name);
			ApplyControlSettings(context, (System.Windows.Forms.Control)comboBox);

			object aRegion;
			aRegion = context.GetObject("BackgroundImage");
			if (aRegion != null)
				comboBox.BackgroundImage = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("IntegralHeight");
			if (aRegion != null)
				comboBox.IntegralHeight = (bool)aRegion;
			aRegion = context.GetObject("MaxLength");
			if (aRegion != null)
				comboBox.MaxLength = (int)aRegion;
			aRegion = context.GetObject("ItemHeight");
			// Unlike the other sizes, ItemHeight is stored in logical units and converted with
			// LogicalToScreen, because the Scale call in ApplyControlSettings does not change it.
			if (aRegion != null)
				comboBox.ItemHeight = ScaleInfoBase.LogicalToScreen((int)aRegion);
			aRegion = context.GetObject("MaxDropDownItems");
			if (aRegion != null)
				comboBox.MaxDropDownItems = (int)aRegion;
			// Always forced to DropDownList, whatever the resources say, so the user can only pick
			// one of the listed items.
			comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		}

		/// <summary>Allows to create controll</summary>
		internal static System.Windows.Forms.ComboBox CreateComboBox(ResourceContext context, string name) {
			System.Windows.Forms.ComboBox aComboBox = new System.Windows.Forms.ComboBox();
			InitializeComboBox(aComboBox, context, name);

			return aComboBox;
		}

		/// <summary>Allows to create controll</summary>
		internal static DravoTec.WinForms.CommandComboBox CreateCommandComboBox(ResourceContext context, string name, DravoTec.WinForms.CommandCollection commands, int first, int second, int third) {
			DravoTec.WinForms.CommandComboBox aCommandComboBox = new DravoTec.WinForms.CommandComboBox(commands);
			InitializeComboBox(aCommandComboBox, context, name);
			// Items are rebuilt only after the resource settings are applied. The three indices
			// are passed to RebuildItems unchanged.
			aCommandComboBox.RebuildItems(first, second, third);

			return aCommandComboBox;
		}

		/// <summary>Allows to create controll</summary>
		internal static DravoTec.WinForms.CommandDropButton CreateCommandPanel(ResourceContext context, string name, DravoTec.WinForms.CommandCollection commands, int first, int second) {
			// Only the common control settings are read for this control. The command indices go
			// to its constructor.
			DravoTec.WinForms.CommandDropButton aCommandButton = new DravoTec.WinForms.CommandDropButton(commands, first, second);
			context.SetCurrent(name);
			ApplyControlSettings(context, (System.Windows.Forms.Control)aCommandButton);

			return aCommandButton;
		}

		/// <summary>Allows to create controll</summary>
		internal static System.Windows.Forms.ComboBox CreateItemComboBox(ResourceContext context, string name, System.Resources.ResourceSet resourceSet, string prefix) {
			// The items come from resourceSet, which is a separate source from the context that
			// supplies the layout settings.
			System.Windows.Forms.ComboBox aComboBox = CreateComboBox(context, name);
			System.Windows.Forms.ComboBox.ObjectCollection items = aComboBox.Items;
			StringBuilder sb = new StringBuilder(prefix);
			int length = prefix.Length;

			// Reads keys prefix0, prefix1 and so on, and stops at the first missing one. With
			// prefix "Mode" and keys Mode0 and Mode1 present, two items are added and the Mode2
			// lookup ends the loop. A gap in the numbering hides every later key, and a missing
			// prefix0 leaves the list empty.
			for (int i = 0; true; i++) {
				// Cuts the builder back to the bare prefix so that each number replaces the
				// previous one instead of being appended to it.
				sb.Length = length;
				sb.Append(i);
				string text = resourceSet.GetString(sb.ToString());

				if (text == null) break;

				items.Add(text);
			}
			
			return aComboBox;
		}

		/// <summary>Allows to create controll</summary>
		internal static System.Windows.Forms.CheckBox CreateCheckBox(ResourceContext context, string name) {
			System.Windows.Forms.CheckBox aCheckBox = new System.Windows.Forms.CheckBox();
			context.SetCurrent(name);
			ApplyControlSettings(context, (System.Windows.Forms.Control)aCheckBox);

			object aRegion;
			aRegion = context.GetObject("Appearance");
			if (aRegion != null)
				aCheckBox.Appearance = (System.Windows.Forms.Appearance)aRegion;
			aRegion = context.GetObject("BackgroundImage");
			if (aRegion != null)
				aCheckBox.BackgroundImage = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("CheckAlign");
			if (aRegion != null)
				aCheckBox.CheckAlign = (System.Drawing.ContentAlignment)aRegion;
			aRegion = context.GetObject("FlatStyle");
			if (aRegion != null)
				aCheckBox.FlatStyle = (System.Windows.Forms.FlatStyle)aRegion;
			aRegion = context.GetObject("Image");
			if (aRegion != null)
				aCheckBox.Image = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("ImageAlign");
			if (aRegion != null)
				aCheckBox.ImageAlign = (System.Drawing.ContentAlignment)aRegion;
			aRegion = context.GetObject("ImageIndex");
			if (aRegion != null)
				aCheckBox.ImageIndex = (int)aRegion;
			aRegion = context.GetObject("TextAlign");
			if (aRegion != null)
				aCheckBox.TextAlign = (System.Drawing.ContentAlignment)aRegion;
			return aCheckBox;
		}

		/// <summary>Allows to create controll</summary>
		internal static System.Windows.Forms.RadioButton CreateRadioButton(ResourceContext context, string name) {
			System.Windows.Forms.RadioButton aRadioButton = new System.Windows.Forms.RadioButton();
			context.SetCurrent(name);
			ApplyControlSettings(context, (System.Windows.Forms.Control)aRadioButton);

			object aRegion;
			aRegion = context.GetObject("Appearance");
			if (aRegion != null)
				aRadioButton.Appearance = (System.Windows.Forms.Appearance)aRegion;
			aRegion = context.GetObject("BackgroundImage");
			if (aRegion != null)
				aRadioButton.BackgroundImage = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("CheckAlign");
			if (aRegion != null)
				aRadioButton.CheckAlign = (System.Drawing.ContentAlignment)aRegion;
			aRegion = context.GetObject("FlatStyle");
			if (aRegion != null)
				aRadioButton.FlatStyle = (System.Windows.Forms.FlatStyle)aRegion;
			aRegion = context.GetObject("Image");
			if (aRegion != null)
				aRadioButton.Image = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("ImageAlign");
			if (aRegion != null)
				aRadioButton.ImageAlign = (System.Drawing.ContentAlignment)aRegion;
			aRegion = context.GetObject("ImageIndex");
			if (aRegion != null)
				aRadioButton.ImageIndex = (int)aRegion;
			aRegion = context.GetObject("TextAlign");
			if (aRegion != null)
				aRadioButton.TextAlign = (System.Drawing.ContentAlignment)aRegion;
			return aRadioButton;
		}

		/// <summary>Allows to create controll</summary>
		internal static System.Windows.Forms.TextBox CreateTextBox(ResourceContext context, string name) {
			System.Windows.Forms.TextBox aTextBox = new System.Windows.Forms.TextBox();
			context.SetCurrent(name);
			
			// AutoSize is read before the common settings for the same reason as in CreateLabel.
			object aRegion;
			aRegion = context.GetObject("AutoSize");
			if (aRegion != null)
				aTextBox.AutoSize = (bool)aRegion;
			ApplyControlSettings(context, (System.Windows.Forms.Control)aTextBox);
			aRegion = context.GetObject("BackgroundImage");

			if (aRegion != null)
				aTextBox.BackgroundImage = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("TextAlign");
			if (aRegion != null)
				aTextBox.TextAlign = (System.Windows.Forms.HorizontalAlignment)aRegion;
			aRegion = context.GetObject("MaxLength");
			if (aRegion != null)
				aTextBox.MaxLength = (int)aRegion;
			aRegion = context.GetObject("Multiline");
			if (aRegion != null)
				aTextBox.Multiline = (bool)aRegion;
			aRegion = context.GetObject("PasswordChar");
			if (aRegion != null)
				aTextBox.PasswordChar = (char)aRegion;
			aRegion = context.GetObject("ScrollBars");
			if (aRegion != null)
				aTextBox.ScrollBars = (System.Windows.Forms.ScrollBars)aRegion;
			aRegion = context.GetObject("WordWrap");
			if (aRegion != null)
				aTextBox.WordWrap = (bool)aRegion;
			return aTextBox;
		}

		/// <summary>Allows to create controll</summary>
		internal static System.Windows.Forms.Panel CreatePanel(ResourceContext context, string name) {
			System.Windows.Forms.Panel aPanel = new System.Windows.Forms.Panel();
			context.SetCurrent(name);
			ApplyControlSettings(context, (System.Windows.Forms.Control)aPanel);

			object aRegion;
			aRegion = context.GetObject("AutoScroll");
			if (aRegion != null)
				aPanel.AutoScroll = (bool)aRegion;
			aRegion = context.GetObject("AutoScrollMargin");
			if (aRegion != null)
				aPanel.AutoScrollMargin = (System.Drawing.Size)aRegion;
			aRegion = context.GetObject("AutoScrollMinSize");
			if (aRegion != null)
				aPanel.AutoScrollMinSize = (System.Drawing.Size)aRegion;
			aRegion = context.GetObject("BackgroundImage");
			if (aRegion != null)
				aPanel.BackgroundImage = (System.Drawing.Image)aRegion;
			return aPanel;
		}

		/// <summary>Allows to create controll</summary>
		internal static System.Windows.Forms.NumericUpDown CreateNumericUpDown(ResourceContext context, string name) {
			System.Windows.Forms.NumericUpDown aNumericUpDown = new System.Windows.Forms.NumericUpDown();
			context.SetCurrent(name);
			ApplyControlSettings(context, (System.Windows.Forms.Control)aNumericUpDown);

			object aRegion;
			aRegion = context.GetObject("TextAlign");
			if (aRegion != null)
				aNumericUpDown.TextAlign = (System.Windows.Forms.HorizontalAlignment)aRegion;
			aRegion = context.GetObject("ThousandsSeparator");
			if (aRegion != null)
				aNumericUpDown.ThousandsSeparator = (bool)aRegion;
			aRegion = context.GetObject("UpDownAlign");
			if (aRegion != null)
				aNumericUpDown.UpDownAlign = (System.Windows.Forms.LeftRightAlignment)aRegion;
			return aNumericUpDown;
		}

		/// <summary>Allows to create controll</summary>
		internal static System.Windows.Forms.PictureBox CreatePictureBox(ResourceContext context, string name) {
			System.Windows.Forms.PictureBox aPictureBox = new System.Windows.Forms.PictureBox();
			context.SetCurrent(name);

			object aRegion;
			ApplyControlSettings(context, (System.Windows.Forms.Control)aPictureBox);
			aRegion = context.GetObject("BackgroundImage");
			if (aRegion != null)
				aPictureBox.BackgroundImage = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("Image");
			if (aRegion != null)
				aPictureBox.Image = (System.Drawing.Image)aRegion;
			aRegion = context.GetObject("SizeMode");
			if (aRegion != null)
				aPictureBox.SizeMode = (System.Windows.Forms.PictureBoxSizeMode)aRegion;
			// A picture box only shows an image, so it is kept out of the tab order.
			aPictureBox.TabStop = false;
			return aPictureBox;
		}

		private bool ApplyChanges() {
			// All loaded pages are validated before any of them is applied, so one invalid page
			// stops every page from being applied. Pages that were never loaded are skipped in
			// both passes.
			for (int i = 0, count = this.pages.Length; i < count; i++) {				
				if (loadedPages[i] && pages[i].IsValid() == false) return false;
			}

			for (int i = 0, count = this.pages.Length; i < count; i++) {
				if (loadedPages[i])
					pages[i].Apply();
			}

			DravoTec.WinForms.Chart chart = this.instance as DravoTec.WinForms.Chart;
			if (chart != null) {
				// Only a Chart instance gets this step. uiObject is cast to IHitTestElement, so it
				// must implement that interface here or the cast throws.
				DravoTec.WinForms.CommandUIEventArgs e = new DravoTec.WinForms.CommandUIEventArgs(29696, (DravoTec.WinForms.Internal.IHitTestElement)this.uiObject);
				chart.OnInternalCommand(e);
					
				// A handled command makes the method return false, so OK keeps the dialog open.
				// The pages have already been applied by this point.
				if (e.Handled)
					return false;

				// display changes on chart
				chart.RaiseChangedByUser();
			}

			// Instances that are not a Chart report success as soon as the pages have been
			// applied.
			return true;
		}

		private void OnOkClick(object sender, EventArgs e) {			
			// The dialog closes only on success. A failed validation or a handled chart command
			// leaves it open with the user's edits still in place.
			if (this.ApplyChanges()) {
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void OnApplyClick(object sender, EventArgs e) {
			// The result is ignored, and the dialog stays open whether or not the apply succeeded.
			this.ApplyChanges();
		}

		private void OnCancelClick(object sender, EventArgs e) {
			// Closing here does not undo anything an earlier Apply click already applied.
			Close();
		}
	}
}
