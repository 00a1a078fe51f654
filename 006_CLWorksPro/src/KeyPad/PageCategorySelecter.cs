/*
 * Builds a one-row bar of arrow buttons and two labels, and turns their clicks into calls of two
 * delegates set by the owner. The arrow buttons go through Move, which hands OnMove the MoveType
 * and a step of -1 or +1; a click on a label hands OnMoveTo that label's MoveType. The bar keeps
 * no position of its own, so the owner must call SetCurrentState after each move to show where it
 * is.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CL_Works_Pro;

namespace KeyPad
{
    /// <summary>
    /// 키패드 아래의 카테고리/페이지 이동 막대: 이전/다음 카테고리, 이전/다음 페이지, 현재 위치, 바로 가기.
    /// </summary>
    public class PageCategorySelecter : UserControl
    {
        /// <summary>
        /// (보낸 곳, 이동 종류, +1 다음 / -1 이전)
        /// </summary>
        public new Action<object, MoveType, int> OnMove;

        /// <summary>
        /// (보낸 곳, 이동 종류): 번호를 골라 바로 가기
        /// </summary>
        public Action<object, MoveType> OnMoveTo;

        private Button btnPrevCategory = new Button();
        private Button btnNextCategory = new Button();
        private Button btnPrevPage = new Button();
        private Button btnNextPage = new Button();
        private Label lblCategory = new Label();
        private Label lblPage = new Label();

        public PageCategorySelecter()
        {
            // 30 pixels fit the 24-pixel-high buttons and labels plus the default 3-pixel margin
            // above and below each.
            this.Height = 30;
            InitButton(btnPrevCategory, "<<", (s, e) => Move(MoveType.Category, -1));
            InitButton(btnPrevPage, "<", (s, e) => Move(MoveType.Page, -1));
            InitButton(btnNextPage, ">", (s, e) => Move(MoveType.Page, 1));
            InitButton(btnNextCategory, ">>", (s, e) => Move(MoveType.Category, 1));
            InitLabel(lblCategory, MoveType.Category);
            InitLabel(lblPage, MoveType.Page);

            // WrapContents false keeps all six controls in one row, the category group first and
            // then the page group; a narrow bar clips them instead of wrapping.
            FlowLayoutPanel pnl = new FlowLayoutPanel() { Dock = DockStyle.Fill, WrapContents = false };
            pnl.Controls.AddRange(new Control[] { btnPrevCategory, lblCategory, btnNextCategory, btnPrevPage, lblPage, btnNextPage });
            this.Controls.Add(pnl);
        }

        private void InitButton(Button btn, string strText, EventHandler handler)
        {
            btn.Text = strText;
            btn.Size = new Size(36, 24);
            btn.Click += handler;
        }

        private void InitLabel(Label lbl, MoveType type)
        {
            lbl.AutoSize = false;
            lbl.Size = new Size(160, 24);
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.BorderStyle = BorderStyle.FixedSingle;
            lbl.Cursor = Cursors.Hand;
            // The lambda captures the type passed in, so each label reports its own MoveType; with
            // no OnMoveTo set, the click does nothing.
            lbl.Click += (s, e) => { if (OnMoveTo != null) OnMoveTo(this, type); };
        }

        private void Move(MoveType type, int nAmount)
        {
            // With no OnMove set, arrow clicks are ignored.
            if (OnMove != null)
                OnMove(this, type, nAmount);
        }

        public void SetCurrentState(uint nCategoryCode, string strCategory, uint nPageCode, string strPage)
        {
            // For example, (3, "Fruit", 2, "Apples") shows "3. Fruit" and "2. Apples".
            lblCategory.Text = string.Format("{0}. {1}", nCategoryCode, strCategory);
            lblPage.Text = string.Format("{0}. {1}", nPageCode, strPage);
        }
    }
}
