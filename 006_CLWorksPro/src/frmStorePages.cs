using AlteVik;
using AppDefines = AlteVik.AppDefines;
using CommManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    // The store menu's table pages (frmStore.LoadSubForm): the data menu's table page on the store
    // tables, each with the record its rows are sent to the scales as.

    /// <summary>
    /// 매장: TbStore
    /// </summary>
    public class frmStoreStore : frmDataTable
    {
        public frmStoreStore(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbStore", "Code", "StoreName",
                   AppDefines.AppCaptionCategory.StoreForm, AppDefines.DataType.STORE_STORE, dr => AppCommManager.MakeStoreData(dr))
        {
        }
    }

    /// <summary>
    /// 판매원: TbUser
    /// </summary>
    public class frmStoreClerk : frmDataTable
    {
        public frmStoreClerk(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbUser", "Code", "UserName",
                   AppDefines.AppCaptionCategory.ClerkForm, AppDefines.DataType.STORE_CLERK, dr => AppCommManager.MakeClerkData(dr))
        {
        }
    }

    /// <summary>
    /// 고객: TbCustomer
    /// </summary>
    public class frmStoreCustomer : frmDataTable
    {
        public frmStoreCustomer(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbCustomer", "Code", "CustomerName",
                   AppDefines.AppCaptionCategory.CustomerForm, AppDefines.DataType.STORE_CUSTOMER, dr => AppCommManager.MakeCustomerData(dr))
        {
        }
    }

    /// <summary>
    /// 스크롤 메시지: TbScrollMsg
    /// </summary>
    public class frmStoreScrollMsg : frmDataTable
    {
        public frmStoreScrollMsg(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbScrollMsg", "Code", "Message",
                   AppDefines.AppCaptionCategory.ScrollMsgForm, AppDefines.DataType.STORE_SCROLLMSG, dr => AppCommManager.MakeScrollMsgData(dr))
        {
        }
    }

    /// <summary>
    /// 동영상: TbMovie
    /// </summary>
    public class frmStoreMovie : frmDataTable
    {
        public frmStoreMovie(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbMovie", "Code", "MovieName",
                   AppDefines.AppCaptionCategory.MovieForm, AppDefines.DataType.STORE_MOVIE_FILE, dr => AppCommManager.MakeMovieData(dr))
        {
        }
    }

    /// <summary>
    /// 라벨 캡션: TbLabelCaption
    /// </summary>
    public class frmStoreLabelCaption : frmDataTable
    {
        public frmStoreLabelCaption(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbLabelCaption", "Code", "CaptionText",
                   AppDefines.AppCaptionCategory.LabelCaptionForm, AppDefines.DataType.STORE_LABELCAPTION, dr => AppCommManager.MakeLabelCaptionData(dr))
        {
        }
    }

    /// <summary>
    /// 지종명: TbCategoryName
    /// </summary>
    public class frmStoreCategoryName : frmDataTable
    {
        public frmStoreCategoryName(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbCategoryName", "Code", "Name",
                   AppDefines.AppCaptionCategory.CategoryNameForm, AppDefines.DataType.STORE_CATEGORYNAME, dr => AppCommManager.MakeCategoryNameData(dr))
        {
        }
    }

    /// <summary>
    /// 가격 보정: TbPriceCorrection
    /// </summary>
    public class frmStorePriceCorrection : frmDataTable
    {
        public frmStorePriceCorrection(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbPriceCorrection", "Code", "KeyName",
                   AppDefines.AppCaptionCategory.StorePriceCorrection, AppDefines.DataType.STORE_PRICECORRECTION, dr => AppCommManager.MakePriceCorrectionData(dr))
        {
        }
    }

    /// <summary>
    /// 동영상 & 슬라이드 쇼: TbSlideShow. A row's File holds its image and video files, comma
    /// separated (frmEditSlideShow refuses names with a comma and keeps the list under 2000
    /// characters); "Files" opens frmEditSlideShow on them, which copies the chosen files into the
    /// image and video folders.
    /// </summary>
    public class frmStoreSlideShow : frmDataTable
    {
        private const string FILE_COLUMN = "File";
        private const char FILE_SEPARATOR = ',';

        protected Button btnFiles;

        /// <summary>
        /// The file dialog of a row: shows it and gives back its result (ShowDialog by default).
        /// </summary>
        public static Func<frmEditSlideShow, DialogResult> ShowFileDialog = frm => frm.ShowDialog();

        public frmStoreSlideShow(frmMain fMain, Action<int> setSubMenuCount)
            : base(fMain, setSubMenuCount, "TbSlideShow", "Code", FILE_COLUMN,
                   AppDefines.AppCaptionCategory.SlideShowForm, AppDefines.DataType.STORE_SLIDESHOW, dr => AppCommManager.MakeSlideShowData(dr))
        {
            btnFiles = new Button();
            btnFiles.AutoSize = true;
            btnFiles.Name = "btnFiles";
            btnFiles.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "FILE", "File") + "...";
            btnFiles.Click += (s, e) => EditFilesOfCurrentRow();
            btnAdd.Parent.Controls.Add(btnFiles);
            btnAdd.Parent.Controls.SetChildIndex(btnFiles, btnAdd.Parent.Controls.GetChildIndex(btnAdd) + 1);
            dgvDataView.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex >= 0 && dgvDataView.Columns[e.ColumnIndex].DataPropertyName == FILE_COLUMN)
                    EditFilesOfCurrentRow();
            };
        }

        /// <summary>
        /// The slide show goes to the scales as [0] its movie and image files, one SlideShow item
        /// each with its path in the image folder (else the video folder), null when the rows name
        /// none, and [1] its entries (the rows' records).
        /// </summary>
        protected override object MakeSendObject(Array arrSend)
        {
            List<Zaldetor.Scale.Data.Structure.SlideShow> listFiles = new List<Zaldetor.Scale.Data.Structure.SlideShow>();
            foreach (string strName in m_dtData.AsEnumerable().Where(dr => dr.RowState != DataRowState.Deleted).SelectMany(GetFileList).Distinct())
            {
                string strPath = Path.Combine(AppPath.AppImagePath, strName);
                if (!File.Exists(strPath))
                    strPath = Path.Combine(AppPath.AppVideoPath, strName);
                listFiles.Add(new Zaldetor.Scale.Data.Structure.SlideShow() { strName = strPath });
            }
            return new object[] { listFiles.Count > 0 ? listFiles.ToArray() : null, arrSend };
        }

        /// <summary>The file names of a row's File column.</summary>
        public static List<string> GetFileList(DataRow dr)
        {
            return Convert.ToString(dr[FILE_COLUMN]).Split(new char[] { FILE_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries)
                                                    .Select(str => str.Trim()).ToList();
        }

        /// <summary>
        /// Opens frmEditSlideShow on the current row's files (a new row when the table has none);
        /// OK copies the chosen files into the image/video folders and writes their names back.
        /// </summary>
        /// <returns>the row changed, or null</returns>
        public DataRow EditFilesOfCurrentRow()
        {
            DataRow dr = null;
            if (dgvDataView.CurrentRow != null && dgvDataView.CurrentRow.DataBoundItem is DataRowView)
                dr = ((DataRowView)dgvDataView.CurrentRow.DataBoundItem).Row;
            if (dr == null)
                dr = AddNewRow();

            using (frmEditSlideShow frm = new frmEditSlideShow(GetFileList(dr)))
            {
                if (ShowFileDialog(frm) != DialogResult.OK)
                    return null;
                dr[FILE_COLUMN] = string.Join(FILE_SEPARATOR.ToString(), frm.m_lstFiles.Select(str => Path.GetFileName(str)).ToArray());
            }
            return dr;
        }
    }
}
