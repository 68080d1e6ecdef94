/*
 * Plots a mission's temperature and humidity logs on a ZedGraph control and tracks a time window
 * marked by two vertical cursors. The constructor sets up the axes, the two cursors and a shaded
 * box between them, then hooks the cursor-edit and zoom events. Assigning Data redraws the curves
 * through Show and raises DataChanged and SelectedDataChanged. Changing TemperatureUnits or
 * LimitStatsToCursorRange redraws and raises SelectedDataChanged. Listeners read the window
 * through GetSelectedRange, which turns the cursors' axis-fraction positions into dates on the
 * current x scale, so dragging a cursor or zooming both change the reported range.
 */
using ButtonInterface;
using ZENVAREL;
using System;
using System.Drawing;
using System.Linq;
using ZedGraph;

namespace RapidButton.UI {
    /// <summary>
    /// Manages ZedGraph control for temperature and humidity logs.
    /// </summary>
    public class GraphUIManager {
        /// <summary>
        /// Raised only from the Data setter, when a different mission object is assigned, including
        /// null.
        /// </summary>
        public event EventHandler<SelectedMissionChangedEventArgs> DataChanged;
        /// <summary>
        /// Raised whenever the selected date range, or what it is computed from, may have changed:
        /// new data, a unit change, a cursor-mode change, a cursor edit or a zoom.
        /// </summary>
        public event EventHandler<SelectedMissionDataChangedEventArgs> SelectedDataChanged;

        private readonly ZedGraphControl m_zgGraph;
        private bool m_bLimitStatsToCursorRange = false;
        /// <summary>
        /// Display unit for temperature. It is read while curves are built, so it must already hold
        /// the new value when Show runs, which the setter ensures.
        /// </summary>
        private ChannelUnits m_TemperatureUnits;

        /// <summary>
        /// Translucent box drawn between the two cursors. Its X and Width are kept in axis
        /// fractions and are updated by UpdateStats.
        /// </summary>
        private BoxObj m_CursorShade;

        /// <summary>
        /// The Data setter compares against this reference, and only a different instance triggers
        /// a redraw.
        /// </summary>
        private MissionData m_CurrentData = null;

        public GraphUIManager(ZedGraphControl zgGraph) {
            m_zgGraph = zgGraph ?? throw new ArgumentNullException(nameof(zgGraph));
            m_zgGraph.GraphPane.Title.IsVisible = false;
            m_zgGraph.GraphPane.Legend.IsVisible = false;

            {
                XAxis xAxis = m_zgGraph.GraphPane.XAxis;
                xAxis.Title.Text = "Time";
                // Date axis: the x values are XDate numbers built from local times in the
                // Add*LogToPlot methods.
                xAxis.Type = AxisType.Date;
                xAxis.MajorGrid.Color = Color.LightGray;
                xAxis.MajorGrid.PenWidth = 1.0f;
                xAxis.MajorGrid.IsVisible = true;
            }
            {
                YAxis yAxis = m_zgGraph.GraphPane.YAxis;
                yAxis.Title.Text = "Temperature";
                yAxis.MajorGrid.Color = Color.LightGray;
                yAxis.MajorGrid.PenWidth = 1.0f;
                yAxis.MajorGrid.IsVisible = true;
            }

            {
                // Initial cursor positions as fractions of the x axis width, so the window starts
                // at 10% to 90% of whatever range is shown.
                double dStart = 0.1, dEnd = 0.9;
                // The code elsewhere expects cursors 0 and 1 to be these two. GetSelectedRange,
                // UpdateStats and LimitStatsToCursorRange index them directly.
                m_zgGraph.GraphPane.Cursors.Add(new CursorObj(dStart, CursorOrientation.Vertical) { CoordinateUnit = CoordType.AxisFraction });
                m_zgGraph.GraphPane.Cursors.Add(new CursorObj(dEnd, CursorOrientation.Vertical) { CoordinateUnit = CoordType.AxisFraction });

                // In axis fractions, the box starts at the left cursor with width 0.8 and full
                // height (0 to 1), so it exactly covers the space between the cursors.
                m_CursorShade = new BoxObj(dStart, 0, dEnd - dStart, 1) { Border = { IsVisible = false } };
                m_CursorShade.Fill.Color = Color.FromArgb(30, Color.LightSkyBlue);
                // Drawn behind the curves so the shading does not hide data points.
                m_CursorShade.ZOrder = ZOrder.E_BehindCurves;
                m_CursorShade.Location.CoordinateFrame = CoordType.AxisFraction;
                m_zgGraph.GraphPane.GraphObjList.Add(m_CursorShade);
            }

            m_zgGraph.CursorEdited += new ZedGraphControl.CursorEditHandler(zgGraph_CursorEdited);
            // Zooming changes the x scale while the cursors stay at the same fractions, so the
            // dates they mark change and the stats must be recalculated.
            m_zgGraph.ZoomEvent += new ZedGraphControl.ZoomEventHandler(zgGraph_ZoomEvent);
        }

