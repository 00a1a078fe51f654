/*
 * Builds a lazily created options page that edits a chart's general settings: axes style,
 * stacking, smoothing, background, plot-area and palette colors, and the 3D view with its rotation
 * angles. Bind must run first to supply the chart. The first time the page becomes visible, its
 * controls are built and filled from the chart, and Apply writes them back. The rotation angles
 * live in two int fields kept in step with two numeric boxes and with a draggable ball on a
 * picture, where a point inside a circle maps to a point on a sphere and back.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DravoTec.WinForms.Internal.UI
{
	internal sealed class ChartSettingsPanel : AxisPageBase
	{

		public ChartSettingsPanel(ResourceSet resources)
		{
			this.resources = resources;
            this.handlePosition = new Point();
		}

		/// <summary>
		/// Casting the target to Chart throws InvalidCastException for any other type. The same
		/// object serves as the IAmbient that supplies the page title and, in Apply, the palette
		/// colors.
		/// </summary>
		public override void Bind(object target,IUIObject uiObject,OptionsDialog dialog)
		{
			this.chart = (Chart)target;
			this.ambient = this.chart;
			this.Text = this.ambient.GetStringFromTable("General");
		}

		public override bool IsValid()
		{
			return true;
		}

		/// <summary>
		/// Controls are built only on the first show, marked by an empty Controls collection, so
		/// later shows keep the user's unapplied edits.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs ev)
		{
			if (this.Visible)
			{
				if (this.Controls.Count == 0)
				{
					this.CreateControls();
				}
			}
		}

		private void CreateControls()
		{
		    this.SuspendLayout();

			ResourceContext context = new ResourceContext(this.resources,typeof(ChartSettingsPanel));
			CommandCollection commands = this.chart.Commands;
			this.axesCombo = OptionsDialog.CreateCommandComboBox(context,"cbAxes",commands,-1,64,-1);
			this.axesLabel = OptionsDialog.CreateLabel(context,"lbAxes");
			this.stackedCombo = OptionsDialog.CreateCommandComboBox(context,"cbStacked",commands,-1,61,-1);
			this.stackedLabel = OptionsDialog.CreateLabel(context,"lbStacked");
			this.clusterCheck = OptionsDialog.CreateCheckBox(context,"checkCluster");
			this.view3DCheck = OptionsDialog.CreateCheckBox(context, "check3D");
			this.rotatedCheck = OptionsDialog.CreateCheckBox(context, "checkRotated");
			this.insideColorLabel = OptionsDialog.CreateLabel(context, "lbInsideColor");
            this.backColorButton = OptionsDialog.CreateCommandPanel(context, "cbBackColor", commands, 19, this.chart.BackColor.ToArgb());
			this.backColorLabel = OptionsDialog.CreateLabel(context, "lbBackColor");
            this.insideColorButton = OptionsDialog.CreateCommandPanel(context, "cbInsideColor", commands, 19, this.chart.PlotAreaColor.ToArgb());
			this.paletteLabel = OptionsDialog.CreateLabel(context, "lbPalette");
			this.paletteCombo = OptionsDialog.CreateComboBox(context,"cbPalette");
			this.angleXLabel = OptionsDialog.CreateLabel(context,"lbXAngle");
			this.angleXUpDown = OptionsDialog.CreateNumericUpDown(context,"udXAngle");
			this.angleYLabel = OptionsDialog.CreateLabel(context,"lbYAngle");
			this.angleYUpDown = OptionsDialog.CreateNumericUpDown(context,"udYAngle");
            this.rotatePicture = OptionsDialog.CreatePictureBox(context, "pictureRotate");
            this.smoothCheck = OptionsDialog.CreateCheckBox(context, "checkSmooth");
		    
			// X is limited to ±90 and Y to ±180 degrees, the ranges the drag handler produces.
			this.angleXUpDown.Increment = new decimal(5);
			this.angleXUpDown.Maximum = new decimal(90);
			this.angleXUpDown.Minimum = new decimal(-90);
			this.angleYUpDown.Increment = new decimal(5);
			this.angleYUpDown.Maximum = new decimal(180);
			this.angleYUpDown.Minimum = new decimal(-180);
			// Magenta pixels become transparent in both images. The balls bitmap holds two square
			// frames side by side whose side equals its height, which sets the handle's hit box
			// and drawn size.
			this.rotatePicture.Image = (Image)Chart.GetResource("Rotate.png", true);
            ((Bitmap)this.rotatePicture.Image).MakeTransparent(Color.Magenta);
			this.ballsBitmap = (Bitmap)Chart.GetResource("RotateBalls.png", true);
            this.ballsBitmap.MakeTransparent(Color.Magenta);
			this.ballSize = this.ballsBitmap.Height;
			this.rotatePicture.SizeMode = PictureBoxSizeMode.StretchImage;

			// The drag circle's radius is 55 logical units converted to screen pixels by
			// LogicalToScreen.
			this.radius = ScaleInfoBase.LogicalToScreen(55);
			this.effectsGroup = OptionsDialog.CreateGroupBox(context,"groupEffects",new Control[]{this.axesCombo,this.axesLabel,this.stackedCombo,this.stackedLabel, this.smoothCheck});
			this.colorsGroup = OptionsDialog.CreateGroupBox(context,"groupColors",new Control[]{this.backColorLabel,this.backColorButton,this.insideColorLabel,this.insideColorButton, this.paletteLabel,this.paletteCombo});
			this.view3DGroup = OptionsDialog.CreateGroupBox(context,"group3D",new Control[]{this.clusterCheck,this.view3DCheck,this.rotatedCheck,this.angleXLabel,this.angleXUpDown,this.angleYLabel,this.angleYUpDown, this.rotatePicture});

			// The palette list is owner drawn, so each entry is rendered by OnPaletteDrawItem from
			// the full palette name rather than the shortened text added in LoadSettings.
			this.paletteCombo.DrawMode = DrawMode.OwnerDrawFixed;
			this.paletteCombo.DrawItem += new DrawItemEventHandler(this.OnPaletteDrawItem);
			
			// These handlers are attached before LoadSettings, so loading values into the numeric
			// boxes already moves the handle. LostFocus also rereads the box, so a typed value is
			// picked up when focus leaves.
			this.angleXUpDown.ValueChanged += new EventHandler(this.OnAngleXChanged);
			this.angleXUpDown.LostFocus += new EventHandler(this.OnAngleXChanged);
			this.angleYUpDown.ValueChanged += new EventHandler(this.OnAngleYChanged);
			this.angleYUpDown.LostFocus += new EventHandler(this.OnAngleYChanged);
			this.rotatePicture.MouseDown += new MouseEventHandler(this.OnRotateMouseDown);
			this.rotatePicture.MouseUp += new MouseEventHandler(this.OnRotateMouseUp);
			this.rotatePicture.MouseMove += new MouseEventHandler(this.OnRotateMouseMove);
			this.rotatePicture.Paint += new PaintEventHandler(this.OnRotatePaint);
			
			this.view3DCheck.CheckedChanged += new EventHandler(this.OnView3DChanged);
			this.rotatedCheck.CheckedChanged += new EventHandler(this.OnView3DChanged);
            this.Controls.AddRange(new Control[] { this.colorsGroup, this.effectsGroup, this.view3DGroup });
            this.Size = new Size(376, 222);
		    this.TabIndex = 0;


		    // LoadSettings runs inside the suspended layout, after every control exists and every
		    // handler is attached.
		    this.LoadSettings();
            this.ResumeLayout(false);

        }

        public override void Apply()
        {
            // Stacked and AxesStyle come from combo indexes cast straight to enum values, so the
            // combo item order must match the enum order.
            bool enable3D = this.view3DCheck.Checked;
            DravoTec.WinForms.Stacked stacked = (DravoTec.WinForms.Stacked)this.stackedCombo.SelectedIndex;
            // Stacked is assigned only when it differs from the chart's current value.
            if (stacked != this.chart.AllSeries.Stacked)
            {
                this.chart.AllSeries.Stacked = stacked;
            }
            this.chart.AxesStyle = (AxesStyle)this.axesCombo.SelectedIndex;
            Attributes3D view3D = this.chart.View3D;
            view3D.Cluster = this.clusterCheck.Checked;
            // The angles come from the fields rather than the numeric boxes; the value-changed and
            // drag handlers keep the two in step.
            view3D.AngleX = this.angleX;
            view3D.AngleY = this.angleY;
            view3D.Rotated = this.rotatedCheck.Checked;
            view3D.Enabled = enable3D;
            // An indeterminate smoothing box leaves the chart's antialiasing untouched.
            if (this.smoothCheck.CheckState != CheckState.Indeterminate)
            {
                this.chart.Antialiasing = this.smoothCheck.Checked;
            }
            int paletteIndex = this.paletteCombo.SelectedIndex;
            // An index of -1 means no palette is selected, and the current palette is kept. Any
            // other index maps straight into PaletteNames because the combo was filled in that
            // order.
            if (paletteIndex != -1)
            {
                this.chart.Palette = ((IContainerX)this.chart).PaletteNames[this.paletteCombo.SelectedIndex];
            }
            int colorIndex = this.backColorButton.GetSelectedId();
            // A color button returns -1 when no color was picked, and the chart color then stays
            // as it is.
            if (colorIndex != -1)
            {
                this.chart.BackColor = this.ambient.GetPaletteColor(colorIndex);
            }
            colorIndex = this.insideColorButton.GetSelectedId();
            if (colorIndex != -1)
            {
                this.chart.PlotAreaColor = this.ambient.GetPaletteColor(colorIndex);
            }
            // One repaint with the view, series and axes flags follows all the assignments.
            this.chart.ApplyRepaintFlags(RepaintFlags.UpdateView | RepaintFlags.UpdateSeries | RepaintFlags.UpdateAxes);
        }

        private void LoadSettings()
        {
            // Clustering can be toggled only when the gallery type neither forces nor forbids it.
            this.clusterCheck.Enabled = (this.chart.AllSeries.TypeProp & (GalleryProp.MustCluster | GalleryProp.NoCluster)) == 0;
            Attributes3D view3D = this.chart.View3D;
            this.view3DCheck.Checked = view3D.Enabled;
            this.clusterCheck.Checked = view3D.Cluster;
            this.rotatedCheck.Checked = view3D.Rotated;
            this.angleX = view3D.AngleX;
            this.angleY = view3D.AngleY;
            this.stackedCombo.SelectedIndex = (int)this.chart.AllSeries.Stacked;
            this.axesCombo.SelectedIndex = (int)this.chart.AxesStyle;
            this.smoothCheck.Checked = this.chart.Antialiasing;

			// Stored angles above 180 are folded into the signed range the boxes use, so 350
			// becomes -10. Setting the boxes fires OnAngleXChanged and OnAngleYChanged, which
			// reread the values.
			if (this.angleX > 180) this.angleX -= 360;
			if (this.angleY > 180) this.angleY -= 360;
			this.angleXUpDown.Value = this.angleX;
			this.angleYUpDown.Value = this.angleY;
			this.UpdateHandlePosition();
			
			ComboBox.ObjectCollection items = this.paletteCombo.Items;
			string[] paletteNames = ((IContainerX)this.chart).PaletteNames;
			string currentPalette = this.chart.Palette;
			
			// Fill the Palette Combo box
			if (paletteNames != null)
			{
			    // Each palette is shown as the text after its last dot, so "A.B" shows as "B", and
			    // a name with no dot shows whole. The item whose full name equals the chart's
			    // palette becomes the selection.
			    foreach (string paletteName in paletteNames) 
			    {
			        int dotIndex = paletteName.LastIndexOf('.');
			        string displayName = paletteName;
			        if (dotIndex >= 0)
			            displayName = paletteName.Substring(dotIndex + 1);
			        int itemIndex = items.Add(displayName);
			        if (paletteName == currentPalette)
			            this.paletteCombo.SelectedIndex = itemIndex;
			    }
			}
			else
			{
				// With no palette names, the combo is disabled and stays empty.
				this.paletteCombo.Enabled = false;
			}

            this.UpdateEnabledState();
        }

        private void UpdateEnabledState()
        {
            // The 3D box's checked state is read before its Enabled is set. A disabled box still
            // reports its checked state.
            bool enabled3D = this.view3DCheck.Checked;
            this.view3DCheck.Enabled = (this.chart.IsChangeAllowed(AllowChanges.View3D) && ((this.chart.AllSeries.TypeProp & GalleryProp.No3D) == 0));
            // Rotation needs permission to rotate and a gallery type that allows a 3D view. The
            // picture and both numeric boxes also need 3D to be on and Rotated to be checked.
            bool canRotate = this.chart.IsChangeAllowed(AllowChanges.Rotate) && ((this.chart.AllSeries.TypeProp & (GalleryProp.No3D | GalleryProp.No3DView)) == 0);
            this.rotatedCheck.Enabled = enabled3D && canRotate;
            bool rotateEnabled = canRotate && enabled3D && this.rotatedCheck.Checked;
            this.rotatePicture.Enabled = rotateEnabled;
            this.angleXUpDown.Enabled = rotateEnabled;
            this.angleYUpDown.Enabled = rotateEnabled;
        }
		
		private void OnPaletteDrawItem(object sender, DrawItemEventArgs args)
		{
			string paletteName = null;
			// Index -1 arrives when no item is selected and draws the chart's current palette
			// name. A null name draws nothing.
			if(args.Index >= 0)
				paletteName = ((IContainerX)this.chart).PaletteNames[args.Index];
			else
				paletteName = this.chart.Palette;
			if (paletteName != null)
				AdornmentRenderer.DrawTableText(args.Graphics,args.Bounds,paletteName,(args.State & DrawItemState.Selected) != DrawItemState.None);
		}

		private void OnAngleXChanged(object sender, EventArgs e)
		{
			// The box's decimal value is converted to whole degrees. The field, the handle
			// position and the picture are then refreshed together.
			this.angleX = Convert.ToInt16(this.angleXUpDown.Value, CultureInfo.CurrentCulture);
			this.UpdateHandlePosition();
			this.rotatePicture.Invalidate();
		}

		private void OnAngleYChanged(object sender, EventArgs e)
		{
			this.angleY = Convert.ToInt16(this.angleYUpDown.Value, CultureInfo.CurrentCulture);
			this.UpdateHandlePosition();
			this.rotatePicture.Invalidate();
		}

		private void OnView3DChanged(object sender, EventArgs e)
		{
			this.UpdateEnabledState();
		}
		
		private void OnRotateMouseDown(object sender, MouseEventArgs e)
		{
			// The hit box is a ballSize square centred on the handle. A press outside it starts no
			// drag.
			Rectangle handleBounds = new Rectangle(this.handlePosition.X - this.ballSize / 2,this.handlePosition.Y - this.ballSize / 2,this.ballSize,this.ballSize);
			if (handleBounds.Contains(e.X,e.Y))
			{
				this.dragging = true;
				try
				{
					// Capture keeps mouse moves coming while the pointer is outside the picture.
					// If setting it throws SecurityException, the drag goes on without capture.
					this.rotatePicture.Capture = true;
				}
				catch (System.Security.SecurityException) {}
			}
		}

		private void OnRotateMouseUp(object sender, MouseEventArgs e)
		{
			// Any release ends the drag, whether or not one had started.
			this.dragging = false;
			try
			{
				this.rotatePicture.Capture = false;
			}
			catch (System.Security.SecurityException) {}
		}

		private void OnRotateMouseMove(object sender, MouseEventArgs e)
		{
			if (!this.dragging)
				return;
			// The pointer is treated as a point on a sphere of the set radius seen from the front.
			// dx grows rightwards, dy upwards and dz is the depth. Points outside the circle are
			// ignored.
			int centerX = this.rotatePicture.Width / 2;
			int centerY = this.rotatePicture.Height / 2;
			double dx = e.X - centerX;
			double dy = centerY - e.Y;
			double dx2 = dx * dx;
			double dy2 = dy * dy;
			double radius2 = this.radius * this.radius;
			if (dx2 + dy2 > radius2)
				return;
			double dz = Math.Sqrt(radius2 - dx2 - dy2);
			double dz2 = dz * dz;
			double lengthYZ = Math.Sqrt(dz2 + dy2);
			double lengthXZ = Math.Sqrt(dz2 + dx2);
			// angleX is the tilt away from the view axis in the Y-Z plane, and angleY is the same
			// tilt in the X-Z plane (90 minus asin equals acos). At the centre, dz equals the
			// radius, so both angles are 0. At the top edge, dy equals the radius and dz is 0,
			// which gives angleX 90; the right edge gives angleY 90.
			if (lengthYZ == 0)
				this.angleX = 0;
			else
				this.angleX = (int)Math.Round(GeometryUtils.RadiansToDegrees(Math.Acos(dz / lengthYZ)));
			if (lengthXZ == 0)
				this.angleY = 0;
			else
				this.angleY = 90 - (int)Math.Round(GeometryUtils.RadiansToDegrees(Math.Asin(dz / lengthXZ)));
			// Shift mirrors angleY onto the back half of the sphere, so 30 becomes 150. The signs
			// then follow the quadrant, so a point left of centre gives a negative angleY.
			if ((Control.ModifierKeys & Keys.Shift) != 0)
				this.angleY = 180 - this.angleY;
			if (dy < 0)
				this.angleX = -this.angleX;
			if (dx < 0)
				this.angleY = -this.angleY;
			if (this.angleX > 180)
				this.angleX -= 360;
			if (this.angleY > 180)
				this.angleY -= 360;
			// Setting the boxes fires their value handlers, which store the angles, move the
			// handle and repaint.
			this.angleXUpDown.Value = this.angleX;
			this.angleYUpDown.Value = this.angleY;
		}

		private void OnRotatePaint(object sender, PaintEventArgs e)
		{
			// The handle is drawn only while rotation is enabled. The second frame marks an angleY
			// beyond ±90, that is, the back of the sphere.
			if (!this.rotatePicture.Enabled)
				return;
			Rectangle source;
			if (this.angleY < -90 || this.angleY > 90)
			{
				source = new Rectangle(this.ballSize,0,this.ballSize,this.ballSize);
			}
			else
			{
				source = new Rectangle(0,0,this.ballSize,this.ballSize);
			}
			e.Graphics.DrawImage(this.ballsBitmap,this.handlePosition.X - this.ballSize / 2,this.handlePosition.Y - this.ballSize / 2,source,GraphicsUnit.Pixel);
		}

		private void UpdateHandlePosition()
		{
			// Inverts the drag mapping: it finds the squared horizontal and vertical offsets from
			// the two angles, then takes their signs from angleY and angleX. For angleX 90 and
			// angleY 0, sinX is 1 and cosY is 0, so horizontal2 is 0 and vertical2 is radius
			// squared, which puts the handle one radius above centre. When both angles are ±90 the
			// denominator is 0, and the horizontal offset falls back to the full radius.
			double sinX = Math.Sin(GeometryUtils.DegreesToRadians(this.angleX));
			double cosX = Math.Cos(GeometryUtils.DegreesToRadians(this.angleX));
			double cosY = Math.Cos(GeometryUtils.DegreesToRadians(90 - this.angleY));
			double radius2 = this.radius * this.radius;
			double denominator = 1 - sinX * sinX * cosY * cosY;
			double horizontal2;
			if (denominator != 0)
				horizontal2 = Math.Abs(radius2 * cosY * cosY * cosX * cosX / denominator);
			else
				horizontal2 = radius2;
			double vertical2 = Math.Abs((radius2 - horizontal2) * sinX * sinX);
			int offsetX = (int)Math.Sqrt(horizontal2);
			int offsetY = (int)Math.Sqrt(vertical2);
            if (this.angleY < 0)
                offsetX = -offsetX;
            if (this.angleX < 0)
				offsetY = -offsetY;
			// Screen Y grows downwards, so a positive vertical offset is subtracted from the
			// centre.
			int centerX = this.rotatePicture.Width / 2;
			int centerY = this.rotatePicture.Height / 2;
			this.handlePosition.X = centerX + offsetX;
			this.handlePosition.Y = centerY - offsetY;
		}

        PictureBox rotatePicture;
		private GroupBox colorsGroup;
		private GroupBox effectsGroup;
		private Label axesLabel;
        private CommandComboBox axesCombo;
		private Label stackedLabel;
        private CommandComboBox stackedCombo;
		private CheckBox view3DCheck;
        private CheckBox clusterCheck;
        private CheckBox rotatedCheck;
		private Label insideColorLabel;
		private Label backColorLabel;
		private Label paletteLabel;
		private ComboBox paletteCombo;
		private CommandDropButton backColorButton;
		private CommandDropButton insideColorButton;
		private GroupBox view3DGroup;
		private Label angleXLabel;
		private NumericUpDown angleXUpDown;
		private Label angleYLabel;
		private NumericUpDown angleYUpDown;
        private CheckBox smoothCheck;
		private Chart chart;
		private IAmbient ambient;
		private int radius;
		/// <summary>
		/// Current angles in degrees; these are the values Apply writes to the chart.
		/// </summary>
		private int angleX;
		private int angleY;
		private Bitmap ballsBitmap;
		/// <summary>
		/// Centre of the ball handle, in picture coordinates.
		/// </summary>
		private Point handlePosition;
        private ResourceSet resources;
		private int ballSize;
		/// <summary>
		/// True from a press on the handle until the next mouse release.
		/// </summary>
		private bool dragging;
	}

}
