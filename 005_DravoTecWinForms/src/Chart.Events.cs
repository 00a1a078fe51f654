namespace DravoTec.WinForms
{
    using DravoTec.WinForms.Adornments;
    using DravoTec.WinForms.Internal;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Windows.Forms;

    public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartBase
    {
        bool IContainerX.ValidateSeriesGallery
        {
            // The flag is stored inverted: a clear bit means validation is on, so the default
            // zeroed state validates the gallery.
            get => (stateFlags & ChartStateFlags.SkipGalleryValidation) == 0;
            set {
                if (value)
                    stateFlags &= ~ChartStateFlags.SkipGalleryValidation;
                else
                    stateFlags |= ChartStateFlags.SkipGalleryValidation;
            }
        }
        IUIObject IPaintDCHost.BuildUIObject(object data) {
            // Anything other than a point index is passed through only if it already is a UI
            // object; otherwise null is returned.
            if (!(data is SeriesPointIndex sp))
                return data as IUIObject;

            // A negative series or point index means nothing was hit, so no UI object is built.
            // The inBetween flag is passed twice, once negated, so the hit element is marked
            // either on the point or between points, never both.
            return (sp.series < 0 || sp.point < 0) ? null : new SeriesPointHitElement(this, sp.series, sp.point, !sp.inBetween, sp.inBetween);
        }

        #region Public Events…
        /// <summary>
        /// Occurs before the control paints itself.
        /// </summary>
        public event CustomPaintEventHandler PrePaint
        {
            add { customPaintBeforeHandler = (CustomPaintEventHandler)Delegate.Combine(customPaintBeforeHandler, value); }
            remove { customPaintBeforeHandler = (CustomPaintEventHandler)Delegate.Remove(customPaintBeforeHandler, value); }
        }

        /// <summary>
        /// Occurs after the control paints itself.
        /// </summary>
        public event CustomPaintEventHandler PostPaint
        {
            add { customPaintAfterHandler = (CustomPaintEventHandler)Delegate.Combine(customPaintAfterHandler, value); }
            remove { customPaintAfterHandler = (CustomPaintEventHandler)Delegate.Remove(customPaintAfterHandler, value); }
        }

        /// <summary>
        /// Fires when the text for an axis label is needed.
        /// </summary>
        public event AxisLabelEventHandler GetAxisLabel
        {
            add { axisLabelHandler = (AxisLabelEventHandler)Delegate.Combine(axisLabelHandler, value); }
            remove { axisLabelHandler = (AxisLabelEventHandler)Delegate.Remove(axisLabelHandler, value); }
        }

        /// <summary>
        /// Fires when the text for a point label is needed.
        /// </summary>
        public event PointLabelEventHandler GetPointLabel
        {
            add { pointLabelHandler = (PointLabelEventHandler)Delegate.Combine(pointLabelHandler, value); }
            remove { pointLabelHandler = (PointLabelEventHandler)Delegate.Remove(pointLabelHandler, value); }
        }

        /// <summary>
        /// Fires before a marker is to be painted so it can be modified.
        /// </summary>
        public event PaintMarkerEventHandler PrePaintMarker
        {
            add { paintMarkerHandler = (PaintMarkerEventHandler)Delegate.Combine(paintMarkerHandler, value); }
            remove { paintMarkerHandler = (PaintMarkerEventHandler)Delegate.Remove(paintMarkerHandler, value); }
        }

        /// <summary>
        /// Fires when a marker is to be painted.
        /// </summary>
        public event PaintMarkerEventHandler PaintMarker
        {
            add { paintMarkerAfterHandler = (PaintMarkerEventHandler)Delegate.Combine(paintMarkerAfterHandler, value); }
            remove { paintMarkerAfterHandler = (PaintMarkerEventHandler)Delegate.Remove(paintMarkerAfterHandler, value); }
        }

        /// <summary>
        /// Fires to notify the end-user whether to fetch attributes from elements other than those with explicit attributes.
        /// </summary>
        public event ConditionalAttributesEventHandler ConditionalAttributesCallback
        {
            add { conditionalAttributesHandler = (ConditionalAttributesEventHandler)Delegate.Combine(conditionalAttributesHandler, value); }
            remove { conditionalAttributesHandler = (ConditionalAttributesEventHandler)Delegate.Remove(conditionalAttributesHandler, value); }
        }

        /// <summary>
        /// Fires as a result of a user interaction.
        /// </summary>
        public event CommandUIEventHandler InternalCommand
        {
            add { commandUiHandler = (CommandUIEventHandler)Delegate.Combine(commandUiHandler, value); }
            remove { commandUiHandler = (CommandUIEventHandler)Delegate.Remove(commandUiHandler, value); }
        }

        /// <summary>
        /// Fires as a result of a user interaction.
        /// </summary>
        public event CommandUIEventHandler UserCommand
        {
            add { commandUiAfterHandler = (CommandUIEventHandler)Delegate.Combine(commandUiAfterHandler, value); }
            remove { commandUiAfterHandler = (CommandUIEventHandler)Delegate.Remove(commandUiAfterHandler, value); }
        }

        /// <summary>
        /// Fires when the user changes the contents of a series.
        /// </summary>
        public event ChangedByUserEventHandler ChangedByUser
        {
            add { changedByUserHandler = (ChangedByUserEventHandler)Delegate.Combine(changedByUserHandler, value); }
            remove { changedByUserHandler = (ChangedByUserEventHandler)Delegate.Remove(changedByUserHandler, value); }
        }

        /// <summary>
        /// Fires when the user scrolls an axis.
        /// </summary>
        public event AxisEventHandler UserScroll
        {
            add { axisHandler = (AxisEventHandler)Delegate.Combine(axisHandler, value); }
            remove { axisHandler = (AxisEventHandler)Delegate.Remove(axisHandler, value); }
        }

        /// <summary>
        /// Fires when the user has zoomed the chart.
        /// </summary>
        public event EventHandler UserZoom
        {
            // UserZoom shares its handler field with the layout event of the same name, so
            // OnUserZoom raises these handlers.
            add { layoutHandler = (EventHandler)Delegate.Combine(layoutHandler, value); }
            remove { layoutHandler = (EventHandler)Delegate.Remove(layoutHandler, value); }
        }

        /// <summary>
        /// Fires when the user is zooming the chart.
        /// </summary>
        public event UserZoomingEventHandler UserZooming
        {
            add { userZoomingHandler = (UserZoomingEventHandler)Delegate.Combine(userZoomingHandler, value); }
            remove { userZoomingHandler = (UserZoomingEventHandler)Delegate.Remove(userZoomingHandler, value); }
        }

        /// <summary>
        /// This event is fired if attributes have changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event EventHandler AttributesChanged
        {
            add { attributesChangedHandler = (EventHandler)Delegate.Combine(attributesChangedHandler, value); }
            remove { attributesChangedHandler = (EventHandler)Delegate.Remove(attributesChangedHandler, value); }
        }

        #endregion

        #region Event Dispatchers
        /// <summary>
        /// Raises the PrePaint event.
        /// Subscribe to the PrePaint event to draw custom contents behind the chart.
        /// </summary>
        /// <param name="e">CustomPaintEventArgs</param>
        protected internal void OnPrePaint(CustomPaintEventArgs e)
        {
            // Every dispatcher below checks AllowEvents first, so turning it off silences all
            // chart events at once, whatever handlers are attached.
            if (AllowEvents && customPaintBeforeHandler != null)
                customPaintBeforeHandler(this, e);
        }

        /// <summary>
        /// Raises the PostPaint event.
        /// Subscribe to the PostPaint event to draw custom contents over the chart.
        /// </summary>
        /// <param name="e">CustomPaintEventArgs</param>
        protected internal void OnPostPaint(CustomPaintEventArgs e)
        {
            if (AllowEvents && customPaintAfterHandler != null)
                customPaintAfterHandler(this, e);
        }

        /// <summary>
        /// Raises the GetAxisLabel event.
        /// Subscribe to the GetAxisLabel event to modify how the text for an axis label is being generated.
        /// </summary>
        /// <param name="e">AxisLabelEventArgs</param>
        protected internal void OnGetAxisLabel(AxisLabelEventArgs e)
        {
            if (AllowEvents && axisLabelHandler != null)
                axisLabelHandler(this, e);
        }

        /// <summary>
        /// Raises the GetPointLabel event.
        /// Subscribe to the GetPointLabel event to modify how the text for a point label is created.
        /// </summary>
        /// <param name="e">PointLabelEventArgs</param>
        protected internal void OnGetPointLabel(PointLabelEventArgs e)
        {
            if (AllowEvents && pointLabelHandler != null)
                pointLabelHandler(this, e);
        }

        /// <summary>
        /// Raises the PrePaintMarker event.
        /// </summary>
        /// <param name="e">PaintMarkerEventArgs</param>
        protected internal void OnPrePaintMarker(PaintMarkerEventArgs e)
        {
            if (AllowEvents && paintMarkerHandler != null)
                paintMarkerHandler(this, e);
        }

        /// <summary>
        /// Raises the PaintMarker event.
        /// </summary>
        /// <param name="e">PaintMarkerEventArgs</param>
        protected internal void OnPaintMarker(PaintMarkerEventArgs e)
        {
            if (AllowEvents && paintMarkerAfterHandler != null)
                paintMarkerAfterHandler(this, e);
        }

        /// <summary>
        /// Raises the UserScroll event.
        /// </summary>
        /// <param name="e">AxisEventArgs</param>
        protected internal void OnUserScroll(AxisEventArgs e)
        {
            if (AllowEvents && axisHandler != null)
                axisHandler(this, e);
        }

        /// <summary>
        /// Raises the UserZoom event.
        /// </summary>
        /// <param name="e">Empty EventArgs</param>
        protected internal void OnUserZoom(EventArgs e)
        {
            if (AllowEvents && layoutHandler != null)
                layoutHandler(this, e);
        }

        /// <summary>
        /// Raises the UserZooming event.
        /// </summary>
        /// <param name="e">UserZoomingEventArgs</param>
        protected internal void OnUserZooming(UserZoomingEventArgs e)
        {
            if (AllowEvents && userZoomingHandler != null)
                userZoomingHandler(this, e);
        }

        /// <summary>
        /// Raises the InternalCommand event.
        /// </summary>
        /// <param name="e">CommandUIEventArgs</param>
        protected internal void OnInternalCommand(CommandUIEventArgs e)
        {
            if (AllowEvents && commandUiHandler != null)
                commandUiHandler(this, e);
        }

        /// <summary>
        /// Raises the UserCommand event.
        /// </summary>
        /// <param name="e">CommandUIEventArgs</param>
        protected internal void OnUserCommand(CommandUIEventArgs e)
        {
            if (AllowEvents && commandUiAfterHandler != null)
                commandUiAfterHandler(this, e);
        }

        /// <summary>
        /// Raises the ChangedByUser event.
        /// </summary>
        /// <param name="e">ChangedByUserEventArgs</param>
        protected internal void OnChangedByUser(ChangedByUserEventArgs e)
        {
            if (AllowEvents && changedByUserHandler != null)
                changedByUserHandler(this, e);
        }

        /// <summary>
        /// Raises the ConditionalAttributesCallback event.
        /// </summary>
        /// <param name="e">ConditionalAttributesEventArgs</param>
        protected internal void OnConditionalAttributes(ConditionalAttributesEventArgs e)
        {
            if (AllowEvents && conditionalAttributesHandler != null)
                conditionalAttributesHandler(this, e);
        }

        /// <summary>
        /// Raises the AttributesChanged event.
        /// </summary>
        /// <param name="e">empty EventArgs</param>
        protected internal void OnAttributesChanged(EventArgs e)
        {
            if (AllowEvents && attributesChangedHandler != null)
                attributesChangedHandler(this, e);
        }

        #endregion

        #region Code Serialization Helpers

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Colours taken from the ambient (parent) value are not written by the designer, so
            // they keep following the parent.
            return !backColorAmbient.IsFromAmbient;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeForeColor()
        {
            return !foreColorAmbient.IsFromAmbient;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePlotAreaColor()
        {
            return !plotAreaColorAmbient.IsFromAmbient;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetPlotAreaColor()
        {
            // Color.Empty clears the explicit value; ShouldSerializePageColor tests for the same
            // empty value.
            PlotAreaColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBorder()
        {
            // Only a RoundedShadow ImageBorder (the default border) with its default colour is
            // left out; any other border object is always saved.
            return !(frame.Border is ImageBorder border) || border.Type != ImageBorderType.RoundedShadow || border.ShouldSerializeColor();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBorder()
        {
            ((IAdornmentHost)this).OnAdornmentDirty(true, true);
            // The adornment is marked dirty before the default is applied, so the replaced border
            // is redrawn.
            ApplyDefaultBorder();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackground()
        {
            var background = frame.Background as GradientBackground;
            // Only a Vertical gradient (the default background) using both default colours is
            // left out; a null or non-gradient background is always saved.
            return background == null || background.Type != GradientType.Vertical || background.ShouldSerializeColorFrom() || background.ShouldSerializeColorTo();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackground()
        {
            ((IAdornmentHost)this).OnAdornmentDirty(true, true);
            ApplyDefaultBackground();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePageColor()
        {
            return !pageColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetPageColor()
        {
            PageColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSeries()
        {
            // Series are saved only when the chart holds more than one flag set and the
            // NoSeriesSerialization state bit is clear.
            return HasMultiFlags() && (InternalFlag & ChartStateFlags.NoSeriesSerialization) == 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePoint()
        {
            // Per-point attributes are saved only when at least one has been set.
            return pointAttributes != null && pointAttributes.Count != 0;
        }

        #endregion
        
        string[] IContainerX.PaletteNames
        {
            // Palettes are loaded on demand before the names are read, so the getter can do work
            // on first use; the setter does not trigger a load.
            get { LoadPalettes(); return labelNames; }
            set { labelNames = value; }
        }

        LicenseTypes IContainerX.CheckExtension(string extensionName, out string message)
        {
            message = null;
            var values = license.GetExtraValue(extensionName);
            // A missing or empty extra value is the only case that sets a message without also
            // being an expiry.
            if ((values == null) || (values.Length < 1))
            {
                message = string.Format(Culture, "Invalid {0} License", extensionName);
                return LicenseTypes.Invalid;
            }

            try
            {
                char restrictionFlag;

                switch (restrictionFlag = values[0])
                {
                    case 'I':
                    case 'P':
                    case 'R':
                    case 'S':
                    case 'W':
                        // These flags mean an unrestricted licence; 0 is returned as a plain value
                        // with no LicenseTypes bits set.
                        return 0;

                    case 'L':
                        // This flag defers to the main licence check, which may throw or act on
                        // its own; if it returns, the extension counts as valid.
                        ValidateLicense(false, true, true);
                        return 0;

                    case 'B':
                    case 'T':
                        // Index 2 skips the flag character and the separator after it, so the
                        // expected layout is "T,version,days" with an optional trailing field
                        // after the days.
                        int startIndex = 2;
                        int restrictionLength = values.IndexOf(',', startIndex);

                        // If no comma follows the first number, IndexOf returns -1 and Substring
                        // gets a negative length; that throws ArgumentOutOfRangeException and ends
                        // in Invalid, not an exception to the caller.
                        int version = int.Parse(values.Substring(startIndex, restrictionLength - startIndex), CultureInfo.InvariantCulture);
                        startIndex = restrictionLength + 1;

                        restrictionLength = values.IndexOf(',', startIndex);
                        // The days field may be the last one in the string, so a missing closing
                        // comma means it runs to the end.
                        if (restrictionLength == -1)
                            restrictionLength = values.Length;
                        int restrictionValue = int.Parse(values.Substring(startIndex, restrictionLength - startIndex), CultureInfo.InvariantCulture);

                        // The first number after the flag is taken as an offset added to this
                        // constant, and the second as a count of days; the check passes only while
                        // today's OLE Automation date lies inside that closed range.
                        double version2 = version + 37622d;
                        var seconds = DateTime.Now.ToOADate();
                        // Both ends are checked, so a clock set before the start of the range is
                        // treated as expired too, not just one past its end.
                        if (seconds < version2 || seconds > version2 + restrictionValue)
                        {
                            message = string.Format(Culture, "{0} License has expired", extensionName);
                            // An expired trial carries the Trial and Invalid flags as well as
                            // Expired, so callers that test only for Invalid also reject it.
                            return (LicenseTypes.Expired | LicenseTypes.Trial | LicenseTypes.Invalid);
                        }

                        return LicenseTypes.Trial;

                    default:
                        // An unknown flag character is rejected rather than treated as
                        // unrestricted.
                        return LicenseTypes.Invalid;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                return LicenseTypes.Invalid;
            }
            catch (FormatException)
            {
                return LicenseTypes.Invalid;
            }
        }

        void IContainerX.SetDirty()
        {
            // Marking the container dirty is reported as a change made by the user.
            RaiseChangedByUser();
        }

        AttributesBase IContainerX.GetAttributesBase(int series, int point, object tag)
        {
            if (globalAttributes == null)
                return null;

            // Work on a copy so that the layering below never changes the shared global
            // attributes.
            var attributesBase = globalAttributes.Attributes.Clone();
            // Series -1 or point -1 means no specific point, and the cloned global attributes are
            // returned with no palette, series or point layering.
            if (attributesBase != null && series != -1 && point != -1)
            {
                // With a one-series gallery or EachBar set, each point gets its own colour and
                // pattern, so the point index picks the palette entry; otherwise the whole series
                // shares one.
                var eachPrimitive = (globalAttributes.TypeProp & GalleryProp.OneSeries) != 0 || attributesBase.IsFlag(AttributesFlags.EachBar);
                int index = eachPrimitive ? point : series;
                // The index is cast straight to a hatch style, so pattern and colour step through
                // their lists together for each series or point.
                attributesBase.pattern = (HatchStyle)index;
                attributesBase.color = ((IAmbient)this).GetDefaultSeriesColor(index);
                attributesBase.alternateColor = AdornmentRenderer.GetEffectColor(BorderEffect.Opposite, attributesBase.color);
                // Order matters: palette defaults first, then series attributes, then per-point
                // attributes, then conditional ones, so each later layer overrides the earlier.
                Series.ApplyAttributesAt(series, attributesBase);
                Points.ApplyAttributes(series, point, attributesBase);
                if (conditionalAttributes != null)
                    conditionalAttributes.Apply(attributesBase);
            }

            // The tag must be a PointAttributes or null; any other type makes this cast throw. It
            // is applied last, over every other layer.
            var pointAttributes = (PointAttributes)tag;
            if (pointAttributes != null && attributesBase != null)
                pointAttributes.Apply(attributesBase);

            return attributesBase;
        }
    }
}
