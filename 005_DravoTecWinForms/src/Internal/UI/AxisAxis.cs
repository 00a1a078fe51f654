/*
 * Edits one chart axis on a tab page of the options dialog: gridlines, scale limits and step, and
 * label format and angle. Bind picks the axis, and the controls are built only the first time the
 * page becomes visible; LoadValues then copies the axis state into them. Edits stay in the
 * controls and in the fields gridColor and labelFormat until Apply writes them back and asks the
 * chart to repaint. Scale values move between text boxes and doubles: min double.MaxValue, max
 * -double.MaxValue and a step of zero or less all stand for "Auto".
 */
using System;
using System.Drawing;
using System.Resources;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using System.Collections.Generic;
namespace DravoTec.WinForms.Internal.UI
{
	/// <summary>
	/// Gives no-op defaults for the hooks a page can override: Bind receives the owner and target,
	/// IsValid reports whether input is acceptable (true by default), and Apply commits changes.
	/// </summary>
	internal class AxisPageBase : System.Windows.Forms.TabPage
	{
		public virtual void Apply()
		{
		}
		public virtual bool IsValid()
		{ return true; }
		public virtual void Bind(object owner, IUIObject target, OptionsDialog dialog)
		{
		}
	}
	internal sealed class AxisSettingsPage : AxisPageBase
	{
		System.Resources.ResourceSet resources;
		DravoTec.WinForms.Chart chart;
		IAmbient ambient;
		DravoTec.WinForms.Axis axis;
		System.Windows.Forms.GroupBox gridlinesGroup;
		System.Windows.Forms.Label tickmarkLabel;
		System.Windows.Forms.Label gridColorLabel;
		System.Windows.Forms.Label gridStyleLabel;
		System.Windows.Forms.Label gridWeightLabel;
		DravoTec.WinForms.CommandDropButton gridColorButton;
		System.Windows.Forms.ComboBox tickmarkCombo;
		System.Windows.Forms.ComboBox gridStyleCombo;
		System.Windows.Forms.ComboBox gridWeightCombo;
		System.Windows.Forms.CheckBox gridlinesCheck;
		System.Windows.Forms.TextBox stepText;
		System.Windows.Forms.Label stepLabel;
		System.Windows.Forms.Label minLabel;
		System.Windows.Forms.TextBox minText;
		System.Windows.Forms.Label maxLabel;
		System.Windows.Forms.TextBox maxText;
		System.Windows.Forms.Label decimalsLabel;
		System.Windows.Forms.NumericUpDown decimalsUpDown;
		System.Windows.Forms.Label formatLabel;
		System.Windows.Forms.ComboBox formatCombo;
		System.Windows.Forms.CheckBox interlacedCheck;
		System.Windows.Forms.CheckBox twoLevelsCheck;
		System.Windows.Forms.ComboBox labelAngleCombo;
		System.Windows.Forms.Label labelAngleLabel;
		System.Windows.Forms.CheckBox logCheck;
		DravoTec.WinForms.CommandDropButton interlacedColorButton;
		System.Windows.Forms.GroupBox labelsGroup;
		System.Windows.Forms.Label interlacedColorLabel;
		System.Windows.Forms.GroupBox scaleGroup;
		/// <summary>
		/// Selected-item fill for the owner-drawn combo boxes: the system highlight colour at alpha
		/// 64. It is created lazily and disposed when the page's handle is destroyed.
		/// </summary>
		System.Drawing.Brush highlightBrush;
		/// <summary>
		/// Pending major gridline colour. The style and weight previews draw with it, so a newly
		/// picked colour shows there before Apply stores it on the axis.
		/// </summary>
		System.Drawing.Color gridColor;
		/// <summary>
		/// Working clone of axis.LabelsFormat. Format and decimals changes go here first and reach
		/// the axis only in Apply, and scale text is parsed and formatted through it.
		/// </summary>
		DravoTec.WinForms.ValueFormat labelFormat;
		public AxisSettingsPage(System.Resources.ResourceSet resourceSet)
		{
			resources = resourceSet;
		}
		/// <summary>
		/// The cast throws InvalidCastException if owner is not a Chart. A target that is not an
		/// Axis, null included, falls back to the chart's Y axis.
		/// </summary>
		public override void Bind(object owner, IUIObject target, OptionsDialog dialog)
		{
			chart = (DravoTec.WinForms.Chart)owner;
			ambient = chart;
			DravoTec.WinForms.Axis selectedAxis = target as DravoTec.WinForms.Axis;
			axis = selectedAxis != null ? selectedAxis : chart.AxisY;
			Text = ambient.GetStringFromTable(axis.YAxis ? "YAxis" : "XAxis");
		}
		public override bool IsValid()
		{ return true; }
		/// <summary>
		/// The Controls.Count check builds the controls once, on the first time the page is shown;
		/// later visibility changes do nothing.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs ev)
		{
			if(Visible&&Controls.Count==0)
			{
				CreateControls();
			}
		}
		protected override void OnHandleDestroyed(System.EventArgs e)
		{
			base.OnHandleDestroyed(e);
			// The highlight brush belongs to this page and is released with its handle; it is made
			// again when an item is next drawn.
			if(highlightBrush!=null){highlightBrush.Dispose();highlightBrush=null;}
		}
		void CreateControls()
		{
			if(highlightBrush==null)
			{
				highlightBrush=new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(64,
					System.Drawing.SystemColors.Highlight.R,
					System.Drawing.SystemColors.Highlight.G,
					System.Drawing.SystemColors.Highlight.B));
			}
			ResourceContext context=new ResourceContext(resources,typeof(AxisSettingsPage));
			DravoTec.WinForms.CommandCollection commands=chart.Commands;
			SuspendLayout();
			tickmarkLabel=OptionsDialog.CreateLabel(context,"lbTickmark");
			gridColorLabel=OptionsDialog.CreateLabel(context,"lbGridColor");
			gridStyleLabel=OptionsDialog.CreateLabel(context,"lbGridStyle");
			gridWeightLabel=OptionsDialog.CreateLabel(context,"lbGridWeight");
			tickmarkCombo=OptionsDialog.CreateComboBox(context,"cbTickmark");
			// The current major gridline colour is passed to the colour button as a packed ARGB
			// int.
			gridColorButton=OptionsDialog.CreateCommandPanel(context,"cbGridColor",commands,19,axis.Grids.Major.Color.ToArgb());
			gridStyleCombo=OptionsDialog.CreateComboBox(context,"cbGridStyle");
			gridWeightCombo=OptionsDialog.CreateComboBox(context,"cbGridWeight");
			gridlinesCheck=OptionsDialog.CreateCheckBox(context,"checkGridlines");
			interlacedCheck=OptionsDialog.CreateCheckBox(context,"checkInterlaced");
			interlacedColorLabel=OptionsDialog.CreateLabel(context,"lbInterlacedColor");
			interlacedColorButton=OptionsDialog.CreateCommandPanel(context,"cbInterlacedColor",commands,19,axis.Grids.InterlacedColor.ToArgb());
			gridlinesGroup=OptionsDialog.CreateGroupBox(context,"groupGridlines",new System.Windows.Forms.Control[]{gridlinesCheck,tickmarkLabel,tickmarkCombo,gridColorLabel,gridColorButton,gridStyleLabel,gridStyleCombo,gridWeightLabel,gridWeightCombo,interlacedCheck,interlacedColorLabel,interlacedColorButton});
			stepLabel=OptionsDialog.CreateLabel(context,"lbStep");
			minLabel=OptionsDialog.CreateLabel(context,"lbMin");
			maxLabel=OptionsDialog.CreateLabel(context,"lbMax");
			formatLabel=OptionsDialog.CreateLabel(context,"lbFormat");
			decimalsLabel=OptionsDialog.CreateLabel(context,"lbDecimals");
			stepText=OptionsDialog.CreateTextBox(context,"textStep");
			minText=OptionsDialog.CreateTextBox(context,"textMin");
			maxText=OptionsDialog.CreateTextBox(context,"textMax");
			decimalsUpDown=OptionsDialog.CreateNumericUpDown(context,"udDecimals");
			formatCombo=OptionsDialog.CreateComboBox(context,"cbFormat");
			logCheck=OptionsDialog.CreateCheckBox(context,"checkLog");
			scaleGroup=OptionsDialog.CreateGroupBox(context,"groupScale",new System.Windows.Forms.Control[]{stepLabel,stepText,minLabel,minText,maxLabel,maxText,decimalsLabel,decimalsUpDown,formatLabel,formatCombo,logCheck});
			twoLevelsCheck=OptionsDialog.CreateCheckBox(context,"check2Levels");
			labelAngleCombo=OptionsDialog.CreateComboBox(context,"cbLabelAngle");
			labelAngleLabel=OptionsDialog.CreateLabel(context,"lbLabelAngle");
			labelsGroup=OptionsDialog.CreateGroupBox(context,"groupLabels",new System.Windows.Forms.Control[]{twoLevelsCheck,labelAngleLabel,labelAngleCombo});
			// Apply and OnDrawGridStyleItem cast an item's index straight to DashStyle, so the
			// list order must match the enum. The final entry is removed so it cannot be chosen.
			DravoTec.WinForms.AdornmentRenderer.FillComboBox(gridStyleCombo,typeof(DashStyle));
			gridStyleCombo.Items.RemoveAt(gridStyleCombo.Items.Count-1);
			// Weights 1 to 5: item index i stands for width i+1, both in the preview pen and in
			// Apply.
			DravoTec.WinForms.AdornmentRenderer.FillComboBox(gridWeightCombo,1,5);
			DravoTec.WinForms.AdornmentRenderer.FillComboBox(tickmarkCombo,typeof(TickMark));
			// Three angle entries. Apply maps index 0 to 0 degrees, 1 to 90 and 2 to 45.
			DravoTec.WinForms.AdornmentRenderer.FillComboBox(labelAngleCombo,ambient,"Label{0}",3);
			gridStyleCombo.DrawMode=DrawMode.OwnerDrawFixed;
			gridWeightCombo.DrawMode=DrawMode.OwnerDrawFixed;
			formatCombo.DrawMode=DrawMode.OwnerDrawFixed;
			labelAngleCombo.DrawMode=DrawMode.OwnerDrawFixed;
			tickmarkCombo.DrawMode=DrawMode.OwnerDrawFixed;
			gridStyleCombo.DrawItem+=new DrawItemEventHandler(OnDrawGridStyleItem);
			gridWeightCombo.DrawItem+=new DrawItemEventHandler(OnDrawGridWeightItem);
			formatCombo.DrawItem+=new DrawItemEventHandler(OnDrawFormatItem);
			formatCombo.SelectedIndexChanged+=new EventHandler(OnFormatChanged);
			labelAngleCombo.DrawItem+=new DrawItemEventHandler(OnDrawLabelAngleItem);
			tickmarkCombo.DrawItem+=new DrawItemEventHandler(OnDrawTickmarkItem);
			gridColorButton.AddSelectionChanged(new System.EventHandler(OnGridColorChanged));
			interlacedCheck.CheckedChanged+=new EventHandler(OnInterlacedCheckedChanged);
			decimalsUpDown.ValueChanged+=new EventHandler(OnDecimalsChanged);
			Controls.AddRange(new System.Windows.Forms.Control[]{
				gridlinesGroup,
				scaleGroup,
				labelsGroup});
			// Runs after the handlers are attached, so setting values here can fire them. For
			// example, a change to decimalsUpDown.Value calls OnDecimalsChanged.
			LoadValues();
			ResumeLayout(false);
		}
		public override void Apply()
		{
			if(gridColor!=axis.Grids.Major.Color)
				axis.Grids.Major.Color=gridColor;
			// A palette index of 0 or more gives that palette colour with the current interlaced
			// alpha kept; an index below 0 means a custom colour, read from the button's command
			// style as ARGB.
			int index=interlacedColorButton.GetSelectedId();
			Color interlacedColor=index>=0?Color.FromArgb(axis.Grids.InterlacedColor.A,ambient.GetPaletteColor(index)):
				Color.FromArgb(interlacedColorButton.GetCommandStyle());
			if(interlacedColor!=axis.Grids.InterlacedColor)
				axis.Grids.InterlacedColor=interlacedColor;
			GridLine major=axis.Grids.Major;
			// Combo indexes are cast directly to enum values, so each list's order is the enum's
			// order.
			major.TickMark=(TickMark)tickmarkCombo.SelectedIndex;
			major.Style=(DashStyle)gridStyleCombo.SelectedIndex;
			major.Width=(short)(gridWeightCombo.SelectedIndex+1);
			major.Visible=gridlinesCheck.Checked;
			axis.Grids.Interlaced=interlacedCheck.Checked;
			axis.Staggered=twoLevelsCheck.Checked;

			// Only Decimals and Format are copied from the working clone; the axis format's other
			// settings are left as they were.
			ValueFormat format=axis.LabelsFormat;
			format.Decimals=labelFormat.Decimals;
			format.Format=labelFormat.Format;

			RepaintFlags flags=RepaintFlags.UpdateAxes|RepaintFlags.FullRepaint|
				RepaintFlags.UpdateDataAndView|RepaintFlags.UpdateView|
				RepaintFlags.Invalidate;
			// ApplyScale adds UpdateTrends only when it has just switched the axis to automatic
			// scaling.
			flags|=ApplyScale();
			// Indeterminate shows a log base other than 0 or 10. Leaving the box in that state
			// keeps the base; Checked sets base 10 and Unchecked sets 0, a linear scale.
			if(logCheck.CheckState!=CheckState.Indeterminate)
				axis.LogBase=logCheck.CheckState==CheckState.Checked?10:0;
			int angleIndex=labelAngleCombo.SelectedIndex;
			axis.LabelAngle=(short)(angleIndex==0?0:angleIndex==1?90:45);
			chart.ApplyRepaintFlags(flags);
		}
		void LoadValues()
		{
			GridLine major=axis.Grids.Major;
			gridColor=major.Color;
			tickmarkCombo.SelectedIndex=(int)major.TickMark;
			gridStyleCombo.SelectedIndex=(int)major.Style;
			gridWeightCombo.SelectedIndex=major.Width-1;
			gridlinesCheck.Checked=major.Visible;
			interlacedCheck.Checked=axis.Grids.Interlaced;
			twoLevelsCheck.Checked=axis.Staggered;
			labelFormat=axis.LabelsFormat.Clone();
			if(!labelFormat.IsDateTime)
				DravoTec.WinForms.AdornmentRenderer.FillComboBox(formatCombo,0,4);
			else
				DravoTec.WinForms.AdornmentRenderer.FillComboBox(formatCombo,5,8);
			// The handler is detached so that setting the index does not run ChangeFormat.
			// ChangeFormat would re-read the scale boxes before UpdateScaleText has filled them.
			formatCombo.SelectedIndexChanged-=new EventHandler(OnFormatChanged);
			formatCombo.SelectedIndex=(int)(labelFormat.IsDateTime?labelFormat.Format-5:labelFormat.Format);
			formatCombo.SelectedIndexChanged+=new EventHandler(OnFormatChanged);
			UpdateScaleText();
			decimalsUpDown.Enabled=!labelFormat.IsDateTime;
			// This may fire OnDecimalsChanged. UpdateScaleText has already run, so the reformat
			// reads the current values.
			decimalsUpDown.Value=labelFormat.Decimals;
			logCheck.Enabled=chart.IsChangeAllowed(AllowChanges.LogarithmicScale);
			logCheck.CheckState=axis.LogBase==0?CheckState.Unchecked:
				(axis.LogBase==10?CheckState.Checked:CheckState.Indeterminate);
			// The third state can only be reached when the axis already has a nonstandard log
			// base.
			logCheck.ThreeState=logCheck.CheckState==CheckState.Indeterminate;
			int angle=axis.LabelAngle;
			// Angles other than 0 and 90 map to index 2. For example, 30 becomes index 2, and
			// Apply then writes 45.
			labelAngleCombo.SelectedIndex=angle==90?1:(angle==0?0:2);
			stepText.Enabled=chart.IsChangeAllowed(AllowChanges.AxisStep);
			bool scaleAllowed=chart.IsChangeAllowed(AllowChanges.AxisScale);
			minText.Enabled=scaleAllowed;
			maxText.Enabled=scaleAllowed;
			UpdateInterlacedState();
		}
		RepaintFlags ApplyScale()
		{
			// The sentinels stand for Auto. ReadScaleValues replaces them only for boxes that hold
			// a parsable value.
			double min=double.MaxValue,max=-double.MaxValue,step=0;
			ReadScaleValues(ref min,ref max,ref step);
			// Step comes back as the parsed value, or as 0 for a blank or "Auto" box, so it is
			// written to the axis here.
			if(step!=double.MaxValue)
				axis.Step=step;
			// Min and Max are set only when both were entered. If either is Auto, a fixed-scale
			// axis switches to AutoScale. For example, min "0" with max "Auto" changes neither
			// limit.
			if(min!=double.MaxValue&&max!=-double.MaxValue)
			{
				axis.Min=min;
				axis.Max=max;
			}
			else if(!axis.AutoScale)
			{
				axis.AutoScale=true;
				return RepaintFlags.UpdateTrends;
			}
			return default(RepaintFlags);
		}
		void ReadScaleValues(ref double min,ref double max,ref double step)
		{
			// "Auto" is matched case-insensitively using the label format's culture.
			string autoText=ambient.GetStringFromTable("Auto");
			// Text is in display units; multiplying by ScaleUnit gives axis units, and
			// FormatScaleValue divides back. For example, with ScaleUnit 1000, "5" becomes 5000.
			double scaleUnit=axis.ScaleUnit;
			// A FormatException leaves that value as the caller passed it, so unparsable text
			// counts as Auto. Other exception types are not caught.
			try
			{
				string value=maxText.Text;
				if(value.Length>0&&string.Compare(value,autoText,true,labelFormat.Culture)!=0)
					max=labelFormat.Parse(value)*scaleUnit;
			}catch(System.FormatException)
			{
			}
			try
			{
				string value=minText.Text;
				if(value.Length>0&&string.Compare(value,autoText,true,labelFormat.Culture)!=0)
					min=labelFormat.Parse(value)*scaleUnit;
			}catch(System.FormatException)
			{
			}
			try
			{
				string value=stepText.Text;
				if(value.Length>0&&string.Compare(value,autoText,true,labelFormat.Culture)!=0)
				{
					double parsed;
					// Numeric formats parse through labelFormat. Time formats read a TimeSpan as
					// days, so "06:00:00" becomes 0.25. Date formats take a whole number in the
					// format's culture.
					if(!labelFormat.IsDateTime)
						parsed=labelFormat.Parse(value);
					else if(labelFormat.IsTime)
					{
						System.TimeSpan span=System.TimeSpan.Parse(value);
						parsed=span.TotalDays;
					}
					else parsed=int.Parse(value,labelFormat.Culture);
					step=parsed*scaleUnit;
				}
				else step=0;
			}catch(System.FormatException)
			{
			}
		}
		void UpdateScaleText()
		{
			double min;
			// Under AutoScale both limits are shown as Auto; the step text always comes from
			// axis.Step.
			if(!axis.AutoScale)
				min=axis.Min;
			else min=double.MaxValue;
			double max=axis.AutoScale?-double.MaxValue:axis.Max;
			SetScaleText(min,max,axis.Step);
		}
		void SetScaleText(double min,double max,double step)
		{
			// Numeric steps are shown as absolute values, and a step of 0 or less shows Auto. Date
			// steps show as whole days. Time steps convert days to ticks (86,400 × 10^7 per day),
			// so 0.25 shows as 06:00:00.
			if(!labelFormat.IsDateTime)
				stepText.Text=FormatScaleValue(Math.Abs(step),step<=0,labelFormat);
			else if(step<=0)
				stepText.Text=FormatScaleValue(0,true,null);
			else if(!labelFormat.IsTime)
				stepText.Text=((int)step).ToString(chart.Culture);
			else stepText.Text=new System.TimeSpan((long)(step*24*3600*(1E7))).ToString();
			minText.Text=FormatScaleValue(min,min==double.MaxValue,labelFormat);
			maxText.Text=FormatScaleValue(max,max==-double.MaxValue,labelFormat);
		}
		void ChangeFormat(DravoTec.WinForms.AxisFormat format)
		{
			// The boxes are parsed with the old format before switching, so the values survive and
			// are then rewritten in the new format.
			double min=double.MaxValue,max=-double.MaxValue,step=0;
			ReadScaleValues(ref min,ref max,ref step);
			labelFormat.Format=format;
			SetScaleText(min,max,step);
		}
		void UpdateInterlacedState()
		{
			interlacedColorButton.Enabled=interlacedCheck.Checked;
		}
		/// <summary>
		/// format is used only when isAuto is false, which lets callers pass null for an Auto
		/// value.
		/// </summary>
		string FormatScaleValue(double value,bool isAuto,DravoTec.WinForms.ValueFormat format)
		{
			if(!isAuto)
				return format.FormatWithTemporaryPattern(value/axis.ScaleUnit);
			return ambient.GetStringFromTable("Auto");
		}
		/// <summary>
		/// A disabled combo gets the Control background, a selected item the translucent highlight,
		/// and any other item the Window background. The brush is recreated here if a destroyed
		/// handle released it.
		/// </summary>
		void DrawItemBackground(object sender,System.Windows.Forms.DrawItemEventArgs args)
		{
			if(highlightBrush==null)
				highlightBrush=new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(64,
					System.Drawing.SystemColors.Highlight.R,
					System.Drawing.SystemColors.Highlight.G,
					System.Drawing.SystemColors.Highlight.B));
			args.Graphics.FillRectangle(((Control)sender).Enabled?
				(args.State&DrawItemState.Selected)!=0?highlightBrush:SystemBrushes.Window:SystemBrushes.Control,
				args.Bounds);
		}
		void OnDrawGridStyleItem(object sender,System.Windows.Forms.DrawItemEventArgs args)
		{
			DrawItemBackground(sender,args);
			System.Drawing.Pen pen=new Pen(gridColor,2);
			// The item index is the DashStyle value. The sample is a 2-pixel line across the
			// item's vertical middle, inset 2 pixels from each side.
			pen.DashStyle=(DashStyle)args.Index;
			int middle=(args.Bounds.Y+args.Bounds.Bottom)/2;
			args.Graphics.DrawLine(pen,args.Bounds.X+2,middle,args.Bounds.Right-2,middle);
			pen.Dispose();
		}
		void OnDrawGridWeightItem(object sender,System.Windows.Forms.DrawItemEventArgs args)
		{
			DrawItemBackground(sender,args);
			// The pen width is index+1, the same width Apply gives the gridline.
			System.Drawing.Pen pen=new Pen(gridColor,args.Index+1);
			int middle=(args.Bounds.Y+args.Bounds.Bottom)/2;
			args.Graphics.DrawLine(pen,args.Bounds.X+2,middle,args.Bounds.Right-2,middle);
			pen.Dispose();
		}
		void OnGridColorChanged(object sender,System.EventArgs args)
		{
			int index=gridColorButton.GetSelectedId();
			// Same colour rule as the interlaced colour in Apply, but the alpha is kept from
			// gridColor. Both previews are invalidated so they redraw with the new colour.
			gridColor=(index>=0)?Color.FromArgb(gridColor.A,ambient.GetPaletteColor(index)):
				Color.FromArgb(gridColorButton.GetCommandStyle());
			gridWeightCombo.Invalidate();
			gridStyleCombo.Invalidate();
		}
		void OnDrawFormatItem(object sender,System.Windows.Forms.DrawItemEventArgs args)
		{
			DrawItemBackground(sender,args);
			System.Drawing.StringFormat stringFormat=new StringFormat();
			stringFormat.LineAlignment=StringAlignment.Center;
			// Items are AxisFormat values, and each is shown through the string table under its
			// enum name.
			DravoTec.WinForms.AxisFormat format=(DravoTec.WinForms.AxisFormat)formatCombo.Items[args.Index];
			args.Graphics.DrawString(ambient.GetStringFromTable(format.ToString()),args.Font,SystemBrushes.WindowText,args.Bounds,stringFormat);
		}
		void OnDrawLabelAngleItem(object sender,System.Windows.Forms.DrawItemEventArgs args)
		{
			DrawItemBackground(sender,args);
			System.Drawing.StringFormat stringFormat=new StringFormat();
			stringFormat.LineAlignment=StringAlignment.Center;
			args.Graphics.DrawString(labelAngleCombo.Items[args.Index].ToString(),args.Font,SystemBrushes.WindowText,args.Bounds,stringFormat);
		}
		void OnDrawTickmarkItem(object sender,System.Windows.Forms.DrawItemEventArgs args)
		{
			DrawItemBackground(sender,args);
			System.Drawing.StringFormat stringFormat=new StringFormat();
			stringFormat.LineAlignment=StringAlignment.Center;
			args.Graphics.DrawString(ambient.GetStringFromTable(tickmarkCombo.Items[args.Index].ToString()),args.Font,SystemBrushes.WindowText,args.Bounds,stringFormat);
		}
		void OnInterlacedCheckedChanged(object sender,System.EventArgs args)
		{
			UpdateInterlacedState();
		}
		void OnDecimalsChanged(object sender,System.EventArgs args)
		{
			// Decimals go only into the working clone; ChangeFormat with the unchanged format then
			// re-renders the scale boxes with the new precision.
			labelFormat.Decimals=System.Convert.ToInt16(decimalsUpDown.Value,chart.Culture);
			ChangeFormat(labelFormat.Format);
		}
		void OnFormatChanged(object sender,System.EventArgs args)
		{
			// The selected item, not its index, is the AxisFormat, because the date/time list
			// starts at format 5.
			ChangeFormat((DravoTec.WinForms.AxisFormat)formatCombo.Items[formatCombo.SelectedIndex]);
		}
	}
}
