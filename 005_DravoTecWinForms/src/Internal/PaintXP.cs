/*
 * Paints toolbar buttons, menu rows, separators and combo items for a command UI, using one
 * horizontal strip of equal-sized images and a small strip of glyphs for check marks and drop-down
 * arrows. Paint is the central routine. It fills the background or highlight, then draws the
 * owner-draw content, image or check glyph, then the text, and finally hands the rectangle to
 * RenderCommand. PaintImage draws a single image from the strip. OnMeasureItem and OnDrawItem
 * adapt measure and draw events to the same sizes and the shared static CommandPaint. Brushes,
 * image attributes and derived bitmaps are created lazily and cached in fields until Dispose or
 * SetImage releases them.
 */
namespace DravoTec.WinForms.Internal
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Windows.Forms;

    public sealed partial class PaintXP : ICommandPaint, IUIPaint
    {
        /// <summary>
        /// Logical pixel sizes: GapImageXP is the margin around an image, ImageMark the separator
        /// spacing, and WImageSeparator the width of the drop-down arrow area at a button's right
        /// edge.
        /// </summary>
        private const int GapImageXP = 2, ImageMark = 4;
        private const int WImageSeparator = 11;
        /// <summary>
        /// The image margin in screen pixels, scaled once in the constructor from GapImageXP.
        /// </summary>
        private readonly int GapImage;
        private readonly int GapImageMark;
        /// <summary>
        /// Cache of image attributes indexed by (int)ImageState, filled on first use by PaintItem
        /// and released by DisposeBrushes.
        /// </summary>
        private readonly ImageAttributes[] imgAttrs;
        private readonly PaintScheme lightMode;
        /// <summary>
        /// wImage and hSize are the full button cell size, including margins around the image;
        /// SetImage recalculates both from the image size.
        /// </summary>
        private int wImage;
        private int hSize;
        /// <summary>
        /// Left edge of the text column in list rows, two pixels past the image cell.
        /// </summary>
        private int wStart;
        /// <summary>
        /// Size of one image in the strip; image N starts at x = N * wImg in the source.
        /// </summary>
        private int wImg;
        private int hImg;
        /// <summary>
        /// Copy of the image strip with its dark-to-near-white colors keyed out, drawn over
        /// disabled images; it is rebuilt lazily after SetImage.
        /// </summary>
        private Bitmap imgCheck;
        private Image img;
        /// <summary>
        /// Glyph strip loaded on first use by PaintCheck; each glyph is a 7x6 cell.
        /// </summary>
        internal Bitmap checkBitmap;
        private Font fontDefault;
        private CommandPaintStyle style = CommandPaintStyle.Office;
        private Brush brushHilite, brushPressed, brushBack;
        private Color lightBackColor, lightButtonColor0, lightButtonColor1, lightButtonColor2,
            lightButtonColor3, lightButtonColor4, lightButtonColor5,
            lightMenuColor0, lightMenuColor1, lightMenuColor2, lightCheckedColor;
        private Pen penBorder;
        /// <summary>
        /// While false, PaintImage calls SyncSystem before painting a highlighted background.
        /// </summary>
        private bool synced;
        /// <summary>
        /// These string formats are static and created lazily, so every instance shares them.
        /// </summary>
        private static StringFormat centerFormat;
        private static StringFormat verticalFormat;
        private static StringFormat menuFormat;
        /// <summary>
        /// Shared paint context that OnDrawItem passes by reference to Paint.
        /// </summary>
        private static CommandPaint itemPaint;
        private static int selectorBox;
        internal static ICommandUI commandUi;

        /// <summary>
        /// At a scale where LogicalToScreen returns its input unchanged, the cell starts at 22x22
        /// (11 + 11) and wStart is 24. This holds until SetImage supplies the real image size.
        /// </summary>
        public PaintXP()
        {
            this.GapImage = ScaleInfoBase.LogicalToScreen(GapImageXP);
            this.GapImageMark = ScaleInfoBase.LogicalToScreen(ImageMark);
            this.wImage = this.hSize = ScaleInfoBase.LogicalToScreen(WImageSeparator + 11);
            this.wStart = this.wImage + 2;
            this.imgAttrs = new ImageAttributes[3];
            this.lightMode = PaintScheme.Office;
        }

        /// <summary>
        /// Releases the derived check image, the glyph strip, and the cached attributes, brushes
        /// and pen.
        /// </summary>
        public void Dispose()
        {
            this.DisposeImage();
            if (this.checkBitmap != null)
            {
                this.checkBitmap.Dispose();
                this.checkBitmap = null;
            }
            this.DisposeBrushes();
        }

        /// <summary>
        /// Only the keyed-out copy is disposed here, because SetImage also calls this method; the
        /// strip in img itself is not disposed.
        /// </summary>
        private void DisposeImage()
        {
            if (this.imgCheck != null)
            {
                this.imgCheck.Dispose();
                this.imgCheck = null;
            }
        }

        /// <summary>
        /// Disposes the three cached ImageAttributes slots and clears them so PaintItem can
        /// recreate them, then disposes the brushes and border pen.
        /// </summary>
        private void DisposeBrushes()
        {
            for (int i = 0; i < 3; i++)
                if (this.imgAttrs[i] != null)
                {
                    this.imgAttrs[i].Dispose();
                    this.imgAttrs[i] = null;
                }
            if (this.brushHilite != null)
                this.brushHilite.Dispose();
            if (this.brushPressed != null)
                this.brushPressed.Dispose();
            if (this.brushBack != null)
                this.brushBack.Dispose();
            if (this.penBorder != null)
                this.penBorder.Dispose();
        }

        #region ICommandPaint Members
        Font ICommandPaint.Font
        {
            get { return this.fontDefault; }
            set { this.fontDefault = value; }
        }

        CommandPaintStyle ICommandPaint.Style
        {
            get { return this.style; }
            set { this.style = value; }
        }
        #endregion

        #region IUIPaint Members

        /// <summary>
        /// Draws one strip image in the rectangle r. A hot or checked state paints a button
        /// background first, and the Off flag repaints the plain background instead. An imageIndex
        /// of -1 stops after the background.
        /// </summary>
        void IUIPaint.PaintImage(IGraphicsEx gx, int imageIndex, HiliteFlags hiliteFlags, CommandStates cmdState, ref Rectangle r, ref CommandPaint cmdPaint)
        {
            bool hot = 0 != (hiliteFlags & HiliteFlags.On), pushed = 0 != (hiliteFlags & HiliteFlags.Pushed);
            bool down = 0 != (cmdState & CommandStates.Checked);
            bool disabled = 0 != (cmdState & CommandStates.Disabled);

            if (hot || down)
            {
                if (!this.synced)
                    SyncSystem(false, CommandStyles.None);
                // The background uses only the hot and pushed state, and noBorder is false, so the
                // border is drawn.
                PaintButtonBackground(gx, r.X, r.Y, r.Width, r.Height, hot, pushed, false);
            }
            else if ((hiliteFlags & HiliteFlags.Off) != 0)
            {
                // The background is repainted one pixel wider and taller so the area a highlight
                // border covered is cleared. Because r is passed by reference, it is restored
                // afterwards.
                r.Width++;
                r.Height++;
                cmdPaint.DrawBackground(gx, r);
                r.Width--;
                r.Height--;
            }

            if (imageIndex == -1)
                return;

            // A negative imageGap in the paint context selects the default scaled margin.
            int gap = cmdPaint.imageGap;
            if (gap < 0)
                gap = GapImage;

            Rectangle rImg = new Rectangle(r.X + gap + 1, r.Y + gap + 1, this.wImg, this.hImg);
            // The source offset in the strip: with wImg 16, image 3 starts at x = 48.
            int offsetX = imageIndex * this.wImg;
            PaintItem(gx, ref rImg, offsetX, disabled ? ImageState.Hot : ImageState.Normal);
            if (0 != (cmdState & CommandStates.DropDown))
                PaintDropDown(gx, r.X, r.Y, r.Width, r.Height, hot, disabled);
        }

        /// <summary>
        /// A negative gapImage selects the default margin, which is already in screen pixels; any
        /// other value is treated as logical and scaled.
        /// </summary>
        Size IUIPaint.CalcSize(int gapImage)
        {
            int gap = gapImage < 0 ? GapImage : ScaleInfoBase.LogicalToScreen(gapImage);
            return this.CalcSize(gap);
        }

        /// <summary>
        /// The width is the scaled image width plus the gap on both sides plus 2. For example, a
        /// 16-pixel image with a gap of 2 at unit scale gives 16 + 4 + 2 = 22. The gap must already
        /// be in screen pixels.
        /// </summary>
        private Size CalcSize(int gap)
        {
            return new Size(ScaleInfoBase.LogicalToScreen(this.wImg) + (gap << 1) + 2, ScaleInfoBase.LogicalToScreen(this.hImg) + (gap << 1) + 2);
        }

        /// <summary>
        /// Installs a new image strip and the size of each image in it. It recomputes the cell size
        /// and text start from those sizes, then drops the keyed-out copy so it is rebuilt from the
        /// new strip.
        /// </summary>
        public void SetImage(Image img, int wImg, int hImg)
        {
            this.img = img;

            this.wImg = wImg;
            this.hImg = hImg;

            Size size = CalcSize(GapImage);
            this.wImage = size.Width;
            this.hSize = size.Height;

            this.wStart = this.wImage + 2;

            DisposeImage();
        }

        /// <summary>
        /// The arrow glyph is centered in the WImageSeparator-wide strip at the right edge. When
        /// the button is hot, a border-pen line splits the arrow area from the rest of the button.
        /// </summary>
        private void PaintDropDown(IGraphicsEx gx, int x, int y, int w, int h, bool hot, bool disabled)
        {
            int xArrow = x + w - WImageSeparator;
            PaintCheck(gx, GlyphImage.Arrow, xArrow, y, WImageSeparator, h, disabled);
            if (hot)
                gx.DrawLine(this.penBorder, xArrow, y, xArrow, y + h);
        }

        /// <summary>
        /// Draws the dark line, and in the Office scheme a light line offset by one pixel right and
        /// down, giving an etched look.
        /// </summary>
        private void PaintLine(IGraphicsEx gx, int x1, int y1, int x2, int y2, ref CommandPaint cmdPaint)
        {
            gx.DrawLine(cmdPaint.penSeparatorDark, x1, y1, x2, y2);
            if (this.lightMode == PaintScheme.Office)
            {
                ++x1;
                ++x2;
                ++y1;
                ++y2;
                gx.DrawLine(cmdPaint.penSeparatorLight, x1, y1, x2, y2);
            }
        }

        /// <summary>
        /// Paints one command in r. A null cmd means a separator. For list rows, the flags select
        /// among menu, menubar and combo layouts. nCmd is passed to owner-draw as the item index,
        /// and nExtra goes to it unchanged.
        /// </summary>
        public void Paint(ICommandCollection cmds, IGraphicsEx gx,
            ref Rectangle r, CommandPaintFlags flags, ICommand cmd, HiliteFlags hiliteFlags, ref CommandPaint cmdPaint,
            int nCmd, int nExtra)
        {
            Rectangle rImg;

            int x = r.X, y = r.Y, w = r.Width, h = r.Height;
            bool list = 0 != (flags & CommandPaintFlags.List),
                combo = 0 != (flags & CommandPaintFlags.Combo),
                combobox = 0 != (flags & CommandPaintFlags.ComboEdit);

            // List rows first fill the image column, which is wStart wide.
            if (list)
            {
                int wStart = this.wStart;
                // With MenuFixes, the area is shifted 4 pixels left and widened by 4, and wStart
                // becomes w + 1, so the column fill covers the whole row.
                if ((flags & CommandPaintFlags.MenuFixes) != 0)
                {
                    x -= 4;
                    w += 4;
                    wStart = w + 1;
                }
                Brush brush;
                bool recreateBrush = false;
                if ((flags & CommandPaintFlags.MenuBar) == 0)
                    brush = cmdPaint.brushBack;
                else if (this.lightMode != PaintScheme.Flat)
                {
                    // Menubar rows in non-flat schemes get a horizontal three-color gradient that
                    // is built for this call and disposed right after the fill.
                    brush = CreateBackBrush(false, x, y, wStart, h, this.lightMenuColor0, this.lightMenuColor1, this.lightMenuColor2);
                    recreateBrush = true;
                }
                else
                    brush = SystemBrushes.Control;
                gx.FillRectangle(brush, x, y, wStart, h);
                if (recreateBrush)
                {
                    brush.Dispose();
                }
            }

            if (cmd == null)
            {
                // Separator pens are created once and stored in the caller's CommandPaint through
                // the ref parameter. The flat scheme creates only the dark pen, which is all
                // PaintLine draws in that scheme.
                if (cmdPaint.penSeparatorDark == null)
                {
                    if (this.lightMode != PaintScheme.Flat)
                    {
                        cmdPaint.penSeparatorDark = new Pen(ProfessionalColors.SeparatorDark);
                        cmdPaint.penSeparatorLight = new Pen(ProfessionalColors.SeparatorLight);
                    }
                    else
                        cmdPaint.penSeparatorDark = new Pen(SystemColors.ControlDark);
                }
                if (list)
                {
                    // In a list, the area right of the image column is filled with the background
                    // brush. With the Text flag, a dark line is drawn from xGapText to the right
                    // edge.
                    int ww = x + this.wStart;
                    Rectangle rBack = new Rectangle(ww, y, w - ww + 1, h + 1);
                    gx.FillRectangle(cmdPaint.brushBack, rBack);
                    if ((flags & CommandPaintFlags.Text) != 0)
                        gx.DrawLine(cmdPaint.penSeparatorDark, x + cmdPaint.xGapText, y, r.Right, y);
                    return;
                }
                // Without the Horz flag, the separator is horizontal, at half the mark spacing
                // below the top and as wide as an image cell. With Horz, it is vertical, from 3
                // pixels below the top to 5 above the cell bottom.
                if (0 == (flags & CommandPaintFlags.Horz))
                {
                    int yOff = y + this.GapImageMark / 2;
                    PaintLine(gx, x, yOff, x + this.wImage, yOff, ref cmdPaint);
                }
                else
                {
                    int xOff = x + this.GapImageMark / 2;
                    PaintLine(gx, xOff, y + 3, xOff, y + this.hSize - 5, ref cmdPaint);
                }
                return;
            }

            // Non-combo items are drawn two pixels shorter.
            if (!combo)
                h -= 2;

            CommandStyles cs = cmd.Style;
            CommandStates state = cmd.State;
            ISubCommandList subCmds = cmd.SubCommands;

            // The NoCheck flag suppresses the checked look, and ForceDisabled disables the item
            // whatever its state.
            bool on = 0 != (state & CommandStates.Checked) && 0 == (flags & CommandPaintFlags.NoCheck);
            bool disabled = 0 != (state & CommandStates.Disabled) || 0 != (flags & CommandPaintFlags.ForceDisabled);
            bool hot = 0 != (hiliteFlags & HiliteFlags.On);
            bool drop = 0 != (hiliteFlags & HiliteFlags.Pushed);
            bool selector = 0 != (cs & CommandStyles.Selector) && 0 == (flags & CommandPaintFlags.NoSelector);

            // A disabled item is never drawn as hot.
            if (disabled)
                hot = false;

            if (hot || on)
            {
                // The Office-style brushes are set up through SyncSystem when brushPressed has not
                // been created yet.
                if (this.brushPressed == null)
                    SyncSystem(false, CommandStyles.None);
                // A checked list row that is hot gets a full-row highlight. Otherwise only the
                // text area is refilled. In both cases, a square of side min(w, h) at the left is
                // painted as the check box behind the image or check glyph.
                if (on && list)
                {
                    if (hot)
                        PaintButtonBackground(gx, x, y, w, h, true, false, combo);
                    else
                        gx.FillRectangle(cmdPaint.brushBack, x + this.wStart, y, w + 1 - this.wStart, h + 1);
                    PaintButtonBackground(gx, x, y, Math.Min(w, h), h, hot, false, combo);
                }
                else
                {
                    cmdPaint.DrawBackground(gx, r);
                    PaintButtonBackground(gx, x, y, w, h, hot, drop, combo);
                }
            }
            else if ((hiliteFlags & HiliteFlags.Off) != 0)
            {
                // Clearing a highlight repaints one pixel wider, and in lists skips the image
                // column, which was already filled above.
                rImg = new Rectangle(x, y, r.Width + 1, r.Height);
                if (list)
                {
                    rImg.X += this.wStart;
                    rImg.Width -= this.wStart;
                }
                cmdPaint.DrawBackground(gx, rImg);
            }

            bool drawText = (0 != (flags & CommandPaintFlags.Text));
            // A TextOnly style on either the command or the paint context skips images and
            // owner-draw and goes straight to text.
            if (0 != ((cmdPaint.cmdStyle | cs) & CommandStyles.TextOnly))
                drawText = true;
            else
            {
                if (0 != (cs & CommandStyles.OwnerDraw) || 0 != (flags & CommandPaintFlags.ForceOwnerDraw))
                {
                    // By default, owner-draw receives nCmd as the item index. With ChildImage, it
                    // receives the value at the selected sub-command's position. For a
                    // virtual-list combo edit, it receives the selected index unless NoListSel is
                    // set.
                    int hCmd = nCmd;
                    var itemState = DrawItemCmdState.Default;

                    if (hot)
                        itemState |= DrawItemCmdState.Selected;
                    if (0 != (flags & CommandPaintFlags.Toolbar))
                        itemState |= DrawItemCmdState.Toolbar;
                    if (0 != (cs & CommandStyles.ChildImage))
                        hCmd = subCmds[subCmds.SelectedIndex];
                    else if (0 != (cs & CommandStyles.VirtualList) && combobox)
                    {
                        if (0 == (flags & CommandPaintFlags.NoListSel))
                            hCmd = subCmds.SelectedIndex;
                        itemState |= DrawItemCmdState.ComboBoxEdit;
                    }
                    if (disabled)
                        itemState |= DrawItemCmdState.Disabled;
                    // The selector arrow strip is excluded from the owner-draw area, and w is
                    // restored afterwards for PaintDropDown.
                    if (selector)
                        w -= WImageSeparator;
                    cmds.OnDrawItem(gx.Graphics, cmdPaint.fontText, cmd.ID, hCmd, x, y, w, h, itemState, nExtra);
                    if (selector)
                        w += WImageSeparator;
                }

                int imageIndex = cmd.ImageIndex;
                if ((flags & CommandPaintFlags.NoImage) != 0)
                    imageIndex = -1;

                if (imageIndex != -1)
                {
                    int offsetX = imageIndex * this.wImg;
                    int xOffs, yOffs;
                    // In combos the image is placed 1 pixel in (edit box) or 3 pixels in (list),
                    // flush with the top. Otherwise it sits one pixel past the margin on both
                    // axes.
                    if (combo)
                    {
                        xOffs = combobox ? 1 : 3;
                        yOffs = 0;
                    }
                    else
                    {
                        xOffs = GapImage + 1;
                        yOffs = GapImage + 1;
                    }
                    rImg = new Rectangle(x + xOffs, y + yOffs, this.wImg, this.hImg);
                    PaintItem(gx, ref rImg, offsetX, disabled ? ImageState.Hot : ImageState.Normal);
                }
                else
                {
                    // Without an image, a checked list row shows the check glyph centered in the
                    // image cell. Items that are not owner-drawn fall back to drawing their text.
                    if (list && on)
                        PaintCheck(gx, GlyphImage.Check, x, y, this.wImage, this.hSize, disabled);
                    if ((cs & CommandStyles.OwnerDraw) == 0)
                        drawText = true;
                }

                if (selector)
                    PaintDropDown(gx, x, y, w, h, hot, disabled);
            }

            if (drawText)
            {
                string text = cmd.Text;
                // Text is grayed only when Disabled is set and Default is not. A disabled default
                // item keeps the normal text brush.
                bool textDisabled = (state & (CommandStates.Disabled | CommandStates.Default)) == CommandStates.Disabled;
                if (list)
                {
                    if (menuFormat == null)
                    {
                        menuFormat = new StringFormat();
                        menuFormat.LineAlignment = StringAlignment.Center;
                        menuFormat.HotkeyPrefix = HotkeyPrefix.Show;
                    }
                    int xOffs;
                    // Text starts 20 or 21 pixels in for combos, at xGapText on menubars, and at
                    // wStart otherwise. IndentText adds 12 more.
                    if (combo)
                        xOffs = combobox ? 20 : 21;
                    else if ((flags & CommandPaintFlags.MenuBar) != 0)
                        xOffs = cmdPaint.xGapText;
                    else
                        xOffs = this.wStart;
                    if ((flags & CommandPaintFlags.IndentText) != 0)
                    {
                        xOffs += 12;
                    }
                    // The default command is drawn in a temporary bold copy of the font, which is
                    // disposed after the draw.
                    bool bold = (state & CommandStates.Default) != 0;
                    Font font = cmdPaint.fontText;
                    if (bold)
                    {
                        font = new Font(font, FontStyle.Bold);
                    }
                    // The vertical position is the middle of the original rectangle, and
                    // menuFormat centers the line on that point.
                    gx.DrawString(text, font,
                            textDisabled ? cmdPaint.brushTextDisabled : cmdPaint.brushText,
                            x + xOffs, y + r.Height / 2, menuFormat);
                    if (bold)
                    {
                        font.Dispose();
                    }
                }
                else
                {
                    // verticalFormat is built from centerFormat in the same block, so both exist
                    // once centerFormat does. It adds vertical text direction for non-horizontal
                    // toolbars.
                    if (centerFormat == null)
                    {
                        centerFormat = new StringFormat();
                        centerFormat.LineAlignment = StringAlignment.Center;
                        centerFormat.Alignment = StringAlignment.Center;
                        centerFormat.HotkeyPrefix = HotkeyPrefix.Show;
                        verticalFormat = new StringFormat(centerFormat);
                        verticalFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
                    }
                    gx.DrawString(text, cmdPaint.fontText,
                            textDisabled ? cmdPaint.brushTextDisabled : cmdPaint.brushText,
                            (RectangleF)r, (flags & CommandPaintFlags.Horz) != 0 ? centerFormat : verticalFormat);
                    if (selector)
                        PaintDropDown(gx, x, y, w, h, hot, disabled);
                }
            }

            RenderCommand(cmds, gx, cmd, r, selector);
        }

        /// <summary>
        /// Passes nothing for a non-interactive collection. Otherwise it passes the command's ID
        /// and rectangle, minus the selector strip, to RenderToolBarCommand, fills that rectangle
        /// with a transparent brush, and resets CurrentObject to null.
        /// </summary>
        private void RenderCommand(ICommandCollection cmds, IGraphicsEx gx, ICommand cmd, Rectangle r, bool selector)
        {
            if (!cmds.Interactive)
                return;
            if (selector)
                r.Width -= SelectorBox;
            gx.RenderToolBarCommand(cmd.ID, (IUIObject)null, r);
            gx.FillRectangle(Brushes.Transparent, r);
            gx.CurrentObject = null;
        }

        /// <summary>
        /// The text gap used by menubar measurement is wStart plus half an image width; with wStart
        /// 24 and wImg 16 this is 32.
        /// </summary>
        public int ListGapText
        {
            get { return this.wStart + this.wImg / 2; }
        }

        public Size SizeFull
        {
            get { return new Size(this.wImage, this.hSize); }
        }
        public Size SizeGap
        {
            get { return new Size(this.GapImage, this.GapImage); }
        }

        public int SeparatorGap
        {
            get { return this.GapImageMark; }
        }

        public int SelectorBox
        {
            get { return WImageSeparator; }
        }
        #endregion

        /// <summary>
        /// Draws glyph number (int)glyph from the 7x6 strip, centered in the given box; with w 22
        /// the glyph starts (22 - 7) / 2 = 7 pixels in.
        /// </summary>
        private void PaintCheck(IGraphicsEx gx, GlyphImage glyph, int x, int y, int w, int h, bool disabled)
        {
            // Bitmap(Type, string) loads the PNG as a manifest resource scoped to the Chart type's
            // namespace.
            if (this.checkBitmap == null)
                this.checkBitmap = new Bitmap(typeof(Chart), "Res.Check.png");
            if (disabled)
            {
                using (ImageAttributes imgAttrs = new ImageAttributes())
                {
                    // In an otherwise identity matrix, row 4 is the translation row, so the
                    // GrayText red, green and blue fractions are added to every pixel of the
                    // glyph.
                    ColorMatrix colorMatrix = new ColorMatrix();
                    Color color = SystemColors.GrayText;
                    colorMatrix.Matrix40 = color.R / 255f;
                    colorMatrix.Matrix41 = color.G / 255f;
                    colorMatrix.Matrix42 = color.B / 255f;
                    imgAttrs.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    gx.DrawImage(this.checkBitmap, new Rectangle(x + (w - 7) / 2, y + (h - 6) / 2, 7, 6), 7 * (int)glyph, 0, 7, 6, GraphicsUnit.Pixel, imgAttrs);
                }
            }
            else
                gx.DrawImage(this.checkBitmap, x + (w - 7) / 2, y + (h - 6) / 2, new Rectangle(7 * (int)glyph, 0, 7, 6));
        }

        /// <summary>
        /// Returns a gradient from color0 to color2 across the rectangle, horizontal unless
        /// vertical is true. When color1 is set, it becomes the midpoint stop of a three-color
        /// blend at 0, 0.5 and 1. The caller owns and disposes the brush.
        /// </summary>
        private static Brush CreateBackBrush(bool vertical, int x, int y, int w, int h, Color color0, Color color1, Color color2)
        {
            LinearGradientBrush bb = new LinearGradientBrush(new Rectangle(x, y, w, h), color0, color2, vertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal);
            if (!color1.IsEmpty)
            {
                ColorBlend cBlend = new ColorBlend(3);
                cBlend.Colors = new Color[] { color0, color1, color2 };
                cBlend.Positions = new float[] { 0, 0.5f, 1 };
                bb.InterpolationColors = cBlend;
            }
            return bb;
        }

        /// <summary>
        /// The flat scheme reuses the cached brushes: back when not hot, pressed when dropped,
        /// highlight otherwise. Other schemes build a vertical gradient from the pressed colors (3
        /// to 5) or hot colors (0 to 2), or a solid brush of the checked color. That brush is
        /// disposed after the fill.
        /// </summary>
        private void PaintButtonBackground(IGraphicsEx gx, int x, int y, int w, int h, bool hot, bool drop, bool noBorder)
        {
            Brush bb;
            bool disposeBrush = false;
            if (this.lightMode == PaintScheme.Flat)
            {
                if (!hot)
                    bb = this.brushBack;
                else if (drop)
                    bb = this.brushPressed;
                else
                    bb = this.brushHilite;
            }
            else
            {
                Color color0, color1, color2;
                if (drop)
                {
                    color0 = this.lightButtonColor3;
                    color1 = this.lightButtonColor4;
                    color2 = this.lightButtonColor5;
                }
                else if (hot)
                {
                    color0 = this.lightButtonColor0;
                    color1 = this.lightButtonColor1;
                    color2 = this.lightButtonColor2;
                }
                else
                {
                    color0 = this.lightCheckedColor;
                    color1 = color2 = Color.Empty;
                }
                if (!color2.IsEmpty)
                    bb = CreateBackBrush(true, x, y, w, h, color0, color1, color2);
                else
                    bb = new SolidBrush(color0);
                disposeBrush = true;
            }
            gx.FillRectangle(bb, x, y, w, h);
            // Combo items pass noBorder and get only the fill.
            if (!noBorder)
                gx.DrawRectangle(this.penBorder, x, y, w, h);
            if (disposeBrush)
                bb.Dispose();
        }

        /// <summary>
        /// Renders the first hImg rows of the image i through attr into a new bitmap as wide as the
        /// current strip. The caller owns the returned bitmap.
        /// </summary>
        private Bitmap GenBmpCheck(Image i, ImageAttributes attr)
        {
            Size size = this.img.Size;
            int w = size.Width;
            Rectangle rDraw = new Rectangle(0, 0, w, this.hImg);
            Bitmap bitmap = new Bitmap(w, this.hImg);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.DrawImage(i, rDraw, 0, 0, w, this.hImg, GraphicsUnit.Pixel, attr);
            graphics.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Sets a one-entry remap table that replaces oldColor with newColor wherever the
        /// attributes are applied.
        /// </summary>
        private static void SetColor(ImageAttributes attr, Color oldColor, Color newColor)
        {
            ColorMap[] map = new ColorMap[1];
            map[0] = new ColorMap();
            map[0].OldColor = oldColor;
            map[0].NewColor = newColor;
            attr.SetRemapTable(map);
        }

        /// <summary>
        /// Draws the strip image that starts at source x off, using cached attributes for the given
        /// state, into rImg scaled to screen size. The Disabled state is drawn as Normal unless the
        /// Office style flag is set.
        /// </summary>
        private void PaintItem(IGraphicsEx gx, ref Rectangle rImg, int off, ImageState s)
        {
            if (s == ImageState.Disabled && (this.style & CommandPaintStyle.Office) == 0)
                s = ImageState.Normal;

            ImageAttributes attr = this.imgAttrs[(int)s];
            if (attr == null)
            {
                // Attributes are created once per state. The Normal slot stays unmodified, and
                // slot 0 is also created whenever another state builds a matrix, so the disabled
                // overlay below always has attributes to use.
                ColorMatrix colorMatrix = null;
                attr = new ImageAttributes();
                switch (s)
                {
                    case ImageState.Hot:
                        // The first three rows use the usual luminance weights 0.3, 0.59 and 0.11,
                        // turning the image gray. Matrix33 then halves the alpha.
                        colorMatrix = new ColorMatrix(
                            new float[][]{
                                new float[] {0.3f, 0.3f, 0.3f, 0, 0},
                                new float[] {0.59f, 0.59f, 0.59f, 0, 0},
                                new float[] {0.11f, 0.11f, 0.11f, 0, 0},
                                new float[] {0, 0, 0, 1, 0, 0},
                                new float[] {0, 0, 0, 0, 1, 0},
                                new float[] {0, 0, 0, 0, 0, 1}
                                });
                        colorMatrix.Matrix33 = 0.5f;
                        break;

                    case ImageState.Disabled:
                        // Disabled keeps the colors and scales alpha to 0.75.
                        colorMatrix = new ColorMatrix();
                        colorMatrix.Matrix00 = colorMatrix.Matrix11 = colorMatrix.Matrix22 = 1;
                        colorMatrix.Matrix33 = 0.75f;
                        colorMatrix.Matrix44 = 1;
                        break;
                }
                if (colorMatrix != null)
                {
                    attr.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    if (this.imgAttrs[0] == null)
                        this.imgAttrs[0] = new ImageAttributes();
                }
                this.imgAttrs[(int)s] = attr;
            }

            Rectangle rDraw = rImg;
            // The source rectangle stays wImg x hImg in pixels, while the destination is scaled to
            // screen size.
            rDraw.Width = ScaleInfoBase.LogicalToScreen(rImg.Width);
            rDraw.Height = ScaleInfoBase.LogicalToScreen(rImg.Height);
            gx.DrawImage(this.img, rDraw, off, 0, this.wImg, this.hImg, GraphicsUnit.Pixel, attr);

            if (s == ImageState.Disabled)
            {
                // The keyed-out copy is built once: every color between black and RGB(255, 255,
                // 248) becomes transparent before the copy is drawn over the image with the plain
                // slot-0 attributes.
                if (this.imgCheck == null)
                {
                    ImageAttributes attrCheck = new ImageAttributes();
                    attrCheck.SetColorKey(Color.Black, Color.FromArgb(255, 255, 248));
                    this.imgCheck = GenBmpCheck(this.img, attrCheck);
                    attrCheck.Dispose();
                }
                gx.DrawImage(this.imgCheck, rDraw, off, 0, this.wImg, this.hImg, GraphicsUnit.Pixel, this.imgAttrs[0]);
            }
        }

        /// <summary>
        /// Blends a color toward white: each channel becomes c * light / 255 + (255 - light). With
        /// R 100 and light 128, this gives 12800 / 255 = 50, plus 127, for 177. A light of 255
        /// keeps the color, and 0 gives white.
        /// </summary>
        private static Color Lighter(Color color, int light)
        {
            return Color.FromArgb(color.R * light / 255 + (255 - light),
                    color.G * light / 255 + (255 - light),
                    color.B * light / 255 + (255 - light));
        }

        private static SolidBrush CreateLightButtonBrush(Color color, int light)
        {
            return new SolidBrush(Lighter(color, light));
        }

        /// <summary>
        /// Returns the same red, green and blue with alpha forced to 255.
        /// </summary>
        private static Color CreateCombColor(Color color)
        {
            int r = color.R;
            int g = color.G;
            int b = color.B;
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Fills in the measure event for one item. The font is fontDefault when set, otherwise the
        /// menu font of commandUi.
        /// </summary>
        public void OnMeasureItem(ICommandCollection cmds, MeasureItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nCmd)
        {
            e.font = this.fontDefault != null ? this.fontDefault : commandUi.MenuFont;
            if (cmd == null)
            {
                // Separators measure 3 logical pixels in both directions.
                e.ItemWidth = e.ItemHeight = ScaleInfoBase.LogicalToScreen(3);
                return;
            }
            if (0 != (flags & CommandPaintFlags.Text))
            {
                // Text rows are one pixel taller than the image cell. Their width is the text
                // start (wStart, or ListGapText plus 12 on menubars) plus the measured string
                // width truncated to an int.
                e.ItemHeight = this.hSize + 1;
                if ((flags & CommandPaintFlags.MenuBar) == 0)
                    e.ItemWidth = this.wStart;
                else
                    e.ItemWidth = ListGapText + ScaleInfoBase.LogicalToScreen(12);
                e.ItemWidth += (int)e.Graphics.MeasureString(cmd.Text, e.Font).Width;
                return;
            }

            Size size;
            if ((cmd.Style & CommandStyles.OwnerDraw) != 0)
            {
                // Owner-drawn items are measured by the collection itself, and that size is then
                // reduced like the default image cell size.
                cmds.OnMeasureItem(e);
                size = new Size(e.ItemWidth, e.ItemHeight);
            }
            else
                size = new Size(this.wImage, this.hSize);
            e.ItemWidth = size.Width - selectorBox - 4;
            e.ItemHeight = size.Height;
        }

        /// <summary>
        /// Maps the Selected draw state to the On highlight and all other states to Off, then
        /// paints through Paint with the shared static itemPaint context and nExtra 0.
        /// </summary>
        public void OnDrawItem(ICommandCollection cmds, DrawItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nCmd)
        {
            Rectangle r = e.Bounds;
            HiliteFlags hiliteFlags;
            if ((e.State & DrawItemCmdState.Selected) != 0)
                hiliteFlags = HiliteFlags.On;
            else
                hiliteFlags = HiliteFlags.Off;
            // Non-combo items are narrowed by one pixel, leaving room for the border the button
            // background draws on its right side.
            if ((flags & CommandPaintFlags.Combo) == 0)
                r.Width -= 1;
            if (itemPaint.brushBack == null)
                SyncSystem(true, CommandStyles.None);
            // The GraphicsEx wrapper is disposed in finally even if Paint throws.
            GraphicsEx gx = new GraphicsEx(e.Graphics, false);
            try
            {
                this.Paint(cmds, gx, ref r, flags, cmd, hiliteFlags, ref itemPaint, nCmd, 0);
            }
            finally
            {
                if (gx != null)
                    gx.Dispose();
            }
        }

        /// <summary>
        /// Values 0 to 2 double as indexes into the imgAttrs cache.
        /// </summary>
        private enum ImageState
        {
            Normal = 0,
            Disabled = 1,
            Hot = 2,
            Pressed = 3,
        }
    }
}
