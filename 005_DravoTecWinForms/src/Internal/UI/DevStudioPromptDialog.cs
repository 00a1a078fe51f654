/*
 * Shows a fixed-size modal prompt with four message labels and two radio choices: show the chart,
 * or ask for more information. OK stays disabled until either choice is clicked. OK then records
 * the choice in MoreInfoRequested, sets the result to OK and closes the form.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

namespace DravoTec.WinForms.Internal.UI
{
	internal sealed class DevStudioPromptDialog : Form
	{

		public DevStudioPromptDialog(Chart chart)
		{
			ResourceSet resources = chart.GetResourceSet("UI.DevStudioPrompt", typeof(ResourceSetOptimized));
			ResourceContext context = new ResourceContext(resources,typeof(DevStudioPromptDialog));
			OptionsDialog.ApplyFormSettings(context,this);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.SuspendLayout();
			// Labels use the resource keys lbMsg1 through lbMsg4, formatted with the invariant
			// culture so the keys never depend on the user's locale.
			int index = 1;
			while (index <= 4)
			{
                this.Controls.Add(OptionsDialog.CreateLabel(context, string.Format(CultureInfo.InvariantCulture, "lbMsg{0}", index)));
				index++;
			}
			this.showChartButton = OptionsDialog.CreateRadioButton(context,"rbShowChart");
			this.moreInfoButton = OptionsDialog.CreateRadioButton(context,"rbMoreInfo");
			this.okButton = OptionsDialog.CreateButton(context,"");
			this.okButton.Enabled = false;
			EventHandler optionHandler = new EventHandler(this.OnOptionClick);
			this.showChartButton.Click += optionHandler;
			this.moreInfoButton.Click += optionHandler;
			this.okButton.Click += new EventHandler(this.OnOkClick);
			this.Controls.AddRange(new Control[]{this.showChartButton,this.moreInfoButton,this.okButton});
			this.ResumeLayout();
		}

		private void OnOptionClick(object sender, EventArgs e)
		{
			this.okButton.Enabled = true;
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			// True only when the more-information option is the checked one.
			this.MoreInfoRequested = this.moreInfoButton.Checked;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private RadioButton showChartButton;
        private RadioButton moreInfoButton;
		private Button okButton;
		public bool MoreInfoRequested;
	}

}
