/*
 * Shows an OpenDRIVE road network in a plot and lets the user build a driving route on it by
 * clicking plotted points. OpenRoad reads the road through RoadHelper and creates one RoadLaneVM
 * per lane, plus border, edge and signal series. Each click goes through FindNearestPoint to
 * PointClicked, which serves a waiting event form first, then a pending lane-change question, and
 * otherwise the action chosen in the mode box. Lane changes are calculated on a worker thread that
 * sends its questions and its result back with BeginInvoke, and it waits on a ManualResetEventSlim
 * that ChooseOfferedLane sets. Route state lives in the lists and dictionaries below, handlers
 * finish by calling updateLaneColours to restyle and redraw, and SaveRoute and LoadRoute move that
 * state to and from JSON by lane uniqueID.
 */
using MaterialWinforms.Controls;
using Newtonsoft.Json;
using ScottPlot;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using UnusualFormats.OpenDRIVE;

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// Shows an OpenDRIVE road network and builds a route over its lanes, with lane changes, stops,
    /// signal waits and driver events; the route is saved to and loaded from JSON.
    /// </summary>
    public partial class SceneEditor : MaterialUserControl
    {
        // Speed profile of the route
        public bool IsAccelLimited { get; set; }
        /// <summary>
        /// SaveRoute writes these values into the route file's speed profile and LoadRoute restores
        /// them; nothing else in this control reads them.
        /// </summary>
        public double ConstantSpeed { get; set; }
        public double MaxSpeed { get; set; }
        public double MaxLatAccel { get; set; }
        public double MaxForwardAccel { get; set; }
        public double MaxBrakeAccel { get; set; }

        // Colours and line widths, set from the program's settings
        public Color SelectedLane { get; set; } = Color.Blue;
        public Color NextLane { get; set; } = Color.Green;
        public Color DrivingLane { get; set; } = Color.Gray;
        public Color LaneBorder { get; set; } = Color.LightGray;
        public Color SideWalk { get; set; } = Color.Tan;
        public Color LaneEdge { get; set; } = Color.Black;
        public Color HighlightedLane { get; set; } = Color.Orange;
        public Color Signs { get; set; } = Color.Red;
        /// <summary>
        /// The sizes are line widths, except SignSize: it is a marker size for signals and stop
        /// markers, which are drawn with a line width of 0.
        /// </summary>
        public int SelectedLaneSize { get; set; } = 4;
        public int NextLaneSize { get; set; } = 3;
        public int DrivingLaneSize { get; set; } = 2;
        public int LaneBorderSize { get; set; } = 1;
        public int SideWalkSize { get; set; } = 2;
        public int LaneEdgeSize { get; set; } = 2;
        public int HighlightedLaneSize { get; set; } = 4;
        public int SignSize { get; set; } = 10;

        // Driver events; EventCreation appends to eventList and asks for a point through
        // selectingEventPoint and eventCreate.
        public List<eventDefinition> eventList = new List<eventDefinition>();
        /// <summary>
        /// While this is true and eventCreate is set, the next click goes only to the event form
        /// and does nothing else.
        /// </summary>
        public bool selectingEventPoint;
        public EventCreation eventCreate;

        // How far from a drawn point, in pixels, a click still picks it
        private const int PickRadius = 8;

        /// <summary>
        /// The full path of the open road, compared by LoadRoute to skip reopening the same file;
        /// it stays null until a road opens.
        /// </summary>
        private string roadFile;
        /// <summary>
        /// One view model per lane in file order; their centre series are the lane points a click
        /// can pick.
        /// </summary>
        internal readonly List<RoadLaneVM> laneVMs = new List<RoadLaneVM>();
        /// <summary>
        /// Outer borders of inner lanes, drawn in the lane border style.
        /// </summary>
        private readonly List<DataPointSeries> borderSeries = new List<DataPointSeries>();
        /// <summary>
        /// Outer borders of the outermost lanes on each side, drawn as road edges.
        /// </summary>
        private readonly List<DataPointSeries> edgeSeries = new List<DataPointSeries>();
        /// <summary>
        /// One single-point series per signal; these come after the lanes in the pick order.
        /// </summary>
        internal readonly List<DataPointSeries> signalSeries = new List<DataPointSeries>();

        /// <summary>
        /// The route's lanes in driving order; the first must be a driving lane, and each later one
        /// was in nextLanes when it was added.
        /// </summary>
        internal readonly List<RoadLaneVM> route = new List<RoadLaneVM>();
        /// <summary>
        /// The lanes that may follow the route's last lane; FindNextLanes rebuilds this list after
        /// every change to the route.
        /// </summary>
        internal readonly List<RoadLaneVM> nextLanes = new List<RoadLaneVM>();
        /// <summary>
        /// Kept in step with laneChangeLines: AddLaneChange gives each drawing the index of its
        /// connection in this list.
        /// </summary>
        internal readonly List<laneChangeConnection> laneChanges = new List<laneChangeConnection>();
        private readonly List<laneChangeDrawings> laneChangeLines = new List<laneChangeDrawings>();
        /// <summary>
        /// Stops are keyed by a generated name such as "Stop 2"; the same names come back from a
        /// saved route.
        /// </summary>
        internal readonly Dictionary<string, stopEvent> stopEvents = new Dictionary<string, stopEvent>();
        private readonly List<PlottableScatter> stopMarkers = new List<PlottableScatter>();
        /// <summary>
        /// A signal has a wait exactly when this list holds an entry with its id; ToggleSignalWait
        /// adds and removes entries.
        /// </summary>
        internal readonly List<savedSignalSettings> signalSettings = new List<savedSignalSettings>();

        // The lane change being built, the lanes offered to its calculation and which chain
        // (1 or 2) the chosen one extends
        internal LaneChangeInfo pendingLaneChange;
        /// <summary>
        /// The first clicked point of the pending lane change, kept so the result can be saved with
        /// both clicked points.
        /// </summary>
        private DataPoint pendingFirstPoint;
        internal readonly List<RoadLaneVM> highlightedLanes = new List<RoadLaneVM>();
        /// <summary>
        /// 1 means the offered lane extends firstLane; any other value means secondLane.
        /// </summary>
        private int highlightedFor;

        // The condition and action names that eventDefinition knows, with the labels of the
        // inputs each one reads (null: not read)
        private static readonly Dictionary<string, string[]> ConditionInputs = new Dictionary<string, string[]>
        {
            { "Total Distance Covered Since Start", new[] { "Distance", null } },
            { "Total Distance Since Last Step", new[] { "Distance", null } },
            { "Lap Number of Laps and Distance Since Start", new[] { "Laps", "Distance" } },
            { "Number of Laps and Distance Since Last Step", new[] { "Laps", "Distance" } },
            { "First Crossing Point (any lap)", new[] { "Distance", null } },
            { "Position Around Lap After n Laps Since Last Step", new[] { "Laps", "Distance" } },
            { "Velocity", new[] { "Operator", "Value" } },
            { "Engine Speed", new[] { "Operator", "Value" } },
            { "Time", new[] { "Operator", "Value" } },
            { "Time Since Last Step", new[] { "Operator", "Value" } },
            { "Gear Number", new[] { "Operator", "Value" } }
        };

        /// <summary>
        /// Each action lists four input labels, since btnAddEvent_Click passes four to setAction.
        /// </summary>
        private static readonly Dictionary<string, string[]> ActionInputs = new Dictionary<string, string[]>
        {
            { "Velocity Target", new[] { "Velocity", null, null, null } },
            { "Read Velocity From Road", new string[4] },
            { "Hold Current Gear", new string[4] },
            { "Gear Target", new[] { "Gear", null, null, null } },
            { "Gear Target To Closed Loop", new string[4] },
            { "Limit Accelerator", new[] { "Value 1", "Value 2", "Value 3", "Value 4" } },
            { "Define Accelerator Out", new[] { "Accelerator", null, null, null } },
            { "Accelerator To Closed Loop", new string[4] },
            { "Define Brake Out", new[] { "Brake", null, null, null } },
            { "Limit Brake", new[] { "Value 1", "Value 2", "Value 3", "Value 4" } },
            { "Brake To Closed Loop", new string[4] },
            { "All Controls And Targets To Closed Loop", new string[4] },
            { "Finish Test", new string[4] }
        };

        public SceneEditor()
        {
            InitializeComponent();
            // Index 0 is "Route", so clicks extend the route until another mode is chosen.
            toolStrip1.Renderer = new ToolStripProfessionalRenderer(new CustomColours());
            cbMode.SelectedIndex = 0;
            cbCondition.Items.AddRange(ConditionInputs.Keys.ToArray());
            // Selecting the first entries ensures that btnAddEvent_Click always finds a selected
            // key in both tables.
            cbCondition.SelectedIndex = 0;
            cbAction.Items.AddRange(ActionInputs.Keys.ToArray());
            cbAction.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads an OpenDRIVE file and draws its lanes, lane borders, road edges and signals; a file
        /// that is not OpenDRIVE leaves the editor as it was.
        /// </summary>
        public bool OpenRoad(string fileName)
        {
            OpenDriveDefinition definition;
            try
            {
                // Only the listed exception types are caught; any other exception from reading the
                // file still reaches the caller.
                definition = RoadHelper.ReadOpenDrive(fileName);
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is FormatException || ex is OverflowException || ex is UnauthorizedAccessException)
            {
                LoggingClass.logger.Error(ex, "Could not read {0}", fileName);
                MessageBox.Show("Could not read " + fileName + ":\n" + ex.Message, "Open road", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Everything is cleared only after a successful read, so a failed open keeps the
            // previous road and route on screen.
            ClearRoute();
            formsPlot1.plt.Clear();
            laneVMs.Clear();
            borderSeries.Clear();
            edgeSeries.Clear();
            signalSeries.Clear();
            // The full path is stored so that LoadRoute can compare it with a saved full path.
            roadFile = Path.GetFullPath(fileName);

            foreach (Road road in definition.Roads)
            {
                foreach (RoadLaneSection section in road.LaneSections)
                {
                    foreach (RoadLane lane in section.Lanes)
                    {
                        // Exactly the points LaneChangeInfo matches picked points against
                        DataPointSeries centre = AddSeries(lane.DiscretisePath(null, 0, 0, 1.0).Select(p => new DataPoint(p.P.x, p.P.y)));
                        centre.id = lane.Id;
                        centre.parentID = road.Id;
                        centre.drivingLane = lane.Type == LaneType.DRIVING;
                        var vm = new RoadLaneVM(lane, centre);
                        // These back-references lead from a lane (in FindNextLanes) or from a
                        // clicked series (in PointClicked) to its view model.
                        lane.parentVM = vm;
                        centre.parentVM = vm;
                        laneVMs.Add(vm);

                        // The outermost lane's outer border is the road's edge.
                        bool outermost = !section.Lanes.Any(x => Math.Sign(x.Id) == Math.Sign(lane.Id) && Math.Abs(x.Id) > Math.Abs(lane.Id));
                        // A positive id takes LeftFromRoad and a negative id takes RightFromRoad;
                        // in both cases this is the border away from the centre line, matching how
                        // RoadHelper chains the borders outward.
                        DataPointSeries border = AddSeries(lane.DiscretisePath(lane.Id > 0 ? lane.LeftFromRoad : lane.RightFromRoad, 0, 0, 1.0).Select(p => new DataPoint(p.P.x, p.P.y)));
                        border.unImportant = true;
                        (outermost ? edgeSeries : borderSeries).Add(border);
                    }
                }

                foreach (Signal signal in road.roadSignals)
                {
                    // The signal's s is clamped so that the 0.5 sample window lies on the
                    // geometry. For example, with a start of 0 and a length of 100, an s of 120
                    // becomes 99.5 and an s of -3 becomes 0.
                    double s = Math.Max(road.Geometry.GetStartS(), Math.Min(signal.s, road.Geometry.GetStartS() + road.Geometry.GetLength() - 0.5));
                    // The signal's lateral offset t is passed as a constant cubic, and the first
                    // sample of the window gives its position.
                    var position = road.Geometry.DiscretisePath(s, s + 0.5, 0.5, new Cubic1d(0, signal.t, 0, 0, 0)).FirstOrDefault();
                    DataPointSeries marker = AddSeries(new[] { new DataPoint(position.Point.x, position.Point.y) });
                    marker.isSignal = true;
                    marker.signalRef = signal;
                    signalSeries.Add(marker);
                }
            }

            // The series are plotted black, so this call gives them their colours and draws them.
            updateLaneColours();
            return true;
        }

        private DataPointSeries AddSeries(IEnumerable<DataPoint> points)
        {
            var series = new DataPointSeries();
            series.Points.AddRange(points);
            // The points are kept in series.Points for picking, and the black scatter is restyled
            // later by Style.
            series.scatterGraph = formsPlot1.plt.PlotScatter(series.Points.Select(p => p.X).ToArray(), series.Points.Select(p => p.Y).ToArray(), Color.Black);
            return series;
        }

        /// <summary>
        /// Colours every lane by its role (route, next lane, offered lane) or else its type, the
        /// borders, edges, signals and route marks from the colour settings, and redraws.
        /// </summary>
        public void updateLaneColours()
        {
            foreach (RoadLaneVM vm in laneVMs)
            {
                // The order sets priority: a lane on the route keeps the route colour even while
                // offered or next, and an offered lane shows over a next lane.
                if (route.Contains(vm))
                    Style(vm.CenterSeries, SelectedLane, SelectedLaneSize);
                else if (highlightedLanes.Contains(vm))
                    Style(vm.CenterSeries, HighlightedLane, HighlightedLaneSize);
                else if (nextLanes.Contains(vm))
                    Style(vm.CenterSeries, NextLane, NextLaneSize);
                else if (vm.Lane.Type == LaneType.DRIVING)
                    Style(vm.CenterSeries, DrivingLane, DrivingLaneSize);
                else if (vm.Lane.Type == LaneType.SIDEWALK)
                    Style(vm.CenterSeries, SideWalk, SideWalkSize);
                else
                    Style(vm.CenterSeries, LaneBorder, LaneBorderSize);
            }
            borderSeries.ForEach(x => Style(x, LaneBorder, LaneBorderSize));
            edgeSeries.ForEach(x => Style(x, LaneEdge, LaneEdgeSize));
            foreach (DataPointSeries signal in signalSeries)
            {
                // A signal with a wait takes the route colour; a line width of 0 leaves only its
                // marker.
                Style(signal, signalSettings.Any(x => x.id == signal.signalRef.Id) ? SelectedLane : Signs, 0);
                signal.scatterGraph.markerSize = SignSize;
            }
            foreach (PlottableScatter stop in stopMarkers)
            {
                stop.color = SelectedLane;
                stop.markerSize = SignSize;
            }
            foreach (laneChangeDrawings line in laneChangeLines)
            {
                line.plt.color = SelectedLane;
                line.plt.lineWidth = SelectedLaneSize;
            }
            formsPlot1.Render();
        }

        private static void Style(DataPointSeries series, Color colour, int size)
        {
            series.colour = colour;
            series.StrokeThickness = size;
            series.Update();
        }

        private void btnOpenRoad_Click(object sender, EventArgs e)
        {
            // OpenRoad reports its own errors, so its result is not needed here.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                OpenRoad(openFileDialog1.FileName);
        }

        private void btnClearRoute_Click(object sender, EventArgs e)
        {
            // ClearRoute does not redraw, so the button redraws after it.
            ClearRoute();
            updateLaneColours();
        }

        /// <summary>
        /// Empties the route and everything on it: lane changes, stops, signal waits and events.
        /// </summary>
        internal void ClearRoute()
        {
            // Lanes are deselected before the list is emptied so that none stays marked as
            // selected.
            route.ForEach(x => x.Deselect());
            route.Clear();
            nextLanes.Clear();
            highlightedLanes.Clear();
            pendingLaneChange = null;
            laneChanges.Clear();
            // Lane-change lines and stop markers are separate plottables, so they are removed from
            // the plot here rather than with the lane series.
            laneChangeLines.ForEach(x => formsPlot1.plt.Remove(x.plt));
            laneChangeLines.Clear();
            stopEvents.Clear();
            stopMarkers.ForEach(x => formsPlot1.plt.Remove(x));
            stopMarkers.Clear();
            signalSettings.Clear();
            eventList.Clear();
        }

        private void formsPlot1_MouseClick(object sender, MouseEventArgs e)
        {
            DataPointSeries series;
            DataPoint point;
            if (FindNearestPoint(e.Location, out series, out point))
                PointClicked(series, point);
        }

        /// <summary>
        /// The drawn lane or signal point nearest to a pixel, if one lies within PickRadius pixels.
        /// </summary>
        internal bool FindNearestPoint(Point pixel, out DataPointSeries nearestSeries, out DataPoint nearestPoint)
        {
            // The pick radius is converted to plot units along X and then used as the Euclidean
            // limit in both axes. For example, if 8 pixels span 2.4 units, any point within 2.4
            // units of the click can be picked.
            PointF centre = formsPlot1.CoordinateFromPixel(pixel);
            double best = formsPlot1.CoordinateFromPixel(new Point(pixel.X + PickRadius, pixel.Y)).X - centre.X;
            nearestSeries = null;
            nearestPoint = null;
            foreach (DataPointSeries series in laneVMs.Select(x => x.CenterSeries).Concat(signalSeries))
            {
                foreach (DataPoint point in series.Points)
                {
                    double distance = Math.Sqrt((point.X - centre.X) * (point.X - centre.X) + (point.Y - centre.Y) * (point.Y - centre.Y));
                    // Using <= lets later points win ties; because signals come after lanes, a
                    // signal wins when it is exactly as near as a lane point.
                    if (distance <= best)
                    {
                        best = distance;
                        nearestSeries = series;
                        nearestPoint = point;
                    }
                }
            }
            return nearestSeries != null;
        }

        /// <summary>
        /// What a click on a drawn point does: picks an event's point, answers a lane change's
        /// question, or else acts in the chosen mode.
        /// </summary>
        internal void PointClicked(DataPointSeries series, DataPoint point)
        {
            // Picking a point for an event form overrides every mode.
            if (selectingEventPoint && eventCreate != null)
            {
                eventCreate.pointSelected(point);
                return;
            }
            // While a lane offer is open, every click is treated as its answer, whatever the mode.
            if (highlightedLanes.Count > 0)
            {
                ChooseOfferedLane(series.parentVM);
                return;
            }
            // The indices follow the mode box items Route, Lane change, Stop and Signal wait.
            // OpenRoad sets parentVM only on lane centre series, and the lane handlers return on a
            // null view model.
            switch (cbMode.SelectedIndex)
            {
                case 0:
                    AddToRoute(series.parentVM);
                    break;
                case 1:
                    LaneChangeClick(series.parentVM, point);
                    break;
                case 2:
                    AddStop(series.parentVM, point);
                    break;
                case 3:
                    ToggleSignalWait(series);
                    break;
            }
        }

        /// <summary>
        /// Starts the route with a driving lane, or appends one of the lanes that may follow its
        /// last lane; any other lane is ignored.
        /// </summary>
        private void AddToRoute(RoadLaneVM vm)
        {
            // An empty route accepts only a driving lane; otherwise the lane must be one of the
            // current next lanes.
            if (vm == null || (route.Count == 0 ? vm.Lane.Type != LaneType.DRIVING : !nextLanes.Contains(vm)))
                return;
            route.Add(vm);
            vm.Select();
            // Recomputing from the new last lane also replaces the set of lanes that may be
            // clicked next.
            FindNextLanes();
            updateLaneColours();
        }

        /// <summary>
        /// Lanes with a negative id run with s, so they go on to their successors; the others to
        /// their predecessors.
        /// </summary>
        private void FindNextLanes()
        {
            nextLanes.Clear();
            if (route.Count == 0)
                return;
            RoadLane last = route.Last().Lane;
            var lanes = last.Id < 0 ? last.GetSuccessors(true, laneVMs) : last.GetPredecessors(true, laneVMs);
            // Lanes without a view model are dropped, and a lane reached twice is listed once.
            nextLanes.AddRange(lanes.Select(x => x.parentVM).Where(x => x != null).Distinct());
        }

        /// <summary>
        /// First click: the start on a route lane; second click: the target on another driving
        /// lane, after which the lane change is calculated on a worker thread, since calculate
        /// waits for the user whenever a lane has more than one follower.
        /// </summary>
        private void LaneChangeClick(RoadLaneVM vm, DataPoint point)
        {
            if (vm == null)
                return;
            if (pendingLaneChange == null)
            {
                // The start of a lane change must lie on a lane already in the route.
                if (!route.Contains(vm))
                    return;
                pendingLaneChange = new LaneChangeInfo();
                pendingLaneChange.firstLane.Add(vm);
                pendingLaneChange.setStartPoint(point);
                pendingFirstPoint = point;
                return;
            }
            // The target click is ignored on the start lane, on a lane that is not a driving lane,
            // or once a target is set and the calculation is running.
            if (vm == pendingLaneChange.firstLane.First() || vm.Lane.Type != LaneType.DRIVING || pendingLaneChange.secondLane.Count > 0)
                return;

            // These locals keep the worker and its completion bound to this lane change even after
            // pendingLaneChange is reset.
            LaneChangeInfo info = pendingLaneChange;
            DataPoint firstPoint = pendingFirstPoint;
            info.secondLane.Add(vm);
            info.setTargetPoint(point);
            // An unreadable length box falls back to 20.
            info.length = ReadNumber(txtLength, 20);
            info.waitForSelection = new ManualResetEventSlim(false);
            // The calculation raises getUserChoice on the worker thread; BeginInvoke moves the
            // offer onto the UI thread without blocking the worker.
            info.getUserChoice += (lanes, chain) => BeginInvoke((Action)(() => OfferLanes(lanes, chain)));
            // ToList gives the worker its own copy of the lane list, so it does not enumerate a
            // list that the UI thread may clear.
            var vms = laneVMs.ToList();
            var worker = new Thread(() =>
            {
                try
                {
                    RoadLaneVM finalLane;
                    List<CurvePoint2d> points = info.calculate(vms, out finalLane);
                    // The result is applied on the UI thread, because the plot and the control
                    // state belong to it.
                    BeginInvoke((Action)(() => FinishLaneChange(info, firstPoint, point, points, finalLane)));
                }
                catch (Exception ex)
                {
                    LoggingClass.logger.Error(ex, "Lane change calculation failed");
                    // On failure the pending change and any open offer are dropped so that clicks
                    // work normally again.
                    BeginInvoke((Action)(() => { pendingLaneChange = null; highlightedLanes.Clear(); updateLaneColours(); }));
                }
            });
            // As a background thread, a calculation still waiting for a choice does not keep the
            // process alive after the window closes.
            worker.IsBackground = true;
            worker.Start();
        }

        private void OfferLanes(List<RoadLaneVM> lanes, int chain)
        {
            // A new offer replaces any earlier one.
            highlightedLanes.Clear();
            highlightedLanes.AddRange(lanes);
            highlightedFor = chain;
            updateLaneColours();
        }

        /// <summary>
        /// Hands the chosen lane to the waiting calculation on the chain it asked for.
        /// </summary>
        private void ChooseOfferedLane(RoadLaneVM vm)
        {
            // Clicks on lanes outside the offer are ignored, so the offer stays open.
            if (vm == null || !highlightedLanes.Contains(vm))
                return;
            (highlightedFor == 1 ? pendingLaneChange.firstLane : pendingLaneChange.secondLane).Add(vm);
            highlightedLanes.Clear();
            updateLaneColours();
            // The lane is added before the event is set, so the calculation sees it when it
            // resumes.
            pendingLaneChange.waitForSelection.Set();
        }

        private void FinishLaneChange(LaneChangeInfo info, DataPoint firstPoint, DataPoint secondPoint, List<CurvePoint2d> points, RoadLaneVM finalLane)
        {
            // The first entry of each chain is a clicked lane; the chosen lanes, if any, follow
            // it.
            var save = new laneChangeSave(info.firstLane.First(), info.secondLane.First(), firstPoint, secondPoint, info.length, points, finalLane, info.finalIdx, info.savedLn1, info.savedLn2);
            AddLaneChange(new laneChangeConnection(save, info));
            pendingLaneChange = null;
            highlightedLanes.Clear();
            updateLaneColours();
        }

        private void AddLaneChange(laneChangeConnection connection)
        {
            List<CurvePoint2d> points = connection.lcSave.exportPoints;
            PlottableScatter line = formsPlot1.plt.PlotScatter(points.Select(p => p.Point.x).ToArray(), points.Select(p => p.Point.y).ToArray(), SelectedLane, SelectedLaneSize);
            // The drawing is given laneChanges.Count before the connection is added, which equals
            // the connection's index in that list.
            laneChangeLines.Add(new laneChangeDrawings(line, laneChanges.Count));
            laneChanges.Add(connection);
        }

        /// <summary>
        /// A stop on a route lane at the clicked point, for the time in the Time box.
        /// </summary>
        private void AddStop(RoadLaneVM vm, DataPoint point)
        {
            if (vm == null || !route.Contains(vm))
                return;
            // This is the index of the clicked point among the lane's centre points, which were
            // sampled in OpenRoad.
            int index = vm.CenterSeries.Points.FindIndex(x => x.Equals(point));
            // Repeating the OpenRoad discretisation maps that index to its sample; for example,
            // index 7 gives the s of the eighth sample.
            double s = vm.Lane.DiscretisePath(null, 0, 0, 1.0).ElementAt(index).s;
            // The name search starts at the stop count plus one and steps past taken names; for
            // example, with "Stop 1" and "Stop 3" present it tries "Stop 3" and then takes "Stop
            // 4".
            int number = stopEvents.Count + 1;
            while (stopEvents.ContainsKey("Stop " + number))
                number++;
            // An unreadable time box gives a stop time of 0.
            AddStopEvent("Stop " + number, new stopEvent(point, ReadNumber(txtTime, 0), s, vm.Lane.uniqueID));
            updateLaneColours();
        }

        private void AddStopEvent(string name, stopEvent stop)
        {
            // The indexer stores the stop under its name, replacing any stop already stored under
            // that name.
            stopEvents[name] = stop;
            stopMarkers.Add(formsPlot1.plt.PlotScatter(new[] { stop.eventPosition.X }, new[] { stop.eventPosition.Y }, SelectedLane, 0, SignSize));
        }

        /// <summary>
        /// Sets a wait at a signal for the time in the Time box; a second click removes it.
        /// </summary>
        private void ToggleSignalWait(DataPointSeries series)
        {
            if (!series.isSignal)
                return;
            // RemoveAll returns the number of entries removed, so 0 means the signal had no wait
            // and one is added, while a second click removes it.
            if (signalSettings.RemoveAll(x => x.id == series.signalRef.Id) == 0)
                signalSettings.Add(new savedSignalSettings(series.signalRef.Id, true, ReadNumber(txtTime, 0)));
            updateLaneColours();
        }

        private static double ReadNumber(ToolStripTextBox box, double fallback)
        {
            double value;
            // The current culture is used because the user types the number; text that does not
            // parse gives the fallback.
            return double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : fallback;
        }

        private void btnAddEvent_Click(object sender, EventArgs e)
        {
            string condition = (string)cbCondition.SelectedItem, action = (string)cbAction.SelectedItem;
            // A null label in these tables tells the event form that the input is not read.
            string[] c = ConditionInputs[condition], a = ActionInputs[action];
            var form = new EventCreation();
            form.saveSceneEditor(this);
            form.setCondition(condition, c[0], c[1]);
            form.setAction(action, a[0], a[1], a[2], a[3]);
            form.Show();
        }

        private void btnSaveRoute_Click(object sender, EventArgs e)
        {
            if (saveRouteDialog.ShowDialog() == DialogResult.OK)
                SaveRoute(saveRouteDialog.FileName);
        }

        private void btnLoadRoute_Click(object sender, EventArgs e)
        {
            if (openRouteDialog.ShowDialog() == DialogResult.OK)
                LoadRoute(openRouteDialog.FileName);
        }

        /// <summary>
        /// Writes the route with its lanes by uniqueID, together with the road file it runs on.
        /// </summary>
        public void SaveRoute(string fileName)
        {
            // The route records lanes by uniqueID, the route file's own name, and the road file's
            // full path. A lane change without a saved lane writes -1 in its place.
            var export = new exportRoute(route.Select(x => x.Lane.uniqueID).ToList(), Path.GetFileName(fileName), roadFile, stopEvents, eventList, signalSettings,
                new speedProfile(IsAccelLimited, ConstantSpeed, MaxSpeed, MaxLatAccel, MaxForwardAccel, MaxBrakeAccel),
                laneChanges.Select(x => x.lcSave).Select(x => new laneChangeExport(x.firstLane.Lane.uniqueID, x.secondLane.Lane.uniqueID, x.firstPoint, x.secondPoint, x.laneChangeSize, x.exportPoints,
                    x.finalLane.Lane.uniqueID, x.finalIdx, x.savedLn1?.uniqueID ?? -1, x.savedLn2?.uniqueID ?? -1)).ToList());
            File.WriteAllText(fileName, JsonConvert.SerializeObject(export, Formatting.Indented));
        }

        /// <summary>
        /// Reads a saved route, opening its road first when another one is shown; a file that is
        /// not a route leaves the editor as it was.
        /// </summary>
        public bool LoadRoute(string fileName)
        {
            exportRoute export = null;
            try
            {
                // On a read or JSON error, export stays null and the check below rejects the file.
                export = JsonConvert.DeserializeObject<exportRoute>(File.ReadAllText(fileName));
            }
            catch (Exception ex) when (ex is JsonException || ex is IOException || ex is UnauthorizedAccessException)
            {
                LoggingClass.logger.Error(ex, "Could not read {0}", fileName);
            }
            // A file missing the route, the road file, the lane changes or the speed profile is
            // not accepted.
            if (export?.routeId == null || export.roadFile == null || export.savedLaneChanges == null || export.savedSpeedProfile == null)
            {
                MessageBox.Show(fileName + " is not a saved route.", "Load route", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The road is reopened only when it differs from the one shown; if it fails to open,
            // the current road and route are kept.
            if (roadFile != Path.GetFullPath(export.roadFile) && !OpenRoad(export.roadFile))
                return false;

            // OpenRoad has already cleared the route when it opened the road; this call also
            // clears it when the road was already shown.
            ClearRoute();
            // uniqueIDs map back to lanes only because RoadHelper numbers lanes in file order, so
            // the same road file gives the same ids.
            savedRoute saved = export.convertToSavedRoute(laneVMs);
            foreach (RoadLaneVM vm in saved.route)
            {
                route.Add(vm);
                vm.Select();
            }
            // Next lanes are recomputed from the loaded route's last lane, so the route can be
            // extended at once.
            FindNextLanes();
            // Loaded lane changes carry no LaneChangeInfo, only their saved data.
            saved.savedLaneChanges.ForEach(x => AddLaneChange(new laneChangeConnection(x, null)));
            foreach (var stop in saved.stopEvents)
                AddStopEvent(stop.Key, stop.Value);
            signalSettings.AddRange(saved.signalSettings);
            eventList.AddRange(saved.eventList);
            IsAccelLimited = saved.savedSpeedProfile.isAccelLimited;
            ConstantSpeed = saved.savedSpeedProfile.constantSpeed;
            MaxSpeed = saved.savedSpeedProfile.maxSpeed;
            MaxLatAccel = saved.savedSpeedProfile.maxLatAccel;
            MaxForwardAccel = saved.savedSpeedProfile.maxForwardAccel;
            MaxBrakeAccel = saved.savedSpeedProfile.maxBrakeAccel;
            // Loaded stops, lane changes and signal waits are redrawn in the current colours.
            updateLaneColours();
            return true;
        }
    }
}
