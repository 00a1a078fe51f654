/*
 * Shows the About dialog. It fills the version label from the product version and from the build
 * date read out of the header of the running assembly's file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace CL_Works_Pro_LabelEditor
{
	public class frmAbout : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblVersion;
        private System.ComponentModel.IContainer components;

        public frmAbout()
		{
			
			InitializeComponent();

            lblVersion.Text = string.Format("V{0} ({1})", Application.ProductVersion.Substring(0, Application.ProductVersion.LastIndexOf('.')), RetrieveLinkerTimestamp().ToString("yyyyMMdd"));
		}

        /// <summary>
        /// Reads the first 2048 bytes of the calling assembly's file. In the PE format, offset 60
        /// holds the position of the PE header, and 8 bytes past it lies the linker timestamp in
        /// seconds since 1970.
        /// </summary>
        private DateTime RetrieveLinkerTimestamp()
        {
            string filePath = Assembly.GetCallingAssembly().Location;

            byte[] b = new byte[2048];
            Stream s = null;
            try
            {
                s = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                s.Read(b, 0, 2048);
            }
            finally
            {
                if (s != null) s.Close();
            }
            int i = BitConverter.ToInt32(b, 60);
            int secondsSince1970 = BitConverter.ToInt32(b, i + 8);
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(secondsSince1970);
            // Only the whole hours of the local UTC offset are added, so any minutes in the offset
            // are ignored.
            dt = dt.AddHours(TimeZone.CurrentTimeZone.GetUtcOffset(dt).Hours);
            return dt;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(168, 185);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(5);
            this.label1.Size = new System.Drawing.Size(379, 34);
            this.label1.TabIndex = 0;
            this.label1.Text = "This software uses the FreeImage open source image library.\r\nSee http://freeimage" +
    ".sourceforge.net for details.";
            // 
            // lblVersion
            // 
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblVersion.Location = new System.Drawing.Point(360, 102);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Padding = new System.Windows.Forms.Padding(5);
            this.lblVersion.Size = new System.Drawing.Size(130, 26);
            this.lblVersion.TabIndex = 0;
            this.lblVersion.Text = "Version here";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // frmAbout
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::CL_Works_Pro_LabelEditor.Properties.Resources.Info;
            this.ClientSize = new System.Drawing.Size(577, 279);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About...";
            this.ResumeLayout(false);

        }
		#endregion
	}
}
