/*
 * Saves and loads a chart through one routine, SerializeChart, where the save flag picks the
 * direction, and lets the chart's adornments query, paint and recolour it through IAdornmentHost.
 * SerializeChart detaches extensions and suppresses layout, then reads or writes each section that
 * the FileContents mask enables. A template load skips the license, the string table and the data.
 * After a load it runs OnDeserialization, which rewires every sub-object back to this chart and
 * recalculates layout. A load that throws is left without that rewiring, but the finally block
 * still restores layout and reattaches the extensions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.Drawing.Drawing2D;

using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	public partial class Chart:Control, IDeserializationCallback, IFrameClient,
		IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartBase
	{
		/// <summary>
		/// Answers only for element 0, returning the height of the title docked in area 1 that
		/// carries the HostElement flag; any other element, or no such title, gives null.
		/// </summary>
		object IAdornmentHost.GetElementInfo(IGraphicsEx graphics, AdornmentElement element)
		{
			if (element != (AdornmentElement)0)
				return null;

			Title title = FindTitle(element);
			if (title == null)
				return null;

			return title.MeasureHeight(graphics);
		}

		/// <summary>
		/// Acts only on element 1. A Color value is set on the back colour ambient, and any other
		/// value is cast to ElementColor, so a value of another type throws an
		/// InvalidCastException.
		/// </summary>
		void IAdornmentHost.SetElementInfo(AdornmentElement element, object value)
		{
			if (element != (AdornmentElement)1)
				return;

			if (value is Color)
				backColorAmbient.Set((Color)value);
			else
				backColorAmbient.Element = (ElementColor)value;
		}

		/// <summary>
		/// With a graphics object, the host title is painted at once and marked Painted; with null
		/// graphics it is only marked PaintPending. Either way the frame is told to show it.
		/// </summary>
		void IAdornmentHost.DrawElement(IGraphicsEx graphics, AdornmentElement element, ref Rectangle bounds)
		{
			Title title = FindTitle(element);
			if (title == null)
				return;

			if (graphics != null)
			{
				MarkPainter painter = new MarkPainter(graphics);
				title.Paint(painter, (Rectangle[])null, ref bounds, true, HighlightState.Normal);
				title.Flags |= TitleFlags.Painted;
			}
			else
				title.Flags |= TitleFlags.PaintPending;

			frame.AddObjectToShow(title);
		}

		/// <summary>
		/// Does nothing until a frame exists, so the background is drawn only after the frame is
		/// set up.
		/// </summary>
		void IAdornmentHost.PaintBackground(ref PaintInfo paintInfo, ref Rectangle bounds, DockBorder border)
		{
			if (frame != null)
				AdornmentRenderer.PaintBackground(ref paintInfo, ref bounds, frame.Background, BackColor);
		}

		IFrameAmbient IAdornmentHost.FrameAmbient
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Returns null when there are no titles or the element is not 0.
		/// </summary>
		private Title FindTitle(AdornmentElement element)
		{
			if (titles == null)
				return null;

			if (element != (AdornmentElement)0)
				return null;

			return titles.FindDocked((DockArea)1, TitleFlags.HostElement);
		}

		/// <summary>
		/// Runs after binary deserialization and at the end of every load through SerializeChart,
		/// with a null sender. Freshly read sub-objects do not yet point back to this chart, so
		/// each one gets the chart as its ambient before layout is refreshed.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			globalAttributes.AttachChart(this);
			engine.m_bHorizontal = globalAttributes.IsHorizontalLayout();
			((IAmbient)this).ReloadLegendBox();

			AmbientUtils.SetAmbient(titles, this);
			AmbientUtils.SetAmbient(dataValues, this);
			AmbientUtils.SetAmbient(seriesAttributes, this);
			AmbientUtils.SetAmbient(pointAttributes, this);
			AmbientUtils.SetAmbient(printer, this);
			AmbientUtils.SetAmbient(conditionalAttributes, this);
			AmbientUtils.SetAmbient(panes, this);
			AmbientUtils.SetAmbient(axesXCollection, this);
			AmbientUtils.SetAmbient(dataGrid, this);
			AmbientUtils.SetAmbient(legendBox, this);
			AmbientUtils.SetAmbient(toolBar, this);
			AmbientUtils.SetAmbient(menuBar, this);
			AmbientUtils.SetAmbient(margins, this);
			AmbientUtils.SetAmbient(attributes3D, this);

			// Adornments read their colours and measurements through the host, so they must be
			// reattached before layout and painting.
			AttachAdornmentHost(adornment);
			AttachAdornmentHost(frame.Border);
			AttachAdornmentHost(frame.Background);

			if (dataSourceSettings != null)
				dataSourceSettings.SetChart(this);

			if (personalizeAttributes != null)
				personalizeAttributes.AttachChart(this);

			// Undoes the detachment done at the start of SerializeChart.
			ResetExtensionHost();

			// A nonzero compaction factor read from the file is applied again to the loaded
			// values.
			if (dataValues.CompactedBy != 0d)
				dataValues.Compact(dataValues.CompactedBy);

			ConfigureDoubleBuffer();
			RefreshLayout();

			if (conditionalAttributes != null)
				conditionalAttributes.Recalculate();

			ApplyRepaintFlags((RepaintFlags)0x5F10FF);
		}

		private void AttachAdornmentHost(IAdornment adornmentObject)
		{
			if (adornmentObject != null)
				adornmentObject.Host = (IAdornmentHost)this;
		}

		void IPersistable.Serialize(bool save, IPersistBase persist)
		{
			SerializeChart(save, persist);
		}

		/// <summary>
		/// Template mode comes from bit 2 of the persist flags. Only files that carry the "CFX7"
		/// signature are accepted.
		/// </summary>
		private void SerializeChart(bool save, IPersistBase persist)
		{
			int build = 9;
			bool template = ((int)persist.Flags & 2) != 0;

			if (!persist.Start(engine, "CFX7", (PersFlags)0))
				throw new FormatException(LookupString("InvalidFileFormat"));

			// Layout is suppressed while members are replaced one by one. The finally block
			// restores this count on every path.
			frame.IgnoreLayout += 1;
			ClearExtensionHost();
			FileContents contents = (FileContents)persist.FileContents;
			bool completed = false;
			try
			{

			if (!template)
			{
				// On load, this reads the stored build and rejects any build newer than 9. A
				// template never stores a build, so it is treated as 9.
				persist.Serialize("_Build", ref build, build);
				if (build > 9)
					throw new FormatException(LookupString("InvalidFileVersion"));

				persist.Serialize("CodePage", ref codePage, 0);
				contents = (FileContents)persist.Serialize((string)null, contents, contents);

				// On load, the content mask from the file replaces the caller's, so the sections
				// below follow what the file holds.
				if (!save)
					persist.FileContents = (int)contents;
				else
				{
					// On save, bits 0xE0 are cleared and Persisted is set before the flags are
					// written.
					stateFlags &= ~(ChartStateFlags)0xE0;
					stateFlags |= ChartStateFlags.Persisted;
				}

				ChartStateFlags flags = (ChartStateFlags)persist.Serialize("InternalFlags", stateFlags, stateFlags);
				if (!save)
				{
					// On load, the file's 0xE0 bits move into the persist flags. The low 16 bits
					// come from the file, bits 16 to 30 keep their current values, and bit 31 is
					// dropped. For example, file 0x000100A0 with current 0x00820000 gives
					// 0x008200A0.
					persist.Flags |= (PersFlags)((int)flags & 0xE0);
					stateFlags = flags & (ChartStateFlags)0xFFFF | stateFlags & (ChartStateFlags)0x7FFF0000;
				}
			}

			persist.FileVersion = build;

			if ((contents & FileContents.License) != 0 && !template)
				SerializeLicense(save, persist);

			if ((contents & FileContents.General) != 0)
			{
				smoothFlags = (SmoothFlags)persist.Serialize("Antialiasing", smoothFlags, (SmoothFlags)11);
				fileContentsMask = (FileContents)persist.Serialize("TemplateMask", fileContentsMask, FileContents.Template);
				margins = (Margins)persist.Serialize("Margins", margins, "Margins", (ObjFlags)128);
				attributes3D = (Attributes3D)persist.Serialize("View3D", attributes3D, "Attributes3D", (ObjFlags)0);
				axesStyle = (AxesStyle)persist.Serialize("AxesStyle", axesStyle, AxesStyle.FlatFrame);
				SerializeChartStyles(save, persist, template);
				persist.Serialize("ToolTipFormat", ref templateName);
				personalizeAttributes = (PersonalizeAttributes)persist.Serialize("Personalize", personalizeAttributes, "PersonalizeAttributes", (ObjFlags)0);

				if (!template)
					SerializeStringTable(save, persist);

				cultureAmbient.Serialize("Culture", save, persist);
				highlightAttributes = (HighlightAttributes)persist.Serialize("Highlight", highlightAttributes, "HighlightAttributes", (ObjFlags)256);
			}

			if ((contents & FileContents.ColorsAndStyles) != 0)
			{
				backColorAmbient.Serialize("BackColor", persist);
				plotAreaColorAmbient.Serialize("PlotAreaColor", persist);
				foreColorAmbient.Serialize("ForeColor", persist);
				persist.Serialize("PageColor", ref pageColor);
				adornment = (IAdornment)persist.Serialize("InsideBackObject", adornment, (string)null, (ObjFlags)64);
			}

			if ((contents & FileContents.Fonts) != 0)
				persist.Serialize("Font", ref chartFont);

			if ((contents & FileContents.Data) != 0 && !template)
			{
				dataValues = (DataValues)persist.Serialize("Data", dataValues, "DataValues", (ObjFlags)0);
				randomData = (RandomData)persist.Serialize("RandomData", randomData, "RandomData", (ObjFlags)0);

				if (!save)
				{
					dataSet = dataValues;
					if (randomData != null)
						randomData.AttachData(dataValues);
				}

				engine.RecalculateData();
			}

			panes = (PaneCollection)persist.Serialize("Panes", panes, "PaneCollection", (ObjFlags)260);
			axesXCollection = (AxisXCollection)persist.Serialize("AxesX", axesXCollection, "AxisXCollection", (ObjFlags)260);

			// The zoom entry is read only from build 2 or later.
			if ((contents & FileContents.ScrollZoomInfo) != 0 && build >= 2)
				persist.Serialize("Zoom", ref isLoaded, false);

			conditionalAttributes = (ConditionalAttributesCollection)persist.Serialize("ConditionalAttributes", conditionalAttributes, "ConditionalAttributesCollection", (ObjFlags)4);

			// Unless persist flag bit 1 is set, a load first resets the global series attributes,
			// so values missing from the file fall back to defaults.
			if (!save && ((int)persist.Flags & 1) == 0)
			{
				AdornmentRenderer.ResetObject(globalAttributes);
				globalAttributes.InitializeAttributes((IAmbient)this);
			}

			globalAttributes = (GlobalAttributes)persist.Serialize("AllSeries", globalAttributes, "GlobalAttributes", (ObjFlags)0);

			if ((contents & FileContents.SeriesAttributes) != 0)
			{
				// When loading into an empty collection, the series collection is first built from
				// the current data, and the file's values are then read over it.
				if (!save && seriesAttributes == null && persist.CanSerialize("series"))
				{
					seriesAttributes = new SeriesAttributesCollection((IAmbient)this);
					seriesAttributes.LoadFromData((IData)dataSet);
				}

				seriesAttributes = (SeriesAttributesCollection)persist.Serialize("Series", seriesAttributes, "SeriesAttributesCollection", (ObjFlags)4);
			}

			if ((contents & FileContents.PerPointAttributes) != 0)
			{
				// Per-point attributes are skipped while conditional attributes exist, and on load
				// they are discarded.
				if (conditionalAttributes != null && conditionalAttributes.Count != 0)
				{
					if (!save)
						pointAttributes = null;
				}
				else
				{
					if (!save && pointAttributes == null && persist.CanSerialize("Points"))
						pointAttributes = new PointAttributesCollection((IAmbient)this);

					pointAttributes = (PointAttributesCollection)persist.Serialize("Points", pointAttributes, "PointAttributesCollection", (ObjFlags)4);
				}
			}

			if ((contents & FileContents.Titles) != 0)
				titles = (TitleCollection)persist.Serialize("Titles", titles, "TitleCollection", (ObjFlags)4);

			if ((contents & FileContents.ColorsAndStyles) != 0)
				SerializePalette(save, persist, template);

			if ((contents & FileContents.PrinterInfo) != 0)
				printer = (Printer)persist.Serialize("Printer", printer, "Printer", (ObjFlags)0);

			if ((contents & FileContents.Extensions) != 0)
				SerializeExtensions(save, persist, (contents & FileContents.ReuseExtensions) != 0);

			if ((contents & FileContents.DockableBars) != 0)
				SerializeLayout(save, persist, template);

			if ((contents & FileContents.DataBind) != 0)
				dataSourceSettings = (DataSourceSettings)persist.Serialize("DataSourceSettings", dataSourceSettings, "DataSourceSettings", (ObjFlags)0);

			completed = true;
			}
			finally
			{
				// Disposing here ends the persist object's use, so the caller cannot reuse it
				// after this call.
				frame.IgnoreLayout -= 1;
				((IDisposable)persist).Dispose();
				// On failure, the extensions that ClearExtensionHost detached are reattached.
				if (!completed)
					ResetExtensionHost();
			}

			// A save only restores the extension host. The rewiring and repaint below are for
			// loads only.
			if (save)
			{
				ResetExtensionHost();
				return;
			}

			((IDeserializationCallback)this).OnDeserialization(null);

			// A template load, or a file without the Scale section, asks for repaint flag
			// 0x200000.
			if (template || (contents & FileContents.Scale) == 0)
				ApplyRepaintFlags((RepaintFlags)0x200000);
		}

		/// <summary>
		/// Marks the extensions as detached, turns off the gallery type and unlinks the extensions
		/// from this chart. ResetExtensionHost reverses these steps.
		/// </summary>
		private void ClearExtensionHost()
		{
			stateFlags |= ChartStateFlags.ExtensionsDetached;
			globalAttributes.ActivateGalleryType(false);

			if (extensions != null)
				extensions.SetChart((Chart)null);
		}

		private void ResetExtensionHost()
		{
			stateFlags &= ~(ChartStateFlags)0x800000;

			if (extensions != null)
				extensions.SetChart(this);

			globalAttributes.ActivateGalleryType(true);
		}

		/// <summary>
		/// The license key and the runtime feature flags go through the persist object as two
		/// unnamed entries, in that order.
		/// </summary>
		private void SerializeLicense(bool save, IPersistBase persist)
		{
			string key = license.LicenseKey;
			persist.Serialize("", ref key);
			LicenseFeatures features = license.GetRuntimeFlags();
			features = (LicenseFeatures)persist.Serialize("", features, (LicenseFeatures)0);
		}

		/// <summary>
		/// A full file stores AllowChanges and the styles as whole enum values. A template stores
		/// only selected bits (0x1 of AllowChanges; 0x10000, 0x40000, 0x20000 and 0x200 of the
		/// styles) as separate named entries, so other bits keep their current values.
		/// </summary>
		private void SerializeChartStyles(bool save, IPersistBase persist, bool template)
		{
			ChartStyles styles = chartStyles;

			if (!template)
			{
				allowChanges = (AllowChanges)persist.Serialize("AllowChanges", allowChanges, AllowChanges.Default);
				styles = (ChartStyles)persist.Serialize("ExtraStyle", chartStyles, ChartStyles.Default);
			}
			else
			{
				uint value = (uint)allowChanges;
				value = AdornmentRenderer.SerializeFlag(persist, "AllowDrag", value, 0x1u, false, true);
				allowChanges = (AllowChanges)value;

				value = (uint)styles;
				value = AdornmentRenderer.SerializeFlag(persist, "CrossHairs", value, 0x10000u, false, true);
				value = AdornmentRenderer.SerializeFlag(persist, "ContextMenus", value, 0x40000u, true, true);
				value = AdornmentRenderer.SerializeFlag(persist, "ToolTips", value, 0x20000u, true, true);
				value = AdornmentRenderer.SerializeFlag(persist, "Monochrome", value, 0x200u, false, true);
				styles = (ChartStyles)value;
			}

			// On load, the styles take effect only through SetChartStyles, whereas allowChanges is
			// assigned directly above.
			if (!save)
				SetChartStyles(styles);
		}
	}
}
