/*
 * Keeps a chart's predefined commands in step with its state and turns executed commands into
 * changes on that chart. Attach must run first: it stores the chart and subscribes the command,
 * measure and draw handlers. OnCommand passes each event through HandleInternalCommand, then
 * through the active UI object or DispatchCommand. Commands without a dedicated case in
 * DispatchCommand fall through to ExecuteCommand for dialogs, printing and file transfer.
 * UpdateCommandStates works the other way, copying chart settings back into checked and enabled
 * flags for whichever groups the repaint flags select.
 */
using System;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Resources;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.Drawing.Printing;

using System.Runtime.CompilerServices;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Routes the command events of the chart and keeps the command states in sync.
	/// </summary>
	internal class ChartCommandRouter
	{
		internal const CommandId PrimaryCommandId = CommandId.FirstPredefined + 511;
		internal const CommandId SecondaryCommandId = CommandId.FirstPredefined + 512;
		/// <summary>
		/// Angle change per RotateX or RotateY click: AngleY 30 becomes 45, or 15 with Shift held.
		/// </summary>
		private const int RotationStep = 15;

		private Chart m_chart;
		/// <summary>
		/// Assigned the same chart object as m_chart in Attach, held through the IAmbient
		/// interface.
		/// </summary>
		private IAmbient m_I;
		/// <summary>
		/// When set, the next executed command clears the chart's wait cursor before it runs.
		/// </summary>
		internal bool isPending;
		/// <summary>
		/// Compact levels indexed by the sub value of CompactNone. Index 0 stands for no
		/// compaction, which DispatchCommand handles with UndoCompact instead of Compact.
		/// </summary>
		private double[] m_compactLevels = new double[] { 0d, 1d, 7d, 30d, 90d, 365d };

		internal ChartCommandRouter()
		{
		}

		/// <summary>
		/// Must be called before any other member, since every handler reads m_chart and m_I.
		/// Calling it twice subscribes the handlers a second time.
		/// </summary>
		internal void Attach(Chart chart)
		{
			m_chart = chart;
			m_I = chart;
			ICommandCollection cc = m_chart.Commands;
			cc.CommandEvent += new CommandEventHandler(OnCommand);
			cc.MeasureItem += new MeasureItemCmdEventHandler(OnMeasureItem);
			InstallHandlers(cc);
		}

		/// <summary>
		/// Command indexes are the command id minus FirstPredefined. Returns the visibility so
		/// callers can reuse it. Callers pass null for bars the chart does not serialize, leaving
		/// that case to IsBarVisible.
		/// </summary>
		internal static bool SetBarChecked(ICommandCollection cc, IDockableBar bar, CommandId idCommand) 
		{
			Command command = cc.GetCommandFromIndex(idCommand - CommandId.FirstPredefined);
			bool visible = CommandBinder.IsBarVisible(bar);
			command.Checked = visible;
			return visible;
		}

		/// <summary>
		/// Each flag group refreshes its own set of commands, so a caller can repaint only what
		/// changed. The method does nothing when the chart does not serialize its commands.
		/// </summary>
		internal void UpdateCommandStates(RepaintFlags repaintFlags)
		{
			if (!m_chart.ShouldSerializeCommands())
				return;
			CommandCollection commandcollection = m_chart.Commands;
			ICommandCollection cc = commandcollection;
			Command command2;
			// Gallery values up to 20 map through CommandBinder. Larger values are looked up as a
			// command id. An index of -1 means no matching command, and then nothing is checked.
			if ((repaintFlags & RepaintFlags.Axes) != 0)
			{
				Command command;
				Gallery gallery = m_I.GlobalAttributes.gallery;
				if ((int)gallery <= 20)
				{
					command = CommandBinder.GetGalleryCommand(cc, gallery);
				}
				else
				{
					int commandIndexFromID = cc.GetCommandIndexFromID((int)m_I.GlobalAttributes.gallery);
					command = commandIndexFromID != -1 ? cc.GetCommandFromIndex(commandIndexFromID) : null;
				}
				if (command != null)
					command.Checked = true;
			}

			bool areAxisCommandsAllowed = (m_I.GlobalAttributes.typeProp & GalleryProp.Axis) != 0;

			// Several lookups below add an enum value to a base index to check the one option in a
			// group that matches the current setting. For example, a Stacked value of 1 checks
			// index 62.
			if ((repaintFlags & RepaintFlags.CheckAllCommands) != 0)
			{
				command2 = cc.GetCommandFromIndex(17);
				command2.Enabled = m_chart.IsChangeAllowed(AllowChanges.Clipboard);
				command2 = cc.GetCommandFromIndex(25);
				command2.Enabled = m_chart.IsChangeAllowed(AllowChanges.Fonts);
				command2 = cc.GetCommandFromIndex(2);
				// A single print permission enables the four print-related commands read below.
				bool isAllowed = m_chart.IsChangeAllowed(AllowChanges.Print);
				command2.Enabled = isAllowed;
				command2 = cc.GetCommandFromIndex(3);
				command2.Enabled = isAllowed;
				command2 = cc.GetCommandFromIndex(104);
				command2.Enabled = isAllowed;
				command2 = cc.GetCommandFromIndex(4);
				command2.Enabled = isAllowed;
				command2 = cc.GetCommandFromIndex(61 + (int)m_chart.AllSeries.Stacked);
				command2.Checked = true;
				command2 = cc.GetCommandFromIndex(64 + (int)m_chart.AxesStyle);
				command2.Checked = true;
				command2 = cc.GetCommandFromIndex(68 + (int)m_I.GlobalAttributes.fillMode);
				command2.Checked = true;
				command2 = cc.GetCommandFromIndex(77);
				command2.Checked = m_chart.Antialiasing;
				command2 = cc.GetCommandFromIndex(82);
				command2.Enabled = areAxisCommandsAllowed;
				command2 = cc.GetCommandFromIndex(95);
				command2.Enabled = areAxisCommandsAllowed;
				command2 = cc.GetCommandFromIndex(26);
				command2.Checked = m_I.GlobalAttributes.pointLabels.visible;
				SetBarChecked(cc, m_chart.ShouldSerializeToolBar() ? m_chart.ToolBar : null, CommandId.ToolBar);
				SetBarChecked(cc, m_chart.ShouldSerializeMenuBar() ? m_chart.MenuBar : null, CommandId.MenuBar);
				SetBarChecked(cc, m_chart.ShouldSerializeDataGrid() ? m_chart.DataGrid : null, CommandId.DataGrid);
				SetBarChecked(cc, m_chart.ShouldSerializeLegendBox() ? m_chart.LegendBox : null, CommandId.LegendBox);
				command2 = cc.GetCommandFromIndex(76);
				command2.Enabled = m_chart.Personalize.CanRestore;
				command2 = cc.GetCommandFromIndex(75);
				command2.Enabled = m_chart.Personalize.Enabled;
				command2 = cc.GetCommandFromIndex(74);
				command2.Enabled = m_chart.Personalize.Enabled;
				command2 = cc.GetCommandFromIndex(10);
				// Title editing is allowed only when there is no title yet or the first title is
				// not rich text.
				command2.Enabled = m_chart.IsChangeAllowed(AllowChanges.Titles) && (m_chart.Titles.Count == 0 || !m_chart.Titles[0].RichText);
				command2 = cc.GetCommandFromIndex(97);
				((ICommand)command2).State = CommandStates.Invisible;
				command2 = cc.GetCommandFromIndex(98);
				((ICommand)command2).State = CommandStates.Invisible;
			}
			if ((repaintFlags & RepaintFlags.CheckAxesCommands) != 0)
			{
				UpdateAxisCommands(cc, true);
				UpdateAxisCommands(cc, false);
				// Finds the first compact level that is at least CompactedBy and checks the
				// command at 119 plus that index. For example, CompactedBy 7 gives index 2,
				// command 121. CompactedBy 10 gives index 3, since 30 is the first level that is
				// not smaller. If no level is large enough, index 0 is used.
				if (m_chart.AxisX.LabelsFormat.IsDate)
				{
					double compactedBy = m_chart.Data.CompactedBy;
					int nValue = 0;
					int nCase = 0;
					while (nCase < m_compactLevels.Length)
					{
						if (m_compactLevels[nCase] >= compactedBy)
						{
							nValue = nCase;
							break;
						}
						nCase++;
					}
					Command compactCommand = cc.GetCommandFromIndex(119 + nValue);
					compactCommand.Checked = true;
				}
			}
			if ((repaintFlags & RepaintFlags.Toggles) != 0)
			{
				bool is3dEnabled = m_chart.View3D.Enabled;
				command2 = cc.GetCommandFromIndex(5);
				command2.Checked = is3dEnabled;
				command2.Enabled = (m_I.GlobalAttributes.typeProp & GalleryProp.No3D) == 0 && m_chart.IsChangeAllowed(AllowChanges.View3D);
				// Rotation needs 3D, the Rotate permission and a gallery that allows 3D viewing.
				// Commands 80 and 79 also require the view to be rotated already.
				bool canRotate = is3dEnabled && m_chart.IsChangeAllowed(AllowChanges.Rotate) && (m_I.GlobalAttributes.typeProp & (GalleryProp.No3D | GalleryProp.No3DView)) == 0;
				command2 = cc.GetCommandFromIndex(81);
				command2.Enabled = canRotate;
				command2.Checked = m_chart.View3D.Rotated;
				canRotate &= m_chart.View3D.Rotated;
				command2 = cc.GetCommandFromIndex(80);
				command2.Enabled = canRotate;
				command2 = cc.GetCommandFromIndex(79);
				command2.Enabled = canRotate;
				command2 = cc.GetCommandFromIndex(7);
				command2.Checked = m_chart.View3D.Cluster;
				command2.Enabled = is3dEnabled && (m_I.GlobalAttributes.typeProp & (GalleryProp.MustCluster | GalleryProp.NoCluster)) == 0;
			}
			// Zoom is refreshed for either flag group. It needs axes, or a gallery that forces
			// zoom, and is disabled while the 3D view is rotated.
			if ((repaintFlags & (RepaintFlags.Toggles | RepaintFlags.CheckAllCommands)) != 0)
			{
				command2 = cc.GetCommandFromIndex(8);
				command2.Enabled = (areAxisCommandsAllowed || (m_I.GlobalAttributes.typeProp & GalleryProp.ForcesZoom) != 0) && !m_chart.View3D.Rotated;
				command2.Checked = m_chart.Zoom;
			}
		}

		/// <summary>
		/// Refreshes six consecutive command ids starting at the Y or X grid command, one per axis
		/// property. The loop++ steps rely on these ids being contiguous and in this order: grid,
		/// interlaced, visible, labels, vertical, two levels.
		/// </summary>
		internal void UpdateAxisCommands(ICommandCollection cc, bool bAxisY)
		{
			Axis axis;
			CommandId loop;
			Command command;
			if (bAxisY)
			{
				axis = m_chart.AxisY;
				loop = CommandId.AxisGrid;
			}
			else
			{
				axis = m_chart.AxisX;
				loop = CommandId.AxisXGrid;
			}
			bool isAxisCommandAllowed = (m_I.GlobalAttributes.typeProp & GalleryProp.Axis) != 0;
			command = cc.GetCommandFromIndex(loop-CommandId.FirstPredefined);
			command.Checked = axis.Grids.Major.Visible;
			command.Enabled = isAxisCommandAllowed;
			loop++;
			command = cc.GetCommandFromIndex(loop-CommandId.FirstPredefined);
			command.Checked = axis.Grids.Interlaced;
			command.Enabled = isAxisCommandAllowed;
			loop++;
			command = cc.GetCommandFromIndex(loop-CommandId.FirstPredefined);
			command.Checked = axis.Visible;
			command.Enabled = isAxisCommandAllowed;
			loop++;
			command = cc.GetCommandFromIndex(loop-CommandId.FirstPredefined);
			command.Checked = (axis.Style & AxisStyles.HideText) == 0;
			command.Enabled = isAxisCommandAllowed;
			loop++;
			command = cc.GetCommandFromIndex(loop-CommandId.FirstPredefined);
			command.Checked = axis.LabelAngle != 0;
			command.Enabled = isAxisCommandAllowed;
			loop++;
			command = cc.GetCommandFromIndex(loop-CommandId.FirstPredefined);
			command.Checked = (axis.Style & AxisStyles.Show2Levels) != 0;
			command.Enabled = isAxisCommandAllowed;
		}

		/// <summary>
		/// returns true when the command was handled
		/// </summary>
		internal bool HandleInternalCommand(CommandsEventArgs a, out bool bContinue)
		{
			// Non-Execute notifications such as GetSize or GetCount return false with bContinue
			// cleared. OnCommand still dispatches them, but they never raise the changed-by-user
			// event.
			bContinue = true;
			if (a.nNotify != CommandEventNotify.Execute)
			{
				bContinue = false;
				return false;
			}
			if (isPending)
			{
				m_chart.SetWaitCursor(false);
				isPending = false;
			}
			// Ids below FirstPredefined go to the user handler and count as handled. Predefined
			// ids go to OnInternalCommand, which can mark them handled. Anything not handled
			// reaches PrepareCommand and is then dispatched by the caller.
			if (a.nID <= (int)CommandId.LastPredefined)
			{
				CommandUIEventArgs ca = new CommandUIEventArgs(a.nID, a.nID2, (IHitTestElement)a.uiObject);
				if (a.nID < (int)CommandId.FirstPredefined)
				{
					m_chart.OnUserCommand(ca);
					return true;
				}
				m_chart.OnInternalCommand(ca);
				if (ca.Handled)
					return true;
			}
			m_chart.PrepareCommand();
			return false;
		}

		internal void OnCommand(object sender, CommandsEventArgs a)
		{
			bool bContinue;
			IUIObject uiobj = a.uiObject;
			if (HandleInternalCommand(a, out bContinue))
				return;

			// Commands with no UI object, or targeting the draw window, dispatch directly. Any
			// other object gets the event first and must set a.bContinue to pass it on to the
			// chart's own dispatch.
			if (uiobj == null || uiobj == m_chart.DrawWindow) 
			{
				DispatchCommand(sender, a, ref bContinue);
			}
			else
			{
				a.bContinue = false;
				uiobj.OnCommandEvent(sender, a, ref bContinue);
				if (a.bContinue)
					DispatchCommand(sender, a, ref bContinue);
			}
			// Commands that cleared bContinue, such as printing, exporting or cancelled dialogs,
			// do not report a user change.
			if (bContinue)
				m_chart.RaiseChangedByUser();
		}

		internal void DispatchCommand(object sender, CommandsEventArgs a, ref bool bContinue)
		{
			CommandId nSelectedCommand = (CommandId)a.nID;
			int nSubValue = a.nID2;

			// Toggle commands flip a single chart setting. Grouped commands such as stacking, axes
			// style and fill mode cast the sub value to the enum, so the sub value must be a valid
			// member.
			switch (nSelectedCommand)
			{
				case CommandId.Show3D:
					m_chart.View3D.Enabled = !m_chart.View3D.Enabled;
					return;
				case CommandId.Cluster:
					m_chart.View3D.Cluster = !m_chart.View3D.Cluster;
					return;
				case CommandId.Zoom:
					m_chart.Zoom = !m_chart.Zoom;
					return;
				case CommandId.DataGrid:
					m_chart.DataGrid.Visible = !m_chart.DataGrid.Visible;
					return;
				case CommandId.ToolBar:
					m_chart.ToolBar.Visible = !m_chart.ToolBar.Visible;
					return;
				case CommandId.MenuBar:
					m_chart.MenuBar.Visible = !m_chart.MenuBar.Visible;
					return;
				case CommandId.LegendBox:
					m_chart.LegendBox.Visible = !m_chart.LegendBox.Visible;
					return;
				case CommandId.PointLabels:
					m_chart.AllSeries.PointLabels.Visible = !m_chart.AllSeries.PointLabels.Visible;
					return;
				case CommandId.Gallery:
					if (a.nNotify == CommandEventNotify.Execute)
						m_chart.SetSeriesGallery(-1, nSubValue);
					return;
				case CommandId.Color:
					if (a.nNotify == CommandEventNotify.Execute)
						m_chart.BackColor = m_I.GetPaletteColor(nSubValue);
					return;
				case CommandId.Line:
					m_chart.SetSeriesGallery(-1, 29481 + nSubValue);
					return;
				case CommandId.StackedNo:
					m_chart.AllSeries.Stacked = (Stacked)nSubValue;
					return;
				case CommandId.AxesNone:
					m_chart.AxesStyle = (AxesStyle)nSubValue;
					return;
				case CommandId.FillModeSolid:
					m_chart.AllSeries.FillMode = (FillMode)nSubValue;
					return;
				case CommandId.LoadPersonalized:
					m_chart.Personalize.Load();
					return;
				case CommandId.SavePersonalized:
					m_chart.Personalize.Save();
					bContinue = false;
					return;
				case CommandId.RestoreDefaults:
					m_chart.Personalize.RestoreDefault();
					return;
				case CommandId.Antialiasing:
					m_chart.Antialiasing = !m_chart.Antialiasing;
					return;
				// The palette combo is driven by notifications: GetCount and GetSize report the
				// number of palette names, and Execute selects a name by sub value. The sub value
				// must be below PaletteNames.Length.
				case CommandId.PaletteSelector:
				{
					string[] paletteNames = ((IContainerX)m_chart).PaletteNames;
					switch (a.nNotify)
					{
						case CommandEventNotify.Execute:
							m_chart.Palette = paletteNames[nSubValue];
							break;
						case CommandEventNotify.GetSize:
							a.size = new Size(paletteNames.Length, 1);
							break;
						case CommandEventNotify.GetCount:
							a.nID2 = paletteNames.Length;
							break;
					}
					return;
				}
				case CommandId.RotateY:
				{
					int angleY = m_chart.View3D.AngleY;
					if (IsShiftPressed)
						angleY -= RotationStep;
					else
						angleY += RotationStep;
					m_chart.View3D.AngleY = angleY;
					return;
				}
				// Stepping past 90 jumps straight to 270, and stepping down from 270 jumps to 90,
				// so the angle skips the range between them. For example, 75 goes to 90, then 270,
				// then 285.
				case CommandId.RotateX:
				{
					int angleX = m_chart.View3D.AngleX;
					if (IsShiftPressed)
					{
						if (angleX == 270)
							angleX = 90;
						else
							angleX -= RotationStep;
					}
					else
					{
						if (angleX == 90)
							angleX = 270;
						else
							angleX += RotationStep;
					}
					m_chart.View3D.AngleX = angleX;
					return;
				}
				case CommandId.View3D:
					m_chart.View3D.Rotated = !m_chart.View3D.Rotated;
					return;
				// Y axis commands go to the Y axis object unchanged, since their ids are the ones
				// that axis handles.
				case CommandId.AxisGrid:
				case CommandId.AxisInterlaced:
				case CommandId.AxisVisible:
				case CommandId.AxisShowLabels:
				case CommandId.AxisVertical:
				case CommandId.Axis2Levels:
					((IUIObject)m_chart.AxisY).OnCommandEvent(sender, a, ref bContinue);
					return;
				case CommandId.AxisXGrid:
				case CommandId.AxisXInterlaced:
				case CommandId.AxisXVisible:
				case CommandId.AxisXShowLabels:
				case CommandId.AxisXVertical:
				case CommandId.AxisX2Levels:
				{
					// Translates an X command id to the matching Y id by keeping its offset from
					// AxisXGrid. For example, AxisXGrid plus 2 becomes AxisGrid plus 2. The X axis
					// then handles it with the same code as the Y axis.
					int axisCmd = (int)nSelectedCommand;
					int axteCmd = axisCmd - (int)CommandId.AxisXGrid + (int)CommandId.AxisGrid;
					a.nID = axteCmd;
					((IUIObject)m_chart.AxisX).OnCommandEvent(sender, a, ref bContinue);
					return;
				}
				case CommandId.Zoom100:
					m_chart.Zoom = false;
					return;
				case CommandId.Zoom150:
					m_chart.ZoomToPercentage(150);
					return;
				case CommandId.Zoom200:
					m_chart.ZoomToPercentage(200);
					return;
				case CommandId.Zoom400:
					m_chart.ZoomToPercentage(400);
					return;
				// A sub value of 0 undoes compaction. Any other value indexes m_compactLevels, so
				// it must be 5 or less.
				case CommandId.CompactNone:
					if (nSubValue == 0)
						m_chart.Data.UndoCompact();
					else
						m_chart.Data.Compact(m_compactLevels[nSubValue]);
					return;
				default:
					ExecuteCommand(a, ref bContinue);
					return;
			}
		}

		/// <summary>
		/// Only the palette selector gets a fixed item size of 90 by 20 logical units scaled to
		/// screen. Other commands keep the size the collection proposes.
		/// </summary>
		private void OnMeasureItem(object sender, MeasureItemCmdEventArgs a)
		{
			CommandId nCommand = (CommandId)a.Index;
			switch (nCommand)
			{
				case CommandId.PaletteSelector:
					a.ItemWidth = ScaleInfoBase.LogicalToScreen(90);
					a.ItemHeight = ScaleInfoBase.LogicalToScreen(20);
					return;
				default:
					break;
			}
		}

		private void InstallHandlers(ICommandCollection cc)
		{
			cc.DrawItem += new DrawItemCmdEventHandler(OnDrawItem);
		}

		/// <summary>
		/// Read at click time, so holding Shift reverses the rotation direction.
		/// </summary>
		private bool IsShiftPressed
		{
			get
			{
				return (Control.ModifierKeys & Keys.Shift) != 0;
			}
		}

		/// <summary>
		/// Handles the commands DispatchCommand has no case for. Ids matching none of these cases
		/// are ignored.
		/// </summary>
		private void ExecuteCommand(CommandsEventArgs a, ref bool bContinue)
		{
			CommandId nSelectedCommand = (CommandId)a.nID;
			switch (nSelectedCommand)
			{
				case CommandId.FirstPredefined:
					ImportData();
					return;
				case CommandId.ExportFile:
					bContinue = false;
					ExportData();
					return;
				// Security and invalid-printer failures show a message instead of propagating.
				case CommandId.Print:
					bContinue = false;
					try
					{
						m_chart.Printer.Print();
					}
					catch (SecurityException exc)
					{
						ShowPermissionError(exc);
					}
					catch (InvalidPrinterException exc)
					{
						m_chart.ShowErrorMessage(exc.Message, null);
					}
					return;
				case CommandId.PrintDialog:
					bContinue = false;
					try
					{
						m_chart.Printer.PrintDialog();
					}
					catch (SecurityException exc)
					{
						ShowPermissionError(exc);
					}
					return;
				case CommandId.PageSetup:
					try
					{
						m_chart.Printer.PageSetup();
					}
					catch (InvalidPrinterException exc)
					{
						m_chart.ShowErrorMessage(exc.Message, null);
					}
					return;
				case CommandId.Rotate:
				case CommandId.Options:
					bContinue = false;
					m_I.ShowPropertiesDialog(null, 0);
					return;
				case CommandId.EditTitle:
					bContinue = false;
					if (m_chart.Titles.Count == 0)
						m_chart.Titles.Add(new TitleDockable());
					m_chart.Titles[0].Edit();
					return;
				case CommandId.ExportBitmap:
					bContinue = false;
					try
					{
						m_chart.Export(FileFormat.Bitmap);
					}
					catch (SecurityException exc)
					{
						ShowPermissionError(exc);
					}
					return;
				// If the metafile export is refused for security reasons, a bitmap export is tried
				// instead. The permission message appears only when that also fails.
				case CommandId.ExportMetafile:
					bContinue = false;
					try
					{
						m_chart.Export(FileFormat.Metafile);
					}
					catch (SecurityException)
					{
						try
						{
							m_chart.Export(FileFormat.Bitmap);
						}
						catch (SecurityException exc)
						{
							ShowPermissionError(exc);
						}
					}
					return;
				case CommandId.ExportData:
					bContinue = false;
					try
					{
						m_chart.Export(FileFormat.Text);
					}
					catch (SecurityException exc)
					{
						ShowPermissionError(exc);
					}
					return;
				// The font dialog helper may clear bContinue, for example when the dialog is
				// cancelled.
				case CommandId.Font:
					m_chart.Font = AdornmentRenderer.ShowFontDialog(m_chart.Font, ref bContinue);
					return;
				case CommandId.AxesOptionsDialog:
					// A false result from the properties dialog stops the changed-by-user event.
					if (!m_I.ShowPropertiesDialog(null, 2))
						bContinue = false;
					return;
				case CommandId.PrintPreview:
					bContinue = false;
					try
					{
						m_chart.Printer.PrintPreview();
					}
					catch (InvalidPrinterException exc)
					{
						m_chart.ShowErrorMessage(exc.Message, null);
					}
					return;
			}
		}

		/// <summary>
		/// Shows only the localized NoPermission text. The exception details are not displayed.
		/// </summary>
		internal void ShowPermissionError(Exception exception)
		{
			m_chart.ShowErrorMessage(m_I.GetStringFromTable("NoPermission"), null);
		}

		internal void OnDrawItem(object sender, DrawItemCmdEventArgs a)
		{
			CommandId nIndex = (CommandId)a.Index;
			switch (nIndex)
			{
				case CommandId.ColorSelector:
				case CommandId.ColorCombo:
				case CommandId.Color:
				case CommandId.TextColor:
					DrawColorItem(a, nIndex);
					return;
				case CommandId.PaletteSelector:
					DrawPaletteItem(a);
					return;
			}
		}

		/// <summary>
		/// Draws a swatch for the color commands. Every item except the combo is squared by setting
		/// its width to its height, and all are then shrunk by 3 logical units on each side.
		/// </summary>
		internal void DrawColorItem(DrawItemCmdEventArgs a, CommandId nIndex)
		{
			Color color;
			Pen pen;
			Brush br;
			Rectangle r = a.Bounds;
			int nSubIndex = a.SubIndex;
			// A negative sub index falls back to palette color 0 before the special cases below.
			color = m_I.GetPaletteColor(nSubIndex < 0 ? 0 : nSubIndex);
			IUIObject selectedObject = m_chart.DrawWindow.GetActiveObject();

			if (nIndex != CommandId.ColorCombo)
			{
				r.Width = r.Height;
			}
			int nDecMax = -ScaleInfoBase.LogicalToScreen(3);
			r.Inflate(nDecMax, nDecMax);

			// Disabled items are drawn with a transparent fill. The edit part of a combo shows the
			// selected object's current back or text color; for other combos with a negative sub
			// index, Param is used as an ARGB value.
			bool disabled = (a.State & DrawItemCmdState.Disabled) != 0;
			if (disabled)
			{
				color = Color.Transparent;
			}
			else if ((a.State & DrawItemCmdState.ComboBoxEdit) != 0)
			{
				if (nIndex == CommandId.Color)
					color = (Color)selectedObject.GetValue(UIValue.BackColor);
				else if (nIndex == CommandId.TextColor)
					color = (Color)selectedObject.GetValue(UIValue.TextColor);
				else if (nSubIndex < 0)
					color = Color.FromArgb(a.Param);
			}

			if (disabled)
			{
				pen = SystemPens.ControlDark;
			}
			else
			{
				pen = new Pen(SystemColors.InactiveBorder);
			}
			br = new SolidBrush(color);
			a.Graphics.FillRectangle(br, r);
			a.Graphics.DrawRectangle(pen, r);
			// The system pen used for disabled items is a shared SystemPens instance, so only the
			// pen created here is disposed.
			if (!disabled)
			{
				pen.Dispose();
			}
			br.Dispose();
		}

		internal void DrawPaletteItem(DrawItemCmdEventArgs a)
		{
			if ((a.State & DrawItemCmdState.ComboBoxEdit) != 0)
			{
				// PaletteSelectorCommandItem never draws inside the
				// combobox part of the PaletteSelectorCommand
				return;
			}

			// SubIndex picks the palette name, so it must be a valid index into PaletteNames.
			AdornmentRenderer.DrawTableText(a.Graphics, a.Bounds, ((IContainerX)m_chart).PaletteNames[a.SubIndex], (a.State & DrawItemCmdState.Selected) != 0);
		}

		/// <summary>
		/// The 1-based FilterIndex selects the format, so the entry order of the ImportFilter
		/// string must match this array. A read failure shows ErrRead with the exception message,
		/// and the stream is then closed.
		/// </summary>
		internal void ImportData()
		{
			Stream ss;
			OpenFileDialog od = new OpenFileDialog();
			od.Filter = m_I.GetStringFromTable("ImportFilter");
			if (od.ShowDialog() == DialogResult.OK)
			{
				FileFormat[] formats = new FileFormat[]
				{
					FileFormat.Binary,
					FileFormat.Text,
					FileFormat.Xml
				};
				ss = od.OpenFile();
				try
				{
					m_chart.Import(formats[od.FilterIndex - 1], ss);
				}
				catch (Exception ex)
				{
					m_chart.ShowErrorMessage(m_I.GetStringFromTable("ErrRead"), ex.Message);
				}

				ss.Close();
			}
		}

		/// <summary>
		/// Works like ImportData, but with five formats matched by position to the ExportFilter
		/// entries. A write failure shows ErrWrite.
		/// </summary>
		internal void ExportData()
		{
			SaveFileDialog sd = new SaveFileDialog();
			sd.Filter = m_I.GetStringFromTable("ExportFilter");
			if (sd.ShowDialog() == DialogResult.OK)
			{
				FileFormat[] formats = new FileFormat[]
				{
					FileFormat.Binary,
					FileFormat.Text,
					FileFormat.Xml,
					FileFormat.Bitmap,
					FileFormat.Metafile
				};
				Stream ss = sd.OpenFile();
				try
				{
					m_chart.Export(formats[sd.FilterIndex - 1], ss);
				}
				catch (Exception exc)
				{
					m_chart.ShowErrorMessage(m_I.GetStringFromTable("ErrWrite"), exc.Message);
				}
				ss.Close();
			}
		}
	}
}
