/*
 * A single key of the keypad editor: a user control with a normal face and a shift face, a merge
 * size, a selection state, a background colour and image, and its own painting. Content comes in
 * from stored key data through SetCtrlKey(IKeyData), or from another key through
 * SetCtrlKey(CtrlKeyMain) and Clone. ApplyScaleFactor sizes the key from the KeypadInfo key size
 * and margin. OnPaint draws the face that ShowShift chooses. A press and release inside the key
 * raises OnKeySingleClick; a release outside it raises OnSelectRect with the dragged screen
 * rectangle. Every visual setter calls Invalidate, so changes repaint without further calls.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace KeyPad
{
    /// <summary>
    /// 값 표시 (키 왼쪽 위에 PLU 번호 또는 부서 번호)
    /// </summary>
    public enum ValueIndicatorDataType
    {
        /// <summary>
        /// No indicator; GetIndicatorText also returns null for any value not listed here.
        /// </summary>
        None = 0,
        /// <summary>
        /// Shows the face's own Value, the PLU number, when that face holds a PLU item.
        /// </summary>
        PLUNo,
        /// <summary>
        /// Shows the number last given to SetIndicatorDeptNo, but only when it is above zero.
        /// </summary>
        DeptNo,
    }

    /// <summary>
    /// 키패드 편집기의 키 한 개: 일반/시프트 키 내용, 병합, 선택, 이미지, 글꼴과 색.
    /// </summary>
    public class CtrlKeyMain : UserControl
    {
        /// <summary>
        /// 일반/시프트 키 내용 (Label 은 글자, 글꼴, 정렬을 담는다. 화면에는 CtrlKeyMain 이 그린다.)
        /// </summary>
        public class CtrlKeySub
        {
            /// <summary>
            /// The label is never added to Controls; OnPaint reads only its text, font and
            /// alignment.
            /// </summary>
            public Label Label { get; set; }
            public KeyItem Item { get; set; }
            public int Value { get; set; }
            public int ClerkNo { get; set; }

            /// <summary>
            /// A null value is stored as an empty string, so OnPaint's empty check skips drawing.
            /// </summary>
            public string Text
            {
                get { return Label.Text; }
                set { Label.Text = value ?? string.Empty; }
            }

            /// <summary>
            /// The getter rounds the point size with Math.Round, so 10.5 becomes 10. The setter
            /// keeps the family but builds a regular-style font, and any size of zero or less falls
            /// back to DEFAULT_FONT_SIZE.
            /// </summary>
            public int FontSize
            {
                get { return (int)Math.Round(Label.Font.Size); }
                set { Label.Font = new Font(Label.Font.FontFamily, value <= 0 ? KeypadTools.DEFAULT_FONT_SIZE : value); }
            }

            public CtrlKeySub()
            {
                Label = KeypadTools.GetDefaultLabel();
                Label.TextAlign = ContentAlignment.MiddleCenter;
            }

            /// <summary>
            /// The font is cloned so the two labels never share one Font object; the label itself
            /// stays this face's own.
            /// </summary>
            public void CopyFrom(CtrlKeySub src)
            {
                Item = src.Item;
                Value = src.Value;
                ClerkNo = src.ClerkNo;
                Label.Text = src.Label.Text;
                Label.Font = (Font)src.Label.Font.Clone();
                Label.TextAlign = src.Label.TextAlign;
            }
        }

        public event Action<object, EventArgs> OnKeySingleClick;
        public event Action<object, EventArgs> OnKeyDoubleClick;
        /// <summary>
        /// The rectangle is in screen coordinates, and its width or height is negative when the
        /// drag went left or up.
        /// </summary>
        public event Action<Rectangle> OnSelectRect;

        public CtrlKeySub NormalKey { get; set; }
        public CtrlKeySub ShiftKey { get; set; }
        public ScaleModel Model { get; set; }
        public ScaleType Type { get; set; }
        public KeyGroup Group { get; set; }
        public ushort ProductNo { get; set; }
        /// <summary>
        /// Fixed keys keep their size when ApplyScaleFactor runs.
        /// </summary>
        public bool IsFixedKey { get; private set; }

        // 병합 크기 (키 칸 수: 가로, 세로). (0,0) = 다른 키에 병합된 칸
        private Size m_szMerge = new Size(1, 1);
        /// <summary>
        /// Setting a merged-cell size hides the key, and setting any other size shows it again.
        /// </summary>
        public Size MergeData
        {
            get { return m_szMerge; }
            set { m_szMerge = value; Visible = !IsMerged; Invalidate(); }
        }
        // 병합된 칸이 속한 블록의 왼쪽 위 키 위치
        public Point MergeParent { get; set; }
        /// <summary>
        /// A key that heads a block is neither a merged cell nor equal to the NxN figure.
        /// </summary>
        public bool IsMerged { get { return m_szMerge == KeypadTools.dicMergyFigure[MergyFigure.Merged]; } }
        public bool IsMergeBlock { get { return !IsMerged && m_szMerge != KeypadTools.dicMergyFigure[MergyFigure.NxN]; } }

        private bool m_blSelected;
        public bool IsSelected
        {
            get { return m_blSelected; }
            set { m_blSelected = value; Invalidate(); }
        }

        private Color m_clrBackground = Color.White;
        public Color BackgroundColor
        {
            get { return m_clrBackground; }
            set { m_clrBackground = value; Invalidate(); }
        }

        /// <summary>
        /// Set only by SetImageFile and cleared by ClearImageFile. SetCtrlKey(CtrlKeyMain) uses it
        /// to choose between reloading the source key's file and cloning its image.
        /// </summary>
        public string BackgroundImageLocation { get; private set; }

        // 시프트 면을 보여주는지
        private bool m_blShowShift;
        public bool ShowShift
        {
            get { return m_blShowShift; }
            set { m_blShowShift = value; Invalidate(); }
        }

        private ValueIndicatorDataType m_indicatorType = ValueIndicatorDataType.None;
        private int m_nIndicatorDeptNo;
        /// <summary>
        /// Shared by ApplyScaleFactor and ApplyFontScale, and read by OnPaint to scale the text.
        /// </summary>
        private float m_fScale = 1f;
        /// <summary>
        /// Stored in screen coordinates, so it can be compared with a release point outside the
        /// key.
        /// </summary>
        private Point m_ptMouseDown;
        private bool m_blMouseDown;

        /// <summary>
        /// AllowDrop is switched on here. With null data both faces stay empty and the key takes
        /// the default size from KeypadInfo.
        /// </summary>
        public CtrlKeyMain(IKeyData data, ScaleModel model, ScaleType type, bool isFixedKey)
        {
            this.DoubleBuffered = true;
            this.Model = model;
            this.Type = type;
            this.IsFixedKey = isFixedKey;
            this.AllowDrop = true;
            this.ForeColor = Color.Black;
            this.NormalKey = new CtrlKeySub();
            this.ShiftKey = new CtrlKeySub();
            this.Size = GetDefaultKeySize();
            if (data != null)
                SetCtrlKey(data);
        }

        private Size GetDefaultKeySize()
        {
            object obj;
            // A missing entry, or an entry that is not a Size, falls back to the default key size.
            if (KeypadInfo.TryGet(Model, Type, KeypadInfo.KEY_SIZE, out obj) && obj is Size)
                return (Size)obj;
            return KeypadTools.DEFAULT_CTRL_KEY_SIZE;
        }

        private Size GetMargin()
        {
            object obj;
            if (KeypadInfo.TryGet(Model, Type, KeypadInfo.MARGIN, out obj) && obj is Size)
                return (Size)obj;
            return new Size(KeypadTools.DEFAULT_KEYPAD_MARGIN, KeypadTools.DEFAULT_KEYPAD_MARGIN);
        }

        /// <summary>
        /// 병합 크기와 확대 비율로 키 크기를 정한다 (병합 블록은 사이 여백까지 덮는다).
        /// </summary>
        public void ApplyScaleFactor(float fScale)
        {
            // The scale is stored before the fixed-key check, so fixed keys still scale their
            // text.
            m_fScale = fScale;
            if (IsFixedKey)
                return;
            Size szKey = GetDefaultKeySize();
            Size szMargin = GetMargin();
            // A merged cell is sized as one cell even though it is hidden.
            Size szMerge = IsMerged ? new Size(1, 1) : m_szMerge;
            // Example: key 60x50, margin 4x4, merge 2x1, scale 1.5 gives width (120 + 4) × 1.5 =
            // 186 and height (50 + 0) × 1.5 = 75.
            this.Size = new Size(
                (int)Math.Round((szKey.Width * szMerge.Width + szMargin.Width * (szMerge.Width - 1)) * fScale),
                (int)Math.Round((szKey.Height * szMerge.Height + szMargin.Height * (szMerge.Height - 1)) * fScale));
        }

        public void ApplyFontScale(float fScale)
        {
            // Changes only the text scale used by OnPaint; the control size stays as it is.
            m_fScale = fScale;
            Invalidate();
        }

        public void SetValueIndicatorType(ValueIndicatorDataType type)
        {
            m_indicatorType = type;
            Invalidate();
        }

        public void SetIndicatorDeptNo(int nDeptNo)
        {
            m_nIndicatorDeptNo = nDeptNo;
            Invalidate();
        }

        public void SetImageFile(string strFile)
        {
            Image old = this.BackgroundImage;
            // An empty path, or a file that does not exist, clears the current image instead.
            if (string.IsNullOrEmpty(strFile) || !File.Exists(strFile))
            {
                ClearImageFile();
                return;
            }
            this.BackgroundImage = KeypadTools.GetImageFromFile(strFile);
            this.BackgroundImageLayout = ImageLayout.Zoom;
            this.BackgroundImageLocation = strFile;
            // The old image is disposed only after the swap, and only when it is a different
            // object from the new one.
            if (old != null && old != this.BackgroundImage)
                old.Dispose();
            Invalidate();
        }

        public void ClearImageFile()
        {
            // Disposes whatever image is current, whether it was loaded from a file or assigned
            // from data.
            Image old = this.BackgroundImage;
            this.BackgroundImage = null;
            this.BackgroundImageLocation = null;
            if (old != null)
                old.Dispose();
            Invalidate();
        }

        /// <summary>
        /// 키 내용을 비운다 (병합 상태는 그대로).
        /// </summary>
        public void Clear()
        {
            // Only content is reset here: merge size, colours, fonts and indicator settings stay.
            NormalKey.Item = KeyItem.None;
            NormalKey.Value = 0;
            NormalKey.Text = string.Empty;
            NormalKey.ClerkNo = 0;
            ShiftKey.Item = KeyItem.None;
            ShiftKey.Value = 0;
            ShiftKey.Text = string.Empty;
            ShiftKey.ClerkNo = 0;
            ProductNo = 0;
            ClearImageFile();
            Invalidate();
        }

        public void SetCtrlSubKey(bool blNormal, KeyItem item, int nValue, int nShortKeyNo, string strText)
        {
            CtrlKeySub sub = blNormal ? NormalKey : ShiftKey;
            sub.Item = item;
            sub.Value = nValue;
            // The short-key number is stored in ClerkNo.
            sub.ClerkNo = nShortKeyNo;
            sub.Text = strText;
            Invalidate();
        }

        /// <summary>
        /// 저장된 키 데이터를 키에 적용한다.
        /// </summary>
        public void SetCtrlKey(IKeyData data)
        {
            if (data == null)
                return;
            SetSubKey(NormalKey, data.NormalKeyData);
            SetSubKey(ShiftKey, data.ShiftKeyData);

            KeyDataMainCL7k cl7k = data as KeyDataMainCL7k;
            if (cl7k != null)
            {
                // The merge size is written to the field directly, so Visible is set by hand on
                // the next line.
                m_szMerge = cl7k.MergeData;
                Visible = !IsMerged;
                // Only the normal face gets this size; a size of zero or less gives the default
                // font size.
                NormalKey.FontSize = cl7k.KeyFontSize;
                KeyFontColor fc = (KeyFontColor)cl7k.KeyFontColorCode;
                KeyBackColor bc = (KeyBackColor)cl7k.KeyBackColorCode;
                // Colour codes not found in the dictionaries give black text on a white
                // background.
                ForeColor = KeypadTools.dicKeyFontColorToColor.ContainsKey(fc) ? KeypadTools.dicKeyFontColorToColor[fc] : Color.Black;
                BackgroundColor = KeypadTools.dicKeyBackColorToColor.ContainsKey(bc) ? KeypadTools.dicKeyBackColorToColor[bc] : Color.White;
            }
            else
            {
                // For other key data an empty BackColor becomes white, and the merge size is not
                // touched.
                BackgroundColor = data.BackColor.IsEmpty ? Color.White : data.BackColor;
            }

            KeyDataMainCL7kSelf self = data as KeyDataMainCL7kSelf;
            if (self != null)
                ProductNo = self.ProductNo;

            // A null BackImage leaves the current image in place. An assigned one is not recorded
            // in BackgroundImageLocation.
            if (data.BackImage != null)
            {
                this.BackgroundImage = data.BackImage;
                this.BackgroundImageLayout = ImageLayout.Zoom;
            }
            Invalidate();
        }

        private static void SetSubKey(CtrlKeySub sub, KeyDataSub data)
        {
            // Null data empties the face but leaves its font and alignment as they were.
            if (data == null)
            {
                sub.Item = KeyItem.None;
                sub.Value = 0;
                sub.ClerkNo = 0;
                sub.Text = string.Empty;
                return;
            }
            sub.Item = data.KeyItemType;
            sub.Value = data.KeyItemValue;
            sub.ClerkNo = data.ClerkNo;
            if (data.LabelData != null)
            {
                sub.Text = data.LabelData.Text;
                // The face keeps its current font size unless the stored size is positive.
                if (data.LabelData.FontSize > 0)
                    sub.FontSize = data.LabelData.FontSize;
            }
            else
            {
                sub.Text = string.Empty;
            }
        }

        /// <summary>
        /// 다른 키의 내용, 병합, 글꼴, 색, 이미지를 이 키에 복사한다.
        /// </summary>
        public void SetCtrlKey(CtrlKeyMain src)
        {
            // Merge size, group and indicator settings are not copied here; Clone copies those
            // itself.
            if (src == null)
                return;
            NormalKey.CopyFrom(src.NormalKey);
            ShiftKey.CopyFrom(src.ShiftKey);
            ProductNo = src.ProductNo;
            ForeColor = src.ForeColor;
            BackgroundColor = src.BackgroundColor;
            // A file path is reloaded and any other image is cloned, so each key owns its image
            // and disposing one key's image does not touch the other.
            if (string.IsNullOrEmpty(src.BackgroundImageLocation))
            {
                ClearImageFile();
                if (src.BackgroundImage != null)
                {
                    this.BackgroundImage = (Image)src.BackgroundImage.Clone();
                    this.BackgroundImageLayout = ImageLayout.Zoom;
                }
            }
            else
            {
                SetImageFile(src.BackgroundImageLocation);
            }
            Invalidate();
        }

        public CtrlKeyMain Clone()
        {
            // Built with null data, so content arrives only through SetCtrlKey(this). Layout
            // fields are set first. The copy is not added to any parent.
            CtrlKeyMain key = new CtrlKeyMain(null, Model, Type, IsFixedKey);
            key.Group = Group;
            key.m_szMerge = m_szMerge;
            key.MergeParent = MergeParent;
            key.Size = Size;
            key.Location = Location;
            key.m_indicatorType = m_indicatorType;
            key.m_nIndicatorDeptNo = m_nIndicatorDeptNo;
            key.SetCtrlKey(this);
            return key;
        }

        #region 마우스
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus();
            // Only the left button arms the click or drag handling in OnMouseUp.
            m_blMouseDown = (e.Button == MouseButtons.Left);
            m_ptMouseDown = PointToScreen(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!m_blMouseDown)
                return;
            m_blMouseDown = false;
            // Example: pressed at (100,100) and released outside at (60,140), the rectangle is X
            // 100, Y 100, width −40, height 40.
            Point ptUp = PointToScreen(e.Location);
            // 키 밖으로 끌었으면 끈 영역을 선택하고, 아니면 이 키를 누른 것
            if (!RectangleToScreen(ClientRectangle).Contains(ptUp))
            {
                Rectangle rec = new Rectangle(m_ptMouseDown.X, m_ptMouseDown.Y, ptUp.X - m_ptMouseDown.X, ptUp.Y - m_ptMouseDown.Y);
                if (OnSelectRect != null)
                    OnSelectRect(rec);
            }
            else if (OnKeySingleClick != null)
            {
                OnKeySingleClick(this, e);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Raised for any mouse button.
            if (OnKeyDoubleClick != null)
                OnKeyDoubleClick(this, e);
        }
        #endregion

        #region 그리기
        /// <summary>
        /// Drawing order is background fill, image, text, indicator, then border, so the border
        /// always lies on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rc = ClientRectangle;
            using (Brush br = new SolidBrush(m_clrBackground))
                g.FillRectangle(br, rc);

            if (BackgroundImage != null)
            {
                // The image keeps its aspect ratio inside a 3-pixel inset.
                Rectangle rcImage = FitRectangle(BackgroundImage.Size, Rectangle.Inflate(rc, -3, -3));
                g.DrawImage(BackgroundImage, rcImage);
            }

            CtrlKeySub sub = m_blShowShift ? ShiftKey : NormalKey;
            if (!string.IsNullOrEmpty(sub.Text))
            {
                // Example: a 12-point label at scale 1 draws at 9 points; at scale 0.3 it would be
                // 2.7, so the 4-point minimum applies.
                float fSize = Math.Max(4f, sub.Label.Font.Size * m_fScale * 0.75f);
                using (Font font = new Font(sub.Label.Font.FontFamily, fSize))
                {
                    TextRenderer.DrawText(g, sub.Text, font, Rectangle.Inflate(rc, -2, -2), ForeColor, GetTextFormat(sub.Label.TextAlign));
                }
            }

            string strIndicator = GetIndicatorText(sub);
            if (!string.IsNullOrEmpty(strIndicator))
            {
                // The indicator is drawn at 7 points in the top-left corner, over the key text.
                using (Font font = new Font(FontFamily.GenericSansSerif, 7f))
                    TextRenderer.DrawText(g, strIndicator, font, new Point(1, 1), Color.DimGray);
            }

            Color clrBorder = m_blSelected ? Color.OrangeRed : Color.DarkGray;
            // A selected key gets a 3-pixel orange-red border; any other key gets a 1-pixel
            // dark-gray one.
            using (Pen pen = new Pen(clrBorder, m_blSelected ? 3 : 1))
                g.DrawRectangle(pen, 0, 0, rc.Width - 1, rc.Height - 1);
        }

        private string GetIndicatorText(CtrlKeySub sub)
        {
            // Only a PLU item with a nonzero value shows an indicator, and the shift face is
            // judged by its own item.
            if (sub.Item != KeyItem.PLU || sub.Value == 0)
                return null;
            switch (m_indicatorType)
            {
                case ValueIndicatorDataType.PLUNo:
                    return sub.Value.ToString();
                case ValueIndicatorDataType.DeptNo:
                    return m_nIndicatorDeptNo > 0 ? m_nIndicatorDeptNo.ToString() : null;
                default:
                    return null;
            }
        }

        private static Rectangle FitRectangle(Size szImage, Rectangle rcArea)
        {
            // Empty or negative sizes return the whole area unchanged.
            if (szImage.Width <= 0 || szImage.Height <= 0 || rcArea.Width <= 0 || rcArea.Height <= 0)
                return rcArea;
            // Example: a 200x100 image in a 50x40 area uses ratio min(0.25, 0.4) = 0.25, giving
            // 50x25 moved down by (40 − 25) / 2 = 7.
            float fRatio = Math.Min((float)rcArea.Width / szImage.Width, (float)rcArea.Height / szImage.Height);
            int w = (int)(szImage.Width * fRatio), h = (int)(szImage.Height * fRatio);
            return new Rectangle(rcArea.X + (rcArea.Width - w) / 2, rcArea.Y + (rcArea.Height - h) / 2, w, h);
        }

        private static TextFormatFlags GetTextFormat(ContentAlignment align)
        {
            // Text always wraps at words and ends with an ellipsis when it overflows.
            TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis;
            switch (align)
            {
                case ContentAlignment.TopLeft: return flags | TextFormatFlags.Top | TextFormatFlags.Left;
                case ContentAlignment.TopCenter: return flags | TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight: return flags | TextFormatFlags.Top | TextFormatFlags.Right;
                case ContentAlignment.MiddleLeft: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                case ContentAlignment.MiddleRight: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                case ContentAlignment.BottomLeft: return flags | TextFormatFlags.Bottom | TextFormatFlags.Left;
                case ContentAlignment.BottomCenter: return flags | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomRight: return flags | TextFormatFlags.Bottom | TextFormatFlags.Right;
                // MiddleCenter and any unlisted value are centred both ways.
                default: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
            }
        }
        #endregion
    }
}
