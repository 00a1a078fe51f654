using System;
using System.Drawing;
using System.Windows.Forms;
using AlteVik;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
	/// <summary>
	/// Progress of a long import (Excel/CSV into the PLU list, Excel into the keypad): a progress
	/// bar the import moves (SetMinMax/SetValue), a Stop button that sets ForceStop (the import
	/// checks it between rows), and the result (SetResult) that stays shown until Close.
	/// </summary>
	public class frmStatusWindow : Form
	{
		private Label lblMessage;
		private ProgressBar prgStatus;
		private Button btnStop;
		private bool m_blFinished = false;

		/// <summary>
		/// Set when the user pressed Stop; the import stops at its next row.
		/// </summary>
		public bool ForceStop { get; private set; }

		/// <summary>
		/// The outcome given to SetResult.
		/// </summary>
		public bool Result { get; private set; }

		public string ResultMessage
		{
			get { return lblMessage.Text; }
		}

		public frmStatusWindow(string strTitle)
		{
			InitializeComponent();
			this.Text = strTitle;
			lblMessage.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "MSG_XLIMPORT_PROGRESS", "Importing...");
			btnStop.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "BTN_STOP", "Stop");
		}

		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.prgStatus = new ProgressBar();
			this.btnStop = new Button();
			this.SuspendLayout();

			this.lblMessage.Location = new Point(12, 12);
			this.lblMessage.Size = new Size(376, 40);
			this.lblMessage.Name = "lblMessage";

			this.prgStatus.Location = new Point(12, 58);
			this.prgStatus.Size = new Size(376, 22);
			this.prgStatus.Name = "prgStatus";

			this.btnStop.Location = new Point(288, 90);
			this.btnStop.Size = new Size(100, 28);
			this.btnStop.Name = "btnStop";
			this.btnStop.Click += new EventHandler(this.btnStop_Click);

			this.ClientSize = new Size(400, 130);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.prgStatus);
			this.Controls.Add(this.btnStop);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "frmStatusWindow";
			this.FormClosing += new FormClosingEventHandler(this.frmStatusWindow_FormClosing);
			this.ResumeLayout(false);
		}

		public void SetMinMax(int nMin, int nMax)
		{
			prgStatus.Minimum = nMin;
			prgStatus.Maximum = Math.Max(nMin, nMax);
			prgStatus.Value = nMin;
		}

		public void SetValue(int nValue)
		{
			prgStatus.Value = Math.Max(prgStatus.Minimum, Math.Min(prgStatus.Maximum, nValue));
			lblMessage.Text = string.Format("{0} / {1}", prgStatus.Value - prgStatus.Minimum, prgStatus.Maximum - prgStatus.Minimum);
		}

		/// <summary>
		/// Shows the outcome; the Stop button becomes Close.
		/// </summary>
		public void SetResult(bool blSuccess, string strMessage)
		{
			Result = blSuccess;
			m_blFinished = true;
			lblMessage.Text = strMessage;
			lblMessage.ForeColor = blSuccess ? SystemColors.ControlText : Color.Red;
			if (blSuccess)
				prgStatus.Value = prgStatus.Maximum;
			btnStop.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "BTN_CLOSE", "Close");
		}

		private void btnStop_Click(object sender, EventArgs e)
		{
			if (m_blFinished)
				Close();
			else
				ForceStop = true;
		}

		private void frmStatusWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing the window while the import runs stops it.
			if (!m_blFinished)
			{
				ForceStop = true;
				if (e.CloseReason == CloseReason.UserClosing)
					e.Cancel = true;
			}
		}
	}
}