        private void RaiseDataChanged() {
            EventHelper.Dispatch(DataChanged, this, () => new SelectedMissionChangedEventArgs(m_CurrentData));
        }

        private void RaiseSelectedDataChanged() {
            EventHelper.Dispatch(SelectedDataChanged, this, () => {
                // The range is read when the arguments are built, so it reflects the current
                // cursor positions and axis scale.
                GetSelectedRange(out DateTime dtStart, out DateTime dtEnd);
                return new SelectedMissionDataChangedEventArgs(m_CurrentData, dtStart, dtEnd);
            });
        }

        public bool LimitStatsToCursorRange {
            get { return m_bLimitStatsToCursorRange; }
            set {
                m_bLimitStatsToCursorRange = value;
                var cursors = m_zgGraph.GraphPane.Cursors;
                // The cursors and the shade are shown only while statistics are limited to the
                // cursor window.
                cursors[0].Line.IsVisible = m_bLimitStatsToCursorRange;
                cursors[1].Line.IsVisible = m_bLimitStatsToCursorRange;
                m_CursorShade.IsVisible = m_bLimitStatsToCursorRange;

                if (m_CurrentData != null) {
                    // Redraw first, then notify, so listeners see the new range mode. With no
                    // data, only a repaint is needed.
                    Show(m_CurrentData);
                    RaiseSelectedDataChanged();
                } else {
                    m_zgGraph.Refresh();
                }
            }
        }

        public ChannelUnits TemperatureUnits {
            get { return m_TemperatureUnits; }
            set {
                m_TemperatureUnits = value;
                // Without data there is nothing to convert, so the new unit is only stored and is
                // used by the next Show.
                if (m_CurrentData != null) {
                    Show(m_CurrentData);
                    RaiseSelectedDataChanged();
                }
            }
        }

        public MissionData Data {
            get => m_CurrentData;
            set {
                // Reference comparison: assigning the same object again does nothing and raises no
                // events.
                if (value != m_CurrentData) {
                    m_CurrentData = value;
                    if (m_CurrentData == null) {
                        Clear();
                    } else {
                        Show(m_CurrentData);
                    }
                    RaiseDataChanged();
                    RaiseSelectedDataChanged();
                }
            }
        }

        private void Show(MissionData Data) {
            // Curves are rebuilt from scratch each time. If Logs is null, the plot stays empty but
            // axis visibility and titles keep their previous state.
            m_zgGraph.GraphPane.CurveList.Clear();
            if (Data.Logs != null) {
                bool bShowTemperature = false;
                bool bShowHumidity = false;

                // Every temperature channel is plotted, each as a separate curve under the same
                // series name.
                foreach (ChannelLog cl in Data.Logs.SelectChannels(ChannelType.Temperature)) {
                    AddTemperatureLogToPlot("Temperature", cl);
                    bShowTemperature = true;
                }
                foreach (ChannelLog cl in Data.Logs.SelectChannels(ChannelType.Humidity)) {
                    AddHumidityLogToPlot("Humidity", cl);
                    bShowHumidity = true;
                }

                if (bShowTemperature) {
                    m_zgGraph.GraphPane.YAxis.IsVisible = true;
                    m_zgGraph.GraphPane.YAxis.Title.Text = $"Temperature [{UnitConverter.GetUnitSymbol(TemperatureUnits)}]";
                } else {
                    m_zgGraph.GraphPane.YAxis.IsVisible = false;
                }
                if (bShowHumidity) {
                    m_zgGraph.GraphPane.Y2Axis.IsVisible = true;
                    m_zgGraph.GraphPane.Y2Axis.Title.Text = "Humidity [%]";
                } else {
                    m_zgGraph.GraphPane.Y2Axis.IsVisible = false;
                }

                // A legend is needed only to tell the two kinds of curve apart when both are
                // present.
                m_zgGraph.GraphPane.Legend.IsVisible = bShowHumidity && bShowTemperature;
            }
            // Recalculates the axis ranges for the new curves before repainting.
            m_zgGraph.AxisChange();
            m_zgGraph.Refresh();
        }

