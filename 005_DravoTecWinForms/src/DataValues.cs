/*
 * Holds a chart's series-by-point grid of Y, X and YFrom values, keeps the series and point
 * counts, and tracks how much array space is allocated for them. Pending work is kept as bits in
 * one ChartResources flag set. Size changes, random data generation, value fitting and compaction
 * set these bits, and CommitChanges or RandomIfNeeded act on them later. Repaints and all
 * chart-level effects go through the IDataAmbient passed to the constructor; while SuspendUpdate
 * calls outnumber ResumeUpdate calls, those repaints are skipped. Compaction builds a second
 * DataValues whose source points back here, fills it with grouped values, and hands it to the
 * ambient for display until UndoCompact hands this instance back.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.DataProviders;

// ReSharper disable once CheckNamespace
namespace DravoTec.WinForms {
    /// <summary>
    /// Provides access to series values.
    /// Gives easy access to a 2-D array of values.
    /// </summary>
    public sealed class DataValues : IPersistable, IDataEx {
        IDataAmbient ambient;
        /// <summary>
        /// Bit set of ChartResources values that records pending resizes, data origin and option
        /// switches; most methods below test or change it, so the order in which bits are set and
        /// cleared matters.
        /// </summary>
        ChartResources flags;
        int pointCount;
        int seriesCount;
        /// <summary>
        /// Allocated point capacity of the arrays; it is at least pointCount and shrinks back only
        /// through InvalidateAllocation or AdjustSize.
        /// </summary>
        int allocatedPoints;
        int allocatedSeries;
        /// <summary>
        /// Growth unit for point capacity, fixed at 128 by the constructor; it is also the slack
        /// threshold InvalidateAllocation uses before it trims.
        /// </summary>
        int allocationBlock;
        RandomFlags pendingRandomFlags;
        string randomDataFile;
        IDataArrayEx yValues;
        IDataArrayEx yFromValues;
        IDataArrayEx xValues;
        RealTimeSettings realTime;
        /// <summary>
        /// Step used for compaction; zero means not compacted, and needsCompact marks that the step
        /// still has to be applied.
        /// </summary>
        double compactedBy;
        bool needsCompact;
        /// <summary>
        /// On a compacted copy, source is the instance whose points it groups; on the original,
        /// compacted is that copy.
        /// </summary>
        DataValues source;
        DataValues compacted;
        /// <summary>
        /// Count of SuspendUpdate calls not yet matched by ResumeUpdate; while it is above zero,
        /// RequestRepaint and FitNewValue do nothing.
        /// </summary>
        int lockCount;

        /// <summary>
        /// Fallbacks that UpdateBuffers uses when it is asked to generate data with no series or
        /// points yet.
        /// </summary>
        internal const int MinSeriesCount = 3;
        internal const int DefaultPointCount = 10;

        /// <summary>
        /// Constant value that is treated as a hidden value.
        /// </summary>
        public const double Hidden = 1e+108;

        /// <summary>
        /// Starts empty, with no series, no points and no allocation; the three arrays are created
        /// up front so later code can read HasData on each one without checking for null.
        /// </summary>
        internal DataValues(IDataAmbient ambient) {
            this.ambient = ambient;
            this.allocationBlock = 128;
            yValues = new DataArray(this, false);
            xValues = new DataArray(this, true);
            yFromValues = new DataArray(this, false);
            this.realTime = new RealTimeSettings(this);
            this.flags = ChartResources.o;
        }

        /// <summary>
        /// Reads or writes the counts, the arrays, the real-time settings and the compaction step
        /// under fixed keys. Flags must come first: when loading, HasRealData reads the flags that
        /// were just read, and the allocation defaults fall back to the counts read before them.
        /// </summary>
        void IPersistable.Serialize(bool serializing, IPersistBase iPersist) {
            flags = (ChartResources)iPersist.Serialize("Flags", flags, ChartResources.o);
            iPersist.Serialize("Point", ref this.pointCount, 0);
            iPersist.Serialize("Series", ref this.seriesCount, 0);
            iPersist.Serialize("PointAllocated", ref this.allocatedPoints, pointCount);
            iPersist.Serialize("SeriesAllocated", ref this.allocatedSeries, seriesCount);
            // Arrays are persisted only for real data; when a load has none, bit b is cleared so
            // the data can be generated again later.
            if (HasRealData) {
                yValues = (IDataArrayEx)iPersist.Serialize("Y", yValues, (string)null, ObjFlags.None);
                xValues = (IDataArrayEx)iPersist.Serialize("X", xValues, (string)null, ObjFlags.None);
                yFromValues = (IDataArrayEx)iPersist.Serialize("YFrom", yFromValues, (string)null, ObjFlags.None);
            }
            else if (!serializing)
                flags &= ~ChartResources.b;
            realTime = (RealTimeSettings)iPersist.Serialize("RealTime", realTime, "RealTimeSettings", ObjFlags.None);
            iPersist.Serialize("CompactedBy", ref compactedBy, 0.0);
            // After a load, the new array and real-time objects are pointed back at this owner,
            // and a stored compaction step is only marked as pending, so CommitChanges applies it
            // later.
            if (!serializing) {
                yValues.Data = this;
                xValues.Data = this;
                yFromValues.Data = this;
                if (realTime != null)
                    realTime.SetData(this);
                if (compactedBy != 0)
                    this.needsCompact = true;
                flags &= ~ChartResources.g;
            }
        }

        /// <summary>
        /// Returns an empty instance with the same ambient, flags b and c set, and bit n carried
        /// over from this instance; Compact uses it as the target for grouped values.
        /// </summary>
        internal DataValues CreateCopy() {
            DataValues copy = new DataValues(this.ambient);
            copy.flags = ChartResources.b | ChartResources.c | (flags & ChartResources.n);
            return copy;
        }

        /// <summary>
        /// Used by most internal changes so that repaint requests are dropped while updates are
        /// suspended.
        /// </summary>
        internal void RequestRepaint(RepaintFlags repaintFlags) {
            if (lockCount == 0)
                ambient.Repaint(repaintFlags);
        }

        internal IDataAmbient Ambient {
            get { return this.ambient; }
        }

        internal string RandomDataFile {
            get { return randomDataFile; }
            // In design mode, changing the file clears b and c, so the next RandomIfNeeded loads
            // data from the new file or generates it again.
            set {
                randomDataFile = value;
                if (Ambient.DesignMode) {
                    flags &= ~(ChartResources.b | ChartResources.c);
                    this.RequestRepaint(RepaintFlags.VolumeChanged | RepaintFlags.DataChanged | RepaintFlags.Points);
                }
            }
        }

        internal bool HasRealData {
            get { return (flags & ChartResources.c) != 0; }
        }

        /// <summary>
        /// Same as ApplyRandomSize with both sizes zero, which keeps the current counts.
        /// </summary>
        internal void Randomize(RandomFlags randomFlags) {
            this.ApplyRandomSize(0, 0, randomFlags);
        }

        /// <summary>
        /// Does nothing once real data is present. Otherwise it sets g, so RandomIfNeeded will
        /// produce data, and applies any positive sizes. The Series and Points setters always set
        /// c, so c is cleared again afterwards to keep the data marked as not real.
        /// </summary>
        internal void ApplyRandomSize(int series, int points, RandomFlags randomFlags) {
            if ((flags & ChartResources.c) != 0)
                return;
            flags |= ChartResources.g;
            if (series > 0)
                this.Series = series;
            if (points > 0)
                this.Points = points;
            flags &= ~ChartResources.c;
            pendingRandomFlags |= randomFlags;
            this.RequestRepaint(RepaintFlags.VolumeChanged | RepaintFlags.DataChanged | RepaintFlags.Points);
        }

        /// <summary>
        /// Exact comparison works because the marker is only ever stored as this exact constant.
        /// </summary>
        internal static bool IsHidden(double value) {
            return value == Hidden;
        }

        internal static double ZeroIfHidden(double val) {
            if (!IsHidden(val))
                return val;
            return 0;
        }

        internal RealTimeSettings RealTime {
            get { return this.realTime; }
        }

        /// <summary>
        /// Writes tab-separated text. An optional header row of series labels comes first, then one
        /// row per point, with the point label first when a values legend exists. When X is
        /// written, each series takes two columns, X then Y. For example, with 2 series a row reads
        /// label, x0, y0, x1, y1. Hidden values leave an empty cell but keep their tab, so the
        /// columns stay aligned.
        /// </summary>
        internal void WriteValues(Stream stream, Encoding encoding, bool includeXValues) {
            TextWriter writer = new StreamWriter(stream, encoding);
            ILabelCollection seriesLegend = this.ambient.GetSeriesAttributes(this);
            ILabelCollection valuesLegend = this.ambient.GetValuesLegend(this, false);
            bool hasSeriesLegend = seriesLegend != null && seriesLegend.Count != 0;
            bool hasValuesLegend = valuesLegend != null && valuesLegend.Count != 0;
            bool writeX = includeXValues && this.xValues.HasData;
            if (hasSeriesLegend) {
                // A leading tab leaves the point-label column empty in the header.
                if (hasValuesLegend)
                    writer.Write('\t');
                for (int currentSeries = 0; currentSeries < this.seriesCount; currentSeries++) {
                    // This tab leaves an empty header cell above the series' X column, so the
                    // label sits over its Y column.
                    if (writeX)
                        writer.Write('\t');
                    writer.Write(seriesLegend[currentSeries]);
                    if (currentSeries + 1 < this.seriesCount)
                        writer.Write('\t');
                }
                writer.WriteLine();
            }
            for (int currentPoint = 0; currentPoint < pointCount; currentPoint++) {
                if (hasValuesLegend) {
                    writer.Write(valuesLegend[currentPoint]);
                    writer.Write('\t');
                }
                for (int currentSeries = 0; currentSeries < this.seriesCount; currentSeries++) {
                    AxisX axisX;
                    AxisY axisY;
                    this.ambient.GetSeriesAxes(currentSeries, out axisX, out axisY);
                    double value;
                    if (writeX) {
                        value = this.xValues[currentSeries, currentPoint];
                        if (!IsHidden(value))
                            writer.Write(axisX.GetActiveFormat().FormatNumber(value));
                        writer.Write('\t');
                    }
                    value = this.yValues[currentSeries, currentPoint];
                    if (!IsHidden(value))
                        writer.Write(axisY.GetActiveFormat().FormatNumber(value));
                    if (currentSeries + 1 < this.seriesCount)
                        writer.Write('\t');
                }
                writer.WriteLine();
            }
            // The writer is only flushed here, never closed, so the caller's stream remains usable
            // after the call.
            writer.Flush();
        }

        /// <summary>
        /// Grows the counts toward the requested sizes and never shrinks them. Series capacity
        /// grows to exactly the new count. Point capacity grows only when the new count goes beyond
        /// it; with incremental growth and a block of 128, a request for 300 points gives
        /// (300/128+1)*128 = 384. Buffers are resized only when some capacity grew.
        /// </summary>
        private void ReallocatePoints(int newSeries, int newPoints) {
            bool reallocate = false;
            if (newSeries > this.seriesCount) {
                this.seriesCount = newSeries;
                this.allocatedSeries = newSeries;
                this.flags |= ChartResources.j;
                reallocate = true;
            }
            if (newPoints > this.pointCount) {
                if (newPoints > allocatedPoints) {
                    // Aggressive mode doubles the current capacity once past one block, or takes the
                    // requested size when doubling falls short, otherwise takes one full block. For
                    // example, with a block of 128 and 200 allocated, asking for 300 gives 400.
                    if (AggressiveAllocation) {
                        if (newPoints > allocationBlock)
                            allocatedPoints = Math.Max(allocatedPoints * 2, newPoints);
                        else
                            allocatedPoints = allocationBlock;
                    }
                    else
                        allocatedPoints = (newPoints / allocationBlock + 1) * allocationBlock;
                    reallocate = true;
                }
                this.pointCount = newPoints;
                this.flags |= ChartResources.j;
            }
            if (reallocate)
                this.InvalidateBuffers();
        }

        /// <summary>
        /// Trims capacity to the exact counts once unused space reaches a full block, for example
        /// 384 allocated with 200 used leaves 184 spare, so capacity becomes 200. It is skipped
        /// while a real-time buffer sets the size.
        /// </summary>
        private void InvalidateAllocation() {
            if (this.HasRealTimeBuffer)
                return;
            if (allocatedPoints - pointCount >= allocationBlock) {
                allocatedPoints = pointCount;
                allocatedSeries = seriesCount;
                this.InvalidateBuffers();
            }
        }

        /// <summary>
        /// Only arrays that already hold data are resized, so an unused X or YFrom array stays
        /// empty. The real-time position is reset because the old indexes no longer match the new
        /// layout.
        /// </summary>
        private void InvalidateBuffers() {
            bool initializeHidden = InitializeHidden;
            if (yValues.HasData)
                yValues.SetSize(allocatedSeries, allocatedPoints, initializeHidden);
            if (xValues.HasData)
                xValues.SetSize(allocatedSeries, allocatedPoints, initializeHidden);
            if (yFromValues.HasData)
                yFromValues.SetSize(allocatedSeries, allocatedPoints, initializeHidden);
            realTime.Reset();
        }

        private bool HasRealTimeBuffer {
            get { return realTime.BufferSize != 0; }
        }

        private bool HasRealTimeLoop {
            get { return realTime.Mode == RealTimeMode.Loop; }
        }

        /// <summary>
        /// Maps a logical point to its slot in the real-time buffer when one exists; otherwise the
        /// index is used as given.
        /// </summary>
        private int GetRealIdx(int point, bool loop) {
            if (HasRealTimeBuffer)
                return realTime.GetBufferIndex(point, loop);
            return point;
        }

        /// <summary>
        /// Counts of zero or less fall back to the current counts, then to 3 series and 10 points.
        /// Generated values come from a CrossTabDataProvider, or from the text file when one is
        /// set. Missing-file and access errors are caught and ignored, and c is cleared either way.
        /// </summary>
        private void UpdateBuffers(int series, int points) {
            if (series <= 0)
                series = seriesCount > 0 ? seriesCount : MinSeriesCount;
            if (points <= 0)
                points = pointCount > 0 ? pointCount : DefaultPointCount;
            IDataProvider provider;
            if (string.IsNullOrEmpty(randomDataFile))
                provider = new CrossTabDataProvider(ambient, series, points, ambient.CurrentDataSourceColumns);
            else
                provider = new TextProvider(randomDataFile);
            try {
                this.ambient.ReadFromDataProvider(provider);
            }
            catch (DirectoryNotFoundException) {
            }
            catch (FileNotFoundException) {
            }
            catch (UnauthorizedAccessException) {
            }
            catch (System.Security.SecurityException) {
            }
            this.flags &= ~ChartResources.c;
        }

        SeriesAttributesCollection IData.GetSeriesAttributes() {
            return ambient.GetSeriesAttributes(this);
        }

        ILabelCollection IData.GetValuesLegend(bool group) {
            return ambient.GetValuesLegend(this, group);
        }

        int IData.GetPointIndex(int logicalPoint) {
            return this.GetRealIdx(logicalPoint, HasRealTimeLoop);
        }

        /// <summary>
        /// Buffer mapping applies while real-time values are being added as well as when a buffer
        /// is present.
        /// </summary>
        int IData.GetPointIndexFromOffset(int offsetedPoint) {
            if (realTime.AddingValues || HasRealTimeBuffer)
                return realTime.GetBufferIndex(offsetedPoint);
            return offsetedPoint;
        }

        /// <summary>
        /// Returns the total magnitude at a point, with hidden values counted as zero. For example,
        /// values 4, -1 and a hidden one give a positive sum of 4, a negative sum of -1, and a
        /// result of 5.
        /// </summary>
        double IData.GetPointTotal(int point, out double dTotalPos, out double dTotalNeg) {
            double value, total;
            dTotalPos = dTotalNeg = 0;
            int serie;
            for (serie = 0; serie < this.seriesCount; serie++) {
                value = ZeroIfHidden(yValues[serie, point]);
                if (value > 0)
                    dTotalPos += value;
                else
                    dTotalNeg += value;
            }
            total = dTotalPos - dTotalNeg;
            return total;
        }

        /// <summary>
        /// Series -1 covers all series. The result is the largest positive-minus-negative span of
        /// any one series. dmax and dmin report the largest positive sum and the smallest negative
        /// sum; both start at zero, so dmax is never below 0 and dmin never above 0. For example, a
        /// series of 3, -2 and a hidden value gives a span of 5.
        /// </summary>
        double IData.GetSeriesTotal(int series, out double dmax, out double dmin) {
            int fromSeries, toSeries;
            if (series == -1) {
                fromSeries = 0;
                toSeries = seriesCount - 1;
            }
            else {
                fromSeries = toSeries = series;
            }
            double total = 0;
            dmin = dmax = 0;
            for (int serie = fromSeries; serie <= toSeries; serie++) {
                double positive = 0, negative = 0;
                for (int point = 0; point < pointCount; point++) {
                    double value = ZeroIfHidden(yValues[serie, point]);
                    if (value > 0)
                        positive += value;
                    else
                        negative += value;
                }
                double range = positive - negative;
                dmax = Math.Max(dmax, positive);
                dmin = Math.Min(dmin, negative);
                total = Math.Max(total, range);
            }
            return total;
        }

        /// <summary>
        /// A point counts as hidden if its Y is hidden, or if X holds data and its X is hidden.
        /// </summary>
        bool IData.IsHidden(int serie, int p) {
            if (IsHidden(this.yValues[serie, p]))
                return true;
            if (!this.xValues.HasData)
                return false;
            return IsHidden(this.xValues[serie, p]);
        }

        /// <summary>
        /// Calls must be paired with ResumeUpdate; the count is not checked against going negative.
        /// </summary>
        void IData.SuspendUpdate() {
            ++this.lockCount;
        }

        void IData.ResumeUpdate() {
            --this.lockCount;
        }

        /// <summary>
        /// Called by an array when a write lands outside its current size. It marks the data as
        /// real and changed and clears f and g, so random generation no longer replaces it.
        /// </summary>
        void IDataEx.AdjustSize(IDataArrayEx array, int series, int point) {
            this.flags |= (ChartResources.b | ChartResources.c | ChartResources.i);
            this.flags &= ~(ChartResources.f | ChartResources.g);
            this.AdjustSize(array, series, point);
        }

        /// <summary>
        /// Pending Series or Points changes (bits d and e) first set the capacity to the exact
        /// counts, or to the real-time buffer size, and mark every array for resizing. A write past
        /// the counts then grows them through ReallocatePoints, which resizes the arrays itself, so
        /// the full resize is cancelled. The target array is always resized to the final capacity.
        /// </summary>
        private void AdjustSize(IDataArrayEx array, int series, int point) {
            bool resizeAll = false, changed = false;
            if ((flags & (ChartResources.d | ChartResources.e)) != 0) {
                if (this.HasRealTimeBuffer)
                    allocatedPoints = this.realTime.BufferSize;
                else
                    allocatedPoints = pointCount;
                allocatedSeries = seriesCount;
                this.flags |= ChartResources.j;
                this.flags &= ~(ChartResources.d | ChartResources.e);
                resizeAll = true;
                changed = true;
            }
            // With a real-time buffer the size is fixed, so writes beyond the counts do not grow
            // it.
            if (!this.HasRealTimeBuffer && (series >= seriesCount || point >= pointCount)) {
                this.ReallocatePoints(series + 1, point + 1);
                resizeAll = false;
                changed = true;
            }
            array.SetSize(allocatedSeries, allocatedPoints, this.InitializeHidden);
            if (resizeAll)
                this.InvalidateBuffers();
            if (changed)
                this.RequestRepaint(RepaintFlags.AxesRecalculate | RepaintFlags.ScaleRecalculate | RepaintFlags.Points);
            // Any size change on compacted data means the grouped copy must be rebuilt on the next
            // commit.
            if (this.compactedBy != 0)
                this.needsCompact = true;
        }

        /// <summary>
        /// Asks the ambient whether the new value forced the axis to change. If it did, bit h is
        /// set, so CommitChanges later realigns the axes scale.
        /// </summary>
        void IDataEx.FitNewValue(int serie, int point, bool xValue, double value) {
            if (lockCount != 0)
                return;
            AxisX axisX;
            AxisY axisY;
            this.ambient.GetSeriesAxes(serie, out axisX, out axisY);
            Axis axis = xValue ? axisX : (Axis)axisY;
            bool bAdjusted = this.ambient.FitNewValue(axis, serie, point, value);
            // bAdjusted signifies the axis had to be recalculated to fit the new value
            if (bAdjusted) {
                this.flags |= ChartResources.h;
                this.RequestRepaint(RepaintFlags.AxesRecalculate | RepaintFlags.ScaleRecalculate | RepaintFlags.Points);
            }
            else
                this.RequestRepaint(RepaintFlags.ScaleRecalculate | RepaintFlags.Points);
        }

        // data update

        int IData.RealTimeDataOffset {
            get { return this.realTime.DataOffset; }
        }

        int IData.RealTimeLabelOffset {
            get { return this.realTime.LabelOffset; }
        }

        int IData.RealTimeHeadPosition {
            get { return this.realTime.BufferHead; }
        }

        /// <summary>
        /// When b or f is set, data is regenerated only if c is clear and g is set; when neither is
        /// set, it is always regenerated. Clearing g and setting b before regenerating keeps it
        /// from running again until ApplyRandomSize sets g.
        /// </summary>
        void IDataEx.RandomIfNeeded(RandomFlags randomFlags) {
            if ((flags & (ChartResources.b | ChartResources.f)) != 0) {
                if ((flags & ChartResources.c) != 0)
                    return;
                if ((flags & ChartResources.g) == 0)
                    return;
            }
            flags &= ~ChartResources.g;
            flags |= ChartResources.b;
            pendingRandomFlags = RandomFlags.None;
            this.UpdateBuffers(this.seriesCount, this.pointCount);
        }

        /// <summary>
        /// All three arrays are reordered together so that X, Y and YFrom for a series stay
        /// aligned.
        /// </summary>
        void IDataEx.ReorderSeries(int[] order) {
            this.yValues.ReorderSeries(order);
            this.xValues.ReorderSeries(order);
            this.yFromValues.ReorderSeries(order);
        }

        void IDataEx.ShiftData(int series) {
            yValues.ShiftData(series);
            xValues.ShiftData(series);
            yFromValues.ShiftData(series);
        }

        IDataEx IDataEx.CompactedData {
            get { return compacted; }
        }

        /// <summary>
        /// Running stacked totals for one Y axis at a single point, used only by RecalculateScale.
        /// </summary>
        private class StackSums {
            public double Positive;
            public double Negative;
        }

        // external API

        /// <summary>
        /// Gets or sets the number of series. Clearing the data resets the value to zero.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Series {
            get {
                return seriesCount;
            }
            // Even an unchanged value sets c, which marks the data as real and stops random
            // regeneration. Bits d and i set on a change are applied by CommitChanges.
            set {
                if (seriesCount != value) {
                    seriesCount = value;
                    flags |= (ChartResources.d | ChartResources.i);
                    RequestRepaint(RepaintFlags.AxesRecalculate | RepaintFlags.Points);
                }
                flags |= ChartResources.c;
            }
        }

        /// <summary>
        /// Gets or sets the number of values per-series. Clearing the data resets the value to zero.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Points {
            get {
                return pointCount;
            }
            // Works the same way as Series, using bit e in place of d.
            set {
                if (pointCount != value) {
                    pointCount = value;
                    flags |= (ChartResources.e | ChartResources.i);
                    RequestRepaint(RepaintFlags.AxesRecalculate | RepaintFlags.Points);
                }
                flags |= ChartResources.c;
            }
        }

        /// <summary>
        /// Gets the values array.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDataArray Y {
            get { return yValues; }
        }

        /// <summary>
        /// Gets the X values array.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDataArray X {
            get { return xValues; }
        }

        /// <summary>
        /// Gets the YFrom values array.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDataArray YFrom {
            get { return yFromValues; }
        }

        /// <summary>
        /// Gets or sets a value from the values array.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double this[int series, int point] {
            // Reads and writes go straight to the Y array; size bookkeeping happens through its
            // AdjustSize callback.
            get {
                return yValues[series, point];
            }
            set {
                yValues[series, point] = value;
            }
        }

        /// <summary>
        /// Gets the values legend.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LabelCollection Labels {
            get { return (LabelCollection)ambient.GetValuesLegend(this, false); }
        }

        /// <summary>
        /// Indicates if the uninitialized values are initialized as hidden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InitializeHidden {
            // Read at each resize in InvalidateBuffers and AdjustSize, so a change affects only
            // cells created later.
            get { return (flags & ChartResources.k) != 0; }
            set { if (value)
                    flags |= ChartResources.k;
                else
                    flags &= ~ChartResources.k;
            }
        }

        /// <summary>
        /// Indicates if the hidden values are interpolated.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InterpolateHidden {
            get { return (flags & ChartResources.m) != 0; }
            set {
                if (value)
                    flags |= ChartResources.m;
                else
                    flags &= ~ChartResources.m;
                RequestRepaint(RepaintFlags.Points);
            }
        }

        /// <summary>
        /// Indicates if internal buffers grow exponentially or incrementally.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AggressiveAllocation {
            // Read only by ReallocatePoints; switching it changes later growth and does not resize
            // anything now.
            get { return (flags & ChartResources.l) != 0; }
            set {
                if (value)
                    flags |= ChartResources.l;
                else
                    flags &= ~ChartResources.l;
            }
        }

        /// <summary>
        /// Tells if the chart contains compacted data.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Compacted {
            get { return compactedBy != 0; }
        }

        /// <summary>
        /// Gets the value of the compactization rate, whether any was applied or not.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double CompactedBy {
            get { return compactedBy; }
            // Only records the step and marks the change; the grouped data is built when
            // CommitChanges runs.
            set {
                compactedBy = value;
                this.needsCompact = true;
                flags |= ChartResources.i;
                this.RequestRepaint(RepaintFlags.DataChanged | RepaintFlags.AxesRecalculate | RepaintFlags.Points);
            }
        }

        /// <summary>
        /// Commits the changes applied bypassing the standard API (eg: accessing .Y, .X).
        /// </summary>
        public bool CommitChanges() {
            // Returns false when nothing is pending (bit i clear). A pending compaction is applied
            // on its own and returns at once, skipping the steps below.
            if ((flags & ChartResources.i) == 0)
                return false;

            if (this.needsCompact) {
                this.Compact(this.compactedBy);
                return true;
            }

            // The last valid indexes are passed, so AdjustSize resizes to the pending counts
            // without growing them.
            if ((flags & (ChartResources.d | ChartResources.e)) != 0)
                this.AdjustSize(yValues, seriesCount - 1, pointCount - 1);

            // AdjustSize has already cleared d and e but sets j, so a pending resize still leads
            // to a recalculation here.
            bool needRecalculate = (flags & (ChartResources.d | ChartResources.e | ChartResources.j)) != 0;
            bool needRealign = (flags & ChartResources.h) != 0;
            flags &= ~(ChartResources.h | ChartResources.i | ChartResources.j);

            if (needRecalculate) {
                ambient.DataSizeChanged(this);
                this.InvalidateAllocation();
            }
            if (needRealign)
                ambient.AdjustAxesScale();
            ambient.DataChanged(this);
            return true;
        }

        /// <summary>
        /// Sets the compactization rate to apply a step to the data.
        /// </summary>
        /// <param name="step">The amount of time between two consecutive data points.</param>
        public void Compact(double step) {
            // A step of zero undoes compaction.
            if (step == 0) {
                this.UndoCompact();
                return;
            }
            ((IDataEx)this).RandomIfNeeded(RandomFlags.None);
            this.compactedBy = step;
            this.needsCompact = false;
            // On the original there is no source: it builds a copy that points back here, compacts
            // the copy, and makes the copy the displayed data.
            if (this.source == null) {
                this.ambient.UpdateScaleInfo(null, false, Rectangle.Empty);
                this.compacted = this.CreateCopy();
                this.compacted.source = this;
                this.compacted.Compact(step);
                this.ambient.SetData(this.compacted);
                this.ambient.DataChanged(this);
                return;
            }

            // The code below runs on the copy and reads the original's points. The X range starts
            // at the first X value, or at the axis minimum when X is empty, and spans one unit per
            // source point.
            int sourcePoints = this.source.Points;
            Axis xDestAxis = this.ambient.GlobalAttributes.axisX;
            double startValue = this.xValues.HasData ? this.xValues[0, 0] : xDestAxis.Min;
            // A start of double.MaxValue is treated as 0.
            if (startValue == double.MaxValue)
                startValue = 0;
            double endValue = startValue + sourcePoints;
            bool adjusted = false;
            double carry = 0;
            AxisLayoutInfo layout = xDestAxis.CreateLabelFormatter(Ambient.ScaleInfo, this.source);
            double interval = layout.ComputeFirstTick(startValue, startValue, step, ref adjusted);

            int count = 0;
            double position = startValue;
            int consumed = 0;
            // First pass: walks the tick intervals only to count output points, so Points can be
            // set before any values are written.
            while (consumed < sourcePoints - 1) {
                if (interval > 0) {
                    consumed += (int)interval;
                    position += interval;
                    count++;
                }
                interval = layout.ComputeTickMark(position, endValue, out adjusted, out adjusted, ref carry);
            }

            position = startValue;
            carry = 0;
            int groupStart = 0;
            int point = 0;
            interval = layout.ComputeFirstTick(startValue, startValue, step, ref adjusted);
            this.Series = this.source.Series;
            this.Points = count;
            bool hasX = this.source.xValues.HasData;
            if (hasX)
                xDestAxis.Step = step;
            CompactFormulaHandler xFormula = this.source.xValues.CompactFormula;
            CompactFormulaHandler yFormula = this.source.yValues.CompactFormula;

            // Second pass: repeats the same tick walk and fills one output point for each positive
            // interval. Without X, a width of 5 groups source points 0-4, then 5-9. With X, the
            // groups are 0-5, then 6-10, because each later group starts one past its shared
            // boundary. The last index is capped at the last source point.
            while (point < count) {
                if (interval > 0) {
                    int start = groupStart;
                    position += interval;
                    for (int serie = 0; serie < seriesCount; serie++) {
                        int width = (int)interval;
                        int first = start;
                        if (hasX && first > 0)
                            first++;
                        int last = start + width;
                        if (!hasX)
                            last--;
                        last = Math.Min(last, sourcePoints - 1);
                        this.yValues[serie, point] = yFormula(this.source.Y, serie, first, last);
                        // When X is shared, only series 0 gets an X value.
                        if (hasX && (serie == 0 || !this.xValues.Shared))
                            this.xValues[serie, point] = xFormula(this.source.X, serie, first, last);
                        groupStart = start + width;
                    }
                    point++;
                }
                interval = layout.ComputeTickMark(position, endValue, out adjusted, out adjusted, ref carry);
            }
            this.RequestRepaint(RepaintFlags.Compact | RepaintFlags.VolumeChanged | RepaintFlags.DataChanged | RepaintFlags.Points);
        }

        /// <summary>
        /// Undoes the compactization, and resets to the original values.
        /// </summary>
        public void UndoCompact() {
            // Shows this instance again; the compacted copy stays referenced but is no longer
            // shown.
            this.ambient.SetData(this);
            needsCompact = false;
            compactedBy = 0;
            ambient.GlobalAttributes.axisX.Step = 0;
            this.ambient.DataChanged(this);
            this.RequestRepaint(RepaintFlags.Compact | RepaintFlags.VolumeChanged | RepaintFlags.DataChanged | RepaintFlags.Points);
        }

        /// <summary>
        /// Recalculates axes scales based on current data.
        /// </summary>
        public void RecalculateScale() {
            // Three cases: accumulated-scale galleries take the Y range from GetSeriesTotal; 100%
            // stacking sets a fixed range; all others include every visible value in its axes.
            // Only axes with AutoScale are changed.
            if (!this.yValues.HasData)
                return;
            if ((this.ambient.ScaleInfo.m_dwTypeProp & GalleryProp.AcumScale) != 0) {
                Axis axis = this.ambient.GlobalAttributes.axisY;
                if (!axis.AutoScale)
                    return;
                double max, min;
                ((IData)this).GetSeriesTotal(-1, out max, out min);
                axis.Min = min;
                axis.Max = max;
                axis.AutoScale = true;
                return;
            }

            Stacked stacked;
            if ((this.ambient.GlobalAttributes.typeProp & GalleryProp.Stacked) != 0)
                stacked = this.ambient.GlobalAttributes.stacked;
            else
                stacked = Stacked.No;

            if (stacked == Stacked.Stacked100) {
                Axis y = this.ambient.GlobalAttributes.axisY;
                if (!y.AutoScale)
                    return;
                // The top is 1 when labels use a percentage format and 100 otherwise; the bottom
                // goes to its negative only when the axis minimum is already below zero.
                double max = (y.LabelsFormat.Format == AxisFormat.Percentage) ? 1 : 100;
                y.Min = (y.Min < 0) ? -max : 0;
                y.Max = max;
                y.AutoScale = true;
                return;
            }

            this.ambient.ResetAxesScale();
            // Sums are kept per Y axis and reset at each point, so stacked series build up column
            // by column. Each running sum is included, so the scale covers the top of every stack.
            Dictionary<AxisY, StackSums> cums = new Dictionary<AxisY, StackSums>();
            for (int point = 0; point < pointCount; point++) {
                cums.Clear();
                for (int serie = 0; serie < seriesCount; serie++) {
                    if (!this.ambient.IsSeriesVisible(serie))
                        continue;
                    AxisX x;
                    AxisY y;
                    this.ambient.GetSeriesAxes(serie, out x, out y);
                    double val = this.yValues[serie, point];
                    if (y.AutoScale && !IsHidden(val)) {
                        StackSums sums;
                        if (this.ambient.IsSeriesStacked(serie)) {
                            cums.TryGetValue(y, out sums);
                            if (sums == null) {
                                sums = new StackSums();
                                cums[y] = sums;
                            }
                            if (val >= 0) {
                                sums.Negative += val;
                                y.IncludeValue(sums.Negative);
                            }
                            else {
                                sums.Positive += val;
                                y.IncludeValue(sums.Positive);
                            }
                        }
                        else {
                            // A non-stacked series replaces its axis entry with its own value, so
                            // a stacked series after it on the same axis stacks on top of that
                            // value.
                            cums[y] = sums = new StackSums();
                            if (val >= 0)
                                sums.Negative = val;
                            else
                                sums.Positive = val;
                            y.IncludeValue(val);
                            if (this.yFromValues.HasData)
                                y.IncludeValue(this.yFromValues[serie, point]);
                        }
                    }
                    // X values are included for every visible series, whatever the Y axis
                    // AutoScale setting.
                    if (this.xValues.HasData)
                        x.IncludeValue(this.xValues[serie, point]);
                }
            }
            this.ambient.AdjustAxesScale();
        }

        /// <summary>
        /// Clears the entire chart.
        /// </summary>
        public void Clear() {
            // Setting f and clearing b and c leaves random generation waiting until g is set. This
            // calls ambient.Repaint directly, so it repaints even while updates are suspended.
            flags |= ChartResources.f;
            yValues.Clear();
            xValues.Clear();
            yFromValues.Clear();
            realTime.Reset();
            seriesCount = pointCount = 0;
            flags &= ~(ChartResources.b | ChartResources.c);
            this.ambient.ResetAxesScale();
            ambient.Repaint(RepaintFlags.DataChanged);
        }

        /// <summary>
        /// Removes the given series from the chart.
        /// </summary>
        /// <param name="seriesIndex">The zero based series index to remove.</param>
        public void RemoveSeries(int seriesIndex) {
            // Only an index above the range is rejected. The ambient also drops the series'
            // attributes, and the repaint goes straight to the ambient, even while updates are
            // suspended.
            if (seriesIndex >= seriesCount)
                throw new ArgumentOutOfRangeException("seriesIndex");
            this.seriesCount--;
            this.yValues.RemoveSeries(seriesIndex);
            this.xValues.RemoveSeries(seriesIndex);
            this.yFromValues.RemoveSeries(seriesIndex);
            this.ambient.RemoveSeriesAttributes(seriesIndex);
            ambient.Repaint(RepaintFlags.VolumeChanged | RepaintFlags.DataChanged | RepaintFlags.Points);
        }
    }
}
