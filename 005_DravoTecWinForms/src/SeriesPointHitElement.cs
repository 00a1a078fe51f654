/*
 * Represents one chart point, or a whole series when the point index is -1, as a hit-test object
 * that supplies tooltips, context-menu commands, highlighting and mouse dragging of values.
 * Attribute reads and writes walk an array of up to three attribute sets captured at construction,
 * then fall back to chart-wide or series attributes. SetHitArea must supply the drag rectangle and
 * gallery properties before MouseTrack can accept a drag. A drag runs BeginMouseTrack, then
 * MouseTracking for each move, then EndMouseTrack; the offsets recorded at the start are kept in
 * fields between these calls.
 */
using System;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Serialization;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.DataProviders;
namespace DravoTec.WinForms
{
	/// <summary>
	/// Implements the interface for handling mouse over highlighting and dragging points
	/// </summary>
	internal sealed class SeriesPointHitElement : IHighlightObject, IUIObjectTrack
	{
		/// <summary>
		/// Construct an UIObject which represents the point point of series series; if point == -1 it represent all the series.
		/// </summary>
		public SeriesPointHitElement(Chart amb, int series, int point, bool bAxis, bool bApex)
		{
			m_cts = amb;
			m_ambient = amb;
			SeriesAttributesCollection saa = amb.Series;	// just a shortcut..
			PointAttributesCollection paa = amb.Points; // just a shortcut..
			m_series = series;
			m_point = point;
			m_hitType = bAxis ? HitType.Axis : HitType.Point;
			m_bDragDefault = bApex;

			if(paa!=null || saa!=null)
			{
				// Slots are filled in priority order: the point's attributes for this series, then
				// the point's attributes shared by all series (series -1), then the series
				// attributes. Unused slots stay null. For example, series 2 and point 5 fill all
				// three slots, while point -1 fills only slot 0, with the series attributes.
				int index = 0;
				m_attributes = new PointAttributes[3];
				if(paa!=null && point!=-1)
				{
					if(series!=-1)
						m_attributes[index++] = paa.GetAttributes(series, point);
					m_attributes[index++] = paa.GetAttributes(-1, point);
				}
				if(saa!=null && series!=-1)
					m_attributes[index++] = saa.GetAttributesAt(series);
			}
		}

