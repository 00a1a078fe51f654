/*
 * Lets the user pick an old main database file and an old report database file, then runs a fixed
 * series of conversion calls on the CDBConverter passed in, one series for each path that is
 * filled. MakeTableListName builds one grid row per conversion step, in the same order as the
 * calls in btnStart_Click. The public row methods take an index into that list to show totals,
 * success counts and a result icon. SetWorkResult records failures in m_isError, which
 * btnStart_Click reads after all calls return to choose the final caption.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using DBManager;

namespace DBConverter
{
	public partial class frmDBConverter : Form
	{
		#region Define variable

		/// <summary>
		/// Set once in the constructor and used only by btnStart_Click to open the old files and
		/// run each conversion step.
		/// </summary>
		private CDBConverter		m_clDbConverter;

		/// <summary>
		/// Set by SetWorkResult when any row ends in error and never cleared, so one failed row
		/// makes the whole run report an error.
		/// </summary>
		private bool				m_isError = false;
		/// <summary>
		/// Becomes true when the import starts; frmDBConverter_FormClosing then makes the dialog
		/// return OK.
		/// </summary>
		private bool				m_isStart = false;

		#endregion

		/// <summary>
		/// InitializeComponent must run before LoadCaption because the captions are written into
		/// controls it creates.
		/// </summary>
		public frmDBConverter( CDBConverter clDbConverter ) {
			InitializeComponent();
			LoadCaption();

			m_clDbConverter			= clDbConverter;

			((DataGridViewImageColumn)grdList.Columns[ "colState" ]).DefaultCellStyle.NullValue	= null;
			// Assigning the default paths raises TextChanged, so CheckValidPath runs here and
			// enables Start when a default file was found.
			txtOldDBPath.Text				= CheckOldDBPath();
			txtOldReportDBPath.Text			= CheckOldReportDBPath();
		}

		/// <summary>
		/// Each caption is looked up by category and key; the third argument repeats the designer's
		/// English text.
		/// </summary>
		private void LoadCaption() {
			lblOldDBPath.Text				= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "OLD_DB_PATH", "Old CL-Works DB Path:" );
			lblOldReportDBPath.Text			= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "OLD_DB_REPORT_PATH", "Old CL-Works Report DB Path:" );
			lblCaption.Text					= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "WORK_DESC", "Select Old versioned DB file and Press [Import Data]." );
			btnStart.Text					= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "BTN_START", "Import Data" );
			colName.HeaderText				= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "LIST_HEADER_NAME", "Name" );
			colTotal.HeaderText				= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "LIST_HEADER_TOTAL", "Total" );
			colSuccess.HeaderText			= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "LIST_HEADER_SUCCESS", "Success" );
			colState.HeaderText				= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "LIST_HEADER_RESULT", "Result" );
		}

		/// <summary>
		/// Returns the default main database path under the common documents folder if that file
		/// exists, or an empty string, which leaves the main database out of the import.
		/// </summary>
		private string CheckOldDBPath() {
			string		oldDbPath		= "";

			string		defaultPath		= Environment.GetFolderPath( Environment.SpecialFolder.CommonDocuments );
			defaultPath					= string.Format( "{0}\\ZALDETOR\\CL-Works\\Data\\MAINDATA.MDB", defaultPath );
			if( File.Exists( defaultPath ) ) {
				oldDbPath				= defaultPath;
			}

			return oldDbPath;
		}

		/// <summary>
		/// Same lookup as CheckOldDBPath, but for the report database file.
		/// </summary>
		private string CheckOldReportDBPath() {
			string		oldDbPath		= "";

			string		defaultPath		= Environment.GetFolderPath( Environment.SpecialFolder.CommonDocuments );
			defaultPath					= string.Format("{0}\\ZALDETOR\\CL-Works\\Data\\REPORT.MDB", defaultPath);
			if( File.Exists( defaultPath ) ) {
				oldDbPath				= defaultPath;
			}

			return oldDbPath;
		}

		/// <summary>
		/// Row order here must match the call order in btnStart_Click, because row indexes point
		/// into this list. With both paths filled there are 16 rows: 0–8 for the main tables and
		/// 9–15 for the reports. With only a report path, the report rows start at index 0.
		/// </summary>
		private string[] MakeTableListName() {
			List<string>		lstName			= new List<string>();

			if( txtOldDBPath.Text != "" ) {
				// MainData
				lstName.Add( AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "MENU_PLU", "PLU" ) );
				lstName.Add( AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "DISCOUNT", "Discount" ) );
				lstName.Add( AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "DEPARTMENT", "Department" ) );
				lstName.Add( AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "GROUP", "Group" ) );
				lstName.Add( AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "TAX", "Tax Rate" ) );
				lstName.Add( AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "SALEMSG", "Sale Message" ) );
				lstName.Add( AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "ORIGIN", "Origin" ) );
				lstName.Add( AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "TARE", "Tare" ) );
				lstName.Add( AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "CLERK", "Clerk" ) );
			}

			if( txtOldReportDBPath.Text != "" ) {
				// Report
				string		str				= "";
				string		captionReport	= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "REPORT", "Report" );

				str			= string.Format( "{0} - {1}", captionReport, AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "SCALE", "Scale" ) );
				lstName.Add( str );
				str			= string.Format( "{0} - {1}", captionReport, AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "PLU", "PLU" ) );
				lstName.Add( str );
				str			= string.Format( "{0} - {1}", captionReport, AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "CLERK", "Clerk" ) );
				lstName.Add( str );
				str			= string.Format( "{0} - {1}", captionReport, AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "DEPARTMENT", "Department" ) );
				lstName.Add( str );
				str			= string.Format( "{0} - {1}", captionReport, AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "GROUP", "Group" ) );
				lstName.Add( str );
				str			= string.Format( "{0} - {1}", captionReport, AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "HOURLY", "Hourly" ) );
				lstName.Add( str );
				str			= string.Format( "{0} - {1}", captionReport, AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "TAX", "Tax" ) );
				lstName.Add( str );
			}

			return lstName.ToArray();
		}

		/// <summary>
		/// Hides the path panel and moves the grid into its place, so the paths cannot be changed
		/// once the import starts.
		/// </summary>
		private void btnStart_Click( object sender, EventArgs e ) {
			pnlPath.Visible		= false;
			grdList.Top			= pnlPath.Top;
			grdList.Height		= pnlPath.Height;
			m_isStart			= true;

			SetTableList( MakeTableListName() );
			lblCaption.Text		= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "WORKING", "Now Processing. Please wait..." );

			// Every conversion call runs one after another inside this click handler, and the main
			// series finishes before the report series starts.
			if( txtOldDBPath.Text != "" ) {
				m_clDbConverter.OpenOldDB( txtOldDBPath.Text );
				m_clDbConverter.ProcConvertPlu();
				m_clDbConverter.ProcConvertDiscount();
				m_clDbConverter.ProcConvertDepart();
				m_clDbConverter.ProcConvertGroup();
				m_clDbConverter.ProcConvertTax();
				m_clDbConverter.ProcConvertSaleMsg();
				m_clDbConverter.ProcConvertOrigin();
				m_clDbConverter.ProcConvertTare();
				m_clDbConverter.ProcConvertUser();
			}

			if( txtOldReportDBPath.Text != "" ) {
				m_clDbConverter.OpenOldReportDB( txtOldReportDBPath.Text );
				m_clDbConverter.ProcConvertReportScale();
				m_clDbConverter.ProcConvertReportPlu();
				m_clDbConverter.ProcConvertReportClerk();
				m_clDbConverter.ProcConvertReportDepart();
				m_clDbConverter.ProcConvertReportGroup();
				m_clDbConverter.ProcConvertReportHourly();
				m_clDbConverter.ProcConvertReportTax();
			}

			// Only SetWorkResult sets m_isError, so this branch depends on each step reporting its
			// result before its call returns.
			if( m_isError ) {
				lblCaption.Text	= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "WORK_ERROR", "An Error occurred during on Data converting. Refer below Message." );
			}
			else {
				lblCaption.Text	= AlteVik.AppFunctions.GetCaption( AlteVik.AppDefines.AppCaptionCategory.DBConverterForm, "WORK_COMPLETE", "Data converting complete." );
			}
		}

		/// <summary>
		/// Selects the row and scrolls to it, sets its total, and resets success to "0"; the string
		/// is later read back with Convert.ToInt32.
		/// </summary>
		public void SetTotalCount( int rowIndex, int value ) {
			grdList.Rows[ rowIndex ].Selected						= true;
			grdList.FirstDisplayedScrollingRowIndex					= rowIndex;
			grdList.Rows[ rowIndex ].Cells[ "colTotal" ].Value		= value;
			grdList.Rows[ rowIndex ].Cells[ "colSuccess" ].Value	= "0";
		}

		/// <summary>
		/// The icon is success only when isSuccess is true and the success count equals the total.
		/// For example, total 10 and success 9 gives the error icon even when isSuccess is true. An
		/// empty cell counts as 0, so a row with neither value passes when isSuccess is true.
		/// </summary>
		public void SetWorkResult( int rowIndex, bool isSuccess ) {
			int				total			= 0;
			int				success			= 0;

			if( grdList.Rows[ rowIndex ].Cells[ "colTotal" ].Value != null ) {
				total						= Convert.ToInt32( grdList.Rows[ rowIndex ].Cells[ "colTotal" ].Value );
			}
			if( grdList.Rows[ rowIndex ].Cells[ "colSuccess" ].Value != null ) {
				success						= Convert.ToInt32( grdList.Rows[ rowIndex ].Cells[ "colSuccess" ].Value );
			}

			if( isSuccess  &&  total == success ) {
				grdList.Rows[ rowIndex ].Cells[ "colState" ].Value			= Properties.Resources.success_icon;
			}
			else {
				grdList.Rows[ rowIndex ].Cells[ "colState" ].Value			= Properties.Resources.error_icon;
				m_isError													= true;
			}
		}

		/// <summary>
		/// Reads the current count, adds one and writes it back; an empty cell becomes 1.
		/// </summary>
		public void IncreseSuccessCount( int rowIndex ) {
			int				success			= 0;

			if( grdList.Rows[ rowIndex ].Cells[ "colSuccess" ].Value != null ) {
				success						= Convert.ToInt32( grdList.Rows[ rowIndex ].Cells[ "colSuccess" ].Value );
			}

			grdList.Rows[ rowIndex ].Cells[ "colSuccess" ].Value			= success + 1;
		}

		/// <summary>
		/// Overwrites the success count outright, unlike IncreseSuccessCount, which adds one to it.
		/// </summary>
		public void SetSuccessCount( int rowIndex, int count ) {
			grdList.Rows[ rowIndex ].Cells[ "colSuccess" ].Value			= count;
		}

		/// <summary>
		/// Replaces every row with one row per name and puts the name in column 0 (colName),
		/// leaving the other cells empty until the row methods fill them.
		/// </summary>
		public void SetTableList( string[] data ) {
			// First, clear all rows
			grdList.Rows.Clear();
			// Second, add rows to datagridview
			grdList.Rows.Add( data.Length );

			// Thrid, set data
			for( int i = 0; i < data.Length; ++i ) {
				grdList.Rows[ i ].Cells[ 0 ].Value	= data[ i ];
			}
		}

		/// <summary>
		/// If the dialog is cancelled, the text box keeps its value; choosing a file raises
		/// TextChanged, which runs the path check.
		/// </summary>
		private void btnBrowse_Click( object sender, EventArgs e ) {
			var		clOpenFileDlg		= new OpenFileDialog();

			clOpenFileDlg.Filter		= "CL-Works Database File|*.mdb";
			clOpenFileDlg.FileName		= "MAINDATA.MDB";

			if( DialogResult.OK == clOpenFileDlg.ShowDialog() ) {
				txtOldDBPath.Text		= clOpenFileDlg.FileName;
			}
		}

		/// <summary>
		/// Same as btnBrowse_Click, but fills the report path.
		/// </summary>
		private void btnBrowseReport_Click( object sender, EventArgs e ) {
			var		clOpenFileDlg		= new OpenFileDialog();

			clOpenFileDlg.Filter		= "CL-Works Report Database File|*.mdb";
			clOpenFileDlg.FileName		= "REPORT.MDB";

			if( DialogResult.OK == clOpenFileDlg.ShowDialog() ) {
				txtOldReportDBPath.Text	= clOpenFileDlg.FileName;
			}
		}

		private void txtOldDBPath_TextChanged( object sender, EventArgs e ) {
			CheckValidPath();
		}

		private void txtOldReportDBPath_TextChanged( object sender, EventArgs e ) {
			CheckValidPath();
		}

		/// <summary>
		/// The start button is disabled when both paths are empty. Otherwise every filled path
		/// must name an existing file.
		/// </summary>
		private void CheckValidPath() {
			// Starts as false, so Start stays disabled when both text boxes are empty.
			bool		isValid			= false;

			if( txtOldDBPath.Text == ""  &&  txtOldReportDBPath.Text == "" ) {
				isValid					= false;
			}

			if( txtOldDBPath.Text != "" ) {
				isValid					= File.Exists( txtOldDBPath.Text );
			}

			if( txtOldReportDBPath.Text != "" ) {
				// Keeps an earlier failure of the main path. For example, an existing main file
				// with a missing report file gives false, and an empty main path with an existing
				// report file gives true.
				isValid					= ( txtOldDBPath.Text == ""  ||  isValid )  &&  File.Exists( txtOldReportDBPath.Text );
			}

			btnStart.Enabled			= isValid;
		}

		/// <summary>
		/// After an import has started, the code that showed this dialog gets OK even if some rows
		/// ended in error.
		/// </summary>
		private void frmDBConverter_FormClosing( object sender, FormClosingEventArgs e ) {
			if( m_isStart ) DialogResult	= DialogResult.OK;
		}
	}
}
