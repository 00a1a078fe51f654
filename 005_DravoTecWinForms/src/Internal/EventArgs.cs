/*
 * Defines event arguments for owner-drawn command items, covering drawing, measuring and HTML
 * rendering. Draw and measure arguments capture the graphics, font, index and sub-index at
 * construction and expose them read-only. Measure arguments also carry a width and height that a
 * handler fills in. Render arguments have only settable properties and start unset.
 */
using System.Drawing;

namespace DravoTec.WinForms.Internal {
	/// <summary>
	/// State and Param are passed through unchanged; these arguments only expose what the raiser
	/// supplied.
	/// </summary>
	public class DrawItemCmdEventArgs : System.EventArgs {
		private System.Drawing.Graphics g;
		private int nIndex;
		private System.Drawing.Rectangle r;
		private DrawItemCmdState nState;
		private int nSubIndex;
		private int nParam;
		private System.Drawing.Font font;

		public DrawItemCmdEventArgs(System.Drawing.Graphics g, System.Drawing.Font font, System.Drawing.Rectangle r, int nIndex, DrawItemCmdState nState, int nSubIndex, int nParam) {
			this.g = g;
			this.nIndex = nIndex;
			this.r = r;
			this.nState = nState;
			this.nSubIndex = nSubIndex;
			this.nParam = nParam;
			this.font = font;
		}
		public Graphics Graphics {
			get {return g;}
		}

		public int Index {
			get {return nIndex;}
		}

		public Rectangle Bounds {
			get {return r;}
		}

		public DrawItemCmdState State {
			get {return nState;}
		}

		public int SubIndex {
			get {return nSubIndex;}
		}

		public int Param {
			get {return nParam;}
		}

		public Font Font {
			get {
				return font;
			}
		}

		};
	/// <summary>
	/// The raiser reads ItemWidth and ItemHeight back after handlers run.
	/// </summary>
	public sealed class MeasureItemCmdEventArgs : System.EventArgs {
		private System.Drawing.Graphics g;
		private int nIndex;
		private int nItemWidth;
		private int nItemHeight;
		/// <summary>
		/// Unlike the other fields, font is internal, so code in this assembly can change it after
		/// construction.
		/// </summary>
		internal System.Drawing.Font font;
		private int nSubIndex;

		public MeasureItemCmdEventArgs(System.Drawing.Graphics g, System.Drawing.Font font, int nIndex, int nSubIndex) {
			this.g = g;
			this.nIndex = nIndex;
			this.font = font;
			this.nSubIndex = nSubIndex;
		}

		public Graphics Graphics {
			get {return g;}
		}

		public int Index {
			get {return nIndex;}
		}

		/// <summary>
		/// This stays 0 until a handler assigns it.
		/// </summary>
		public int ItemWidth {
			get {return nItemWidth;}
			set {nItemWidth = value;}
		}

		/// <summary>
		/// This also stays 0 unless a handler sets it.
		/// </summary>
		public int ItemHeight {
			get {return nItemHeight;}
			set {nItemHeight = value;}
		}

		public Font Font {
			get {return font;}
		}

		public int SubIndex {
			get {
				return nSubIndex;
			}
		}

	}

	/// <summary>
	/// The constructor sets nothing: InnerHtml and ImageName start null, and both indices start at
	/// 0.
	/// </summary>
	public sealed class RenderItemCmdEventArgs : System.EventArgs {
		string innerHtml;
	  int index, subIndex;
    string imageName;

	  public RenderItemCmdEventArgs() {
		}

		public string InnerHtml {
			get {return innerHtml;}
			set {innerHtml = value;}
		}

		public int Index {
	    get { return index; }
	    set { index = value; }
	  }

	  public int SubIndex {
		get {
			return subIndex;
		}
			set {
				subIndex = value;
			}

	  }

    public string ImageName {
      get {
        return imageName;
      }
      set {
        imageName = value;
      }
    }
}

}