		#region IUIObject Members
		void InvalidatePoint(RepaintFlags flags)
		{
			if(m_cts!=null) m_cts.ApplyRepaintFlags( flags );
		}
		/// <summary>
		/// The first non-null value in slot order wins. If every slot is null or empty, the value
		/// is resolved through AllSeries for this series and point.
		/// </summary>
		public object ReadAttribute(AttributeCode code)
		{
			object rslt = null;
			if(m_attributes!=null)
			{
				foreach(PointAttributes attr in m_attributes)
				{
					if(attr==null) continue;
					object res = attr.GetAttribute(code, false);
					if(res!=null)
					{
						rslt = res;
						break;
					}
				}
			}
			if(rslt!=null)
				return rslt;
			return ((PointAttributes)m_cts.AllSeries).GetAttribute(code, m_series, m_point, this);
		}
		/// <summary>
		/// A value is written to the first attribute set that already holds one, so an override
		/// stays at the level where it was defined. If no set holds one, Color goes to the point
		/// when the chart uses multiple colors and to the series otherwise; every other code goes
		/// to the series.
		/// </summary>
		void SetAttribute(AttributeCode code, object ovalue)
		{
			if(m_attributes!=null)
			{
				foreach(PointAttributes attr in m_attributes)
				{
					if(attr==null) 
						continue;
					object o = attr.GetAttribute(code, false);
					if(o!=null)
					{
						attr.SetAttribute(code, ovalue);
						InvalidatePoint((RepaintFlags.FL_RENDER_WINDOW | RepaintFlags.FL_RENDER_DEFAULT));
						return;
					}
				}
			}
			if (code == AttributeCode.Color)
			{
				if (!m_cts.AllSeries.IsMultipleColors())
					m_cts.Series[m_series].Color = (Color)ovalue;
				else
					m_cts.Points[m_point].Color = (Color)ovalue;
				return;
			}
			m_cts.Series[m_series].SetAttribute(code, ovalue);
		}
		HitType IHitTestElement.HitType
		{
			get
			{
				return m_hitType;
			}
		}
		object IHitTestElement.ContextData
		{
			get
			{
				return new SeriesPointIndex( m_series, m_point );
			}
		}
		int IUIObject.GetCommandMenu()
		{
			// Gallery
			m_ambient.GetCommand(CommandId.Gallery).Enabled = m_ambient.ScaleInfo.IsChangeAllowed(AllowChanges.SeriesGallery);
			// Show/Hide Values
			m_ambient.GetCommand(CommandId.PointLabels).Checked = (bool)ReadAttribute(AttributeCode.PointLabels_Visible);
			return 33;
		}
		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs evtArgs, ref bool Cancel)
		{
			switch((CommandId)evtArgs.nID)
			{
			case CommandId.BringSeriesToFront:
				m_cts.Series[m_series].BringToFront();
				break;
			case CommandId.SendSeriesToBack:
				m_cts.Series[m_series].SendToBack();
				break;
			// The alpha of the current color is kept, and only the RGB part is replaced with the
			// palette entry that nID2 selects.
			case CommandId.Color:
			{
				AttributeCode ac = AttributeCode.Color;
				Color col = (Color)ReadAttribute(AttributeCode.Color);
				SetAttribute(ac, Color.FromArgb(col.A, m_ambient.GetPaletteColor(evtArgs.nID2)));
				break;
			}
			case CommandId.Font:
			{
				Font before = (Font)ReadAttribute(AttributeCode.PointLabels_Font);
				Font after = AdornmentRenderer.GetUserFont(before, ref Cancel);
				// Font does not overload the equality operator, so this is a reference comparison.
				// The attribute is written only when the dialog returned a different instance.
				if(after!=before)
				{
					SetAttribute(AttributeCode.PointLabels_Font, after);
				}
				break;
			}
			case CommandId.PointLabels:
				SetAttribute(AttributeCode.PointLabels_Visible, !((bool)ReadAttribute(AttributeCode.PointLabels_Visible)));
				m_cts.Repaint(RepaintFlags.FL_RENDER_POINTLABELS);
				break;
			case CommandId.Options:
				Cancel = false;
				m_ambient.ShowPropertiesDialog(this, 1);
				break;
			case CommandId.Line:
				m_cts.SetSeriesGallery(m_series, 29481 + evtArgs.nID2);
				break;
			case CommandId.Gallery:
				if(evtArgs.nNotify==CommandEventNotify.Click)
				{
					m_cts.SetSeriesGallery(m_series, evtArgs.nID2);
				}
				break;
			case CommandId.TextColor:
			{
				AttributeCode ac = AttributeCode.PointLabels_TextColor;
				Color col = (Color)ReadAttribute(AttributeCode.PointLabels_TextColor);
				SetAttribute(ac, Color.FromArgb(col.A, m_ambient.GetPaletteColor(evtArgs.nID2)));
				break;
			}
			// Commands not handled here set bContinue so the event is passed on.
			default:
				evtArgs.bContinue = true;
				break;
			}
		}
		object IUIObject.GetValue(UIValue valueId)
		{
			switch(valueId)
			{
			case UIValue.HighlightSeries:
				return m_series;
			case UIValue.HighlightPoint:
				return m_point;
			case UIValue.Color:
				return (Color)ReadAttribute(AttributeCode.Color);
			case UIValue.Link:
				return (Link)ReadAttribute(AttributeCode.Link);
			}
			return null;
		}
		string IUIObject.GetString(UIString stringId)
		{
			switch(stringId)
			{
			case UIString.ToolTip:
				// A tooltip is produced only when both indices are non-negative; otherwise null is
				// returned.
				if(m_series>=0)
				{
					if(m_point>=0)
					{
						return m_cts.GetHitInfoString(m_cts.ToolTipFormat, m_hitType, m_series, m_point, GetInfoStringFlag.Title);
					}
				}
				break;
			case UIString.HighlightKey:
				// For example, series 1 and point 4 give "P,1,4", and a whole series gives
				// "P,1,-1".
				return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", 'P',
					m_series, m_point);
			}
			return null;
		}
		bool IUIObject.MouseTrack(int nHitX, int nHitY)
		{
			ScaleInfoBase scale = m_ambient.ScaleInfo;
			// Dragging requires that the raw data and the displayed data are the same object, that
			// dragging is allowed, and that the gallery has the Axis property. Only then is the
			// hit checked against the rectangle set by SetHitArea.
			if(scale.m_dataRaw == scale.m_data && 
				scale.IsChangeAllowed(AllowChanges.AllowDrag) && 
				(m_dwTypeProp & GalleryProp.Axis) != 0)
				return m_movingRect.Contains(nHitX, nHitY);
			return false;
		}

		UITrackDirection IUIObjectTrack.BeginMouseTrack(int nHitX, int nHitY)
		{
			ScaleInfoBase scale = m_ambient.ScaleInfo;
			// Horizontal charts transform the raw coordinates before they are converted to values,
			// as MouseTracking also does.
			if (scale.m_bHorizontal)
				AdornmentRenderer.TransformRawPix(ref nHitX, ref nHitY);

			AxisX axisX;
			AxisY axisY;
			m_ambient.GetSeriesAxes(m_series, out axisX, out axisY);

			double dValuex = axisX.PixelToValue(scale, nHitX);
			double dValuey = axisY.PixelToValue(scale, nHitY);

			// The offset keeps the point from jumping to the cursor. Clicking at 12.5 on a point
			// of value 10 stores 2.5, and moving the cursor to 20 then sets 17.5. On log axes the
			// offset is 0, so the point follows the cursor value directly.
			m_dragOffsetValueY = (axisY.LogBase == 0.0)? dValuey - scale.m_data.Y[m_series, m_point]: 0;
			if (scale.m_bUseXData)
				m_dragOffsetValueX = (axisX.LogBase == 0.0)? dValuex - scale.m_data.X[m_series, m_point]: 0;

			// Automatic label arrangement stays off for the whole drag and is restored in
			// EndMouseTrack.
			m_cts.AllSeries.PointLabelOrganizer.DisableAutoArrange();
			// The direction is Both when X data is used, Horizontal on horizontal charts, and
			// Vertical otherwise.
			if (scale.m_bUseXData)
				return UITrackDirection.Both;
			if (scale.m_bHorizontal)
				return UITrackDirection.Horizontal;
			return UITrackDirection.Vertical;
		}

		void IUIObjectTrack.MouseTracking(int nHitX, int nHitY)
		{
			ScaleInfoBase scale = m_ambient.ScaleInfo;
			if (scale.m_bHorizontal)
				AdornmentRenderer.TransformRawPix(ref nHitX, ref nHitY);

			AxisX axisX;
			AxisY axisY;
			m_ambient.GetSeriesAxes(m_series, out axisX, out axisY);
			double dValuex = axisX.PixelToValue(scale, nHitX) - m_dragOffsetValueX;
			double dValuey = axisY.PixelToValue(scale, nHitY) - m_dragOffsetValueY;
			var provider = m_ambient.Culture;
			// Each proposed value is first raised as text in the chart culture. If a handler sets
			// Handled, the stored value is kept and re-read, so the tooltip shows the actual
			// value.
			PointLabelEventArgs e = new PointLabelEventArgs(dValuey.ToString(provider), m_series, m_point, axisY);
			m_cts.OnDataChangedByUser(e);
			bool bApply = false;
			// Suspending updates around both writes makes them take effect together at
			// ResumeUpdate.
			scale.m_data.SuspendUpdate();
			if (e.Handled == false)
			{
				scale.m_data.Y[m_series, m_point] = dValuey;
				bApply = true;
			}
			else
				dValuey = scale.m_data.Y[m_series, m_point];
			if(scale.m_bUseXData)
			{
				var ea2 = new PointLabelEventArgs(dValuex.ToString(provider), m_series, m_point, axisX);
				m_cts.OnDataChangedByUser(ea2);
				if(ea2.Handled==false)
				{
					scale.m_data.X[m_series, m_point] = dValuex;
					bApply = true;
				}
				else
					dValuex = scale.m_data.X[m_series, m_point];
			}
			scale.m_data.ResumeUpdate();

			// Nothing is repainted unless at least one value was written. With X data a default
			// repaint is requested. Otherwise only the point is invalidated, marked as connected
			// when the gallery connects points and the point is not at the scroll position, and
			// widened by the marker width when markers are drawn.
			if(bApply)
			{
				if(scale.IsStyle(ChartStyles.ToolTips))
				{
					string szMsg = null;
					if(scale.m_bUseXData)
						szMsg = string.Format(provider, "{0},{1}",
							axisX.GetActiveFormat().FormatNumber(dValuex),
							axisY.GetActiveFormat().FormatNumber(dValuey));
					else
						szMsg = axisY.GetActiveFormat().FormatNumber(dValuey);
					m_cts.DrawWindow.RefreshTip(szMsg);
				}
				if(scale.m_bUseXData)
					InvalidatePoint(RepaintFlags.FL_RENDER_DEFAULT | RepaintFlags.FL_RENDER_POINT);
				else
					((IDataAmbient)m_ambient).InvalidatePoint(m_point, m_dwTypeProp, (m_dwTypeProp & GalleryProp.Connected)!=0 && (m_point!=scale.m_nScrollPos), false, 
						(m_dwTypeProp & GalleryProp.Marker)!=0? m_width:0);
			}
		}

		void IUIObjectTrack.EndMouseTrack(int nHitX, int nHitY)
		{
			ScaleInfoBase scale = m_ambient.ScaleInfo;
			// Clearing the rectangle makes MouseTrack return false until SetHitArea sets a new
			// one.
			m_movingRect = Rectangle.Empty;
			if(scale.IsStyle(ChartStyles.ToolTips))
			{
				m_cts.DrawWindow.HideTip();
			}

			m_cts.AllSeries.PointLabelOrganizer.RestoreAutoArrange();
		}
		#endregion

		#region IHighlightObject Members


		/// <summary>
		/// Stored attributes for the specific point take precedence unless highlighting ignores
		/// them. Otherwise the scope is chosen: setting nSeries to -1 keeps only the point index,
		/// and setting nPoint to -1 keeps only the series. One-series galleries, a series count
		/// that does not exceed the chart's, or a negative series highlight the point immediately
		/// across series. In the remaining cases, single-series panes and the EachBar flag select
		/// the point across series, and anything else selects the whole series.
		/// </summary>
		bool IHighlightObject.IsHighlight(Chart chart, object key, HighlightEventArgs e)
		{
			SeriesPointIndex point = (SeriesPointIndex)key;
			int nSeries = point.series;
			int nPoint = point.point;
			PointAttributes aBar = null;
			Pane pane = null;
			ScaleInfoBase scale = null;

			if( m_cts.ShouldSerializePoint() && !m_cts.Highlight.IgnorePointAttributes )
			{
				aBar = m_cts.Points.GetAttributes( nSeries, nPoint );
				if( aBar != null )
				{
					e.Resolver = new PointAttributesResolver( m_cts, aBar );
				}
			}

			if( e.Resolver != null )
			{
				return true;
			}

			scale = m_ambient.ScaleInfo;

			if( ( scale.m_dwTypeProp & GalleryProp.OneSeries ) != 0 ||
				scale.m_seriesCount <= m_cts.AllSeries.GetSeriesCount() ||
				nSeries < 0 )
			{
				e.Mode = HighlightModes.Immediate;
				nSeries = -1;
			}
			else
			{
				bool singleSeriesPane = false;

				if( scale.m_paneInfo != null )
				{
					pane = m_cts.Series[nSeries].Pane;
					singleSeriesPane = scale.m_paneInfo[pane.Index].seriesCount == 1;
				}

				if( singleSeriesPane || scale.IsFlag( AttributesFlags.EachBar ) )
				{
					nSeries = -1;
				}
				else
				{
					nPoint = -1;
				}
			}

			// The original point index is passed separately, because nPoint may have been cleared
			// above.
			SeriesPointResolver resolver = new SeriesPointResolver( m_cts, nSeries, nPoint, pane, m_hitType == HitType.Point, m_bDragDefault, point.point );
			e.Resolver = resolver;
			return true;
		}

		#endregion

		#region public members
		public int SeriesIndex()
		{
			return m_series;
		}
		public int PointIndex()
		{
			return m_point;
		}
		#endregion

		#region private data
		/// <summary>
		/// m_cts and m_ambient hold the same Chart object, viewed through two types.
		/// </summary>
		private Chart m_cts;
		private IAmbient m_ambient;
		private PointAttributes[] m_attributes;
		private int m_series;
		private int m_point;
		private HitType m_hitType;
		private bool m_bDragDefault;
		private GalleryProp m_dwTypeProp;
		private int m_width;
		private Rectangle m_movingRect;
		private double m_dragOffsetValueY;
		private double m_dragOffsetValueX;
		#endregion

		/// <summary>
		/// Sets the values that MouseTrack and MouseTracking use: the hit rectangle, the gallery
		/// properties and the marker width.
		/// </summary>
		public void SetHitArea(Rectangle rcTrack, GalleryProp typeProp, int width)
		{
			this.m_movingRect = rcTrack;
			this.m_dwTypeProp = typeProp;
			this.m_width = width;
		}
	}
}
