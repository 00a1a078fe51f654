// Stand-in for the DataMatrix barcode control library (DataMatrix.BarcodeCtrl), which NuGet does
// not serve. Only what frmPLU uses: a component holding the barcode text and drawing it into a
// bitmap. The drawing is done by ZXing.Net (Code 128, or EAN-13 for 12/13 digits).
using System.ComponentModel;
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace DataMatrix
{
	public class BarcodeCtrl : Component
	{
		public BarcodeCtrl()
		{
		}

		public BarcodeCtrl(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>
		/// The text the barcode holds.
		/// </summary>
		public string BarcodeText { get; set; }

		/// <summary>
		/// Draws BarcodeText as a barcode of the given size (with its text under the bars); null
		/// when there is no text.
		/// </summary>
		public Bitmap GetBarcodeImage(int nWidth, int nHeight)
		{
			if (string.IsNullOrEmpty(BarcodeText))
				return null;
			bool blEan = (BarcodeText.Length == 12 || BarcodeText.Length == 13) && IsDigits(BarcodeText);
			BarcodeWriter writer = new BarcodeWriter();
			writer.Format = blEan ? BarcodeFormat.EAN_13 : BarcodeFormat.CODE_128;
			writer.Options = new EncodingOptions() { Width = nWidth, Height = nHeight, Margin = 10, PureBarcode = false };
			return writer.Write(BarcodeText);
		}

		private static bool IsDigits(string str)
		{
			foreach (char ch in str)
			{
				if (ch < '0' || ch > '9')
					return false;
			}
			return true;
		}
	}
}