        private void Clear() {
            m_zgGraph.GraphPane.CurveList.Clear();
            m_zgGraph.AxisChange();
            m_zgGraph.Refresh();
        }

        public void GetSelectedRange(out DateTime dtStart, out DateTime dtEnd) {
            // The defaults cover all possible dates, so when the cursor limit is off every sample
            // falls inside the range.
            dtStart = DateTime.MinValue;
            dtEnd = DateTime.MaxValue;
            if (m_bLimitStatsToCursorRange) {
                // Read position of cursors:
                var cursors = m_zgGraph.GraphPane.Cursors;
                double start = cursors[0].Location;
                double end = cursors[1].Location;
                // The cursors may be dragged past each other, and ordering them keeps start before
                // end.
                double dLeft = Math.Min(start, end);
                double dRight = Math.Max(start, end);

                // Map to x-axis range:
                Scale scale = m_zgGraph.GraphPane.XAxis.Scale;
                // Linear map from axis fraction to axis value. For example, with Min 1000 and Max
                // 1010, fraction 0.1 gives 1001 and fraction 0.9 gives 1009.
                dLeft = dLeft * (scale.Max - scale.Min) + scale.Min;
                dRight = dRight * (scale.Max - scale.Min) + scale.Min;

                // The XDate numbers are converted back to DateTime. They are local times, matching
                // how the points were plotted.
                dtStart = new XDate(dLeft);
                dtEnd = new XDate(dRight);
            }
        }

        private void zgGraph_CursorEdited(ZedGraphControl sender, GraphPane pane, CursorObj cursor) {
            UpdateStats();
        }
        private void zgGraph_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState) {
            UpdateStats();
        }

        private void UpdateStats() {
            RaiseSelectedDataChanged();

            var cursors = m_zgGraph.GraphPane.Cursors;
            double dFirst = cursors[0].Location;
            double dSecond = cursors[1].Location;
            // Same ordering as in GetSelectedRange, so the shade width is never negative.
            double dLeft = Math.Min(dFirst, dSecond);
            double dRight = Math.Max(dFirst, dSecond);
            m_CursorShade.Location.X = dLeft;
            m_CursorShade.Location.Width = dRight - dLeft;

            m_zgGraph.Refresh();

            RaiseSelectedDataChanged();
        }

        private void AddTemperatureLogToPlot(string strSeries, ChannelLog cl) {
            PointPairList pts = new PointPairList();
            int nDataIndex = 0;
            // Converts from the channel's stored unit to the chosen display unit.
            var fnConvert = UnitConverter.CreateConverter(cl.Units, TemperatureUnits);
            foreach (double dValue in cl.Measurements) {
                // Measurement n is paired with GetTime(n), and the time is shown in local time.
                double x = new XDate(cl.GetTime(nDataIndex++).ToLocalTime());
                pts.Add(x, fnConvert(dValue));
            }

            LineItem li = m_zgGraph.GraphPane.AddCurve(strSeries, pts, Color.Red, SymbolType.Circle);
            li.Symbol.Size = 2.0f;
        }
        private void AddHumidityLogToPlot(string strSeries, ChannelLog cl) {
            PointPairList pts = new PointPairList();
            int nDataIndex = 0;
            foreach (double dValue in cl.Measurements) {
                double x = new XDate(cl.GetTime(nDataIndex++).ToLocalTime());
                pts.Add(x, dValue);
            }

            LineItem li = m_zgGraph.GraphPane.AddCurve(strSeries, pts, Color.Blue, SymbolType.Plus);
            // Humidity uses the secondary Y axis, so percent values get their own scale beside
            // temperature.
            li.IsY2Axis = true;
            li.Symbol.Size = 2.0f;
        }
    }
}
