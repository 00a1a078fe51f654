using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms;

namespace ChartExample
{
	/// <summary>
	/// A host form that puts a Chart on itself and fills it by hand, as a user of the library
	/// does. Without a licence key the Chart cannot be constructed: the LicenseException is shown
	/// on the form (and written to the console) instead of the chart.
	/// </summary>
	public class ChartForm : Form
	{
		private readonly Label status;

		public ChartForm()
		{
			Text = "DravoTec chart example";
			ClientSize = new Size(640, 400);

			status = new Label();
			status.Dock = DockStyle.Bottom;
			status.Height = 48;
			Controls.Add(status);

			try
			{
				Chart chart = new Chart();
				chart.Dock = DockStyle.Fill;
				Controls.Add(chart);

				// Two series of six points: monthly sales and costs.
				chart.Gallery = Gallery.Bar;
				chart.Data.Series = 2;
				chart.Data.Points = 6;
				for (int p = 0; p < 6; p++)
				{
					chart.Data[0, p] = 10 + 3 * p;
					chart.Data[1, p] = 8 + 2 * p;
				}
				status.Text = "Chart filled: 2 series x 6 points.";
			}
			catch (LicenseException ex)
			{
				status.ForeColor = Color.DarkRed;
				status.Text = "The chart cannot be shown: " + ex.Message;
				Console.Error.WriteLine("LicenseException: " + ex.Message);
			}
		}

		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Form form = new ChartForm();
			// "/close" closes the form as soon as it has been shown (for a run without a user).
			if (Array.IndexOf(args, "/close") >= 0)
				form.Shown += delegate { form.Close(); };
			Application.Run(form);
		}
	}
}
