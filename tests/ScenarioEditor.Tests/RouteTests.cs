/*
 * Exercises the scene editor's route building, point picking, lane changes, stops and signal waits
 * through the shared fixture helpers. Each test opens a fresh editor, builds a route by clicking
 * lane centre points, and then switches mode to add events on it. Lane changes finish outside the
 * click call, so those tests pump with PumpUntil until the editor's collections change before
 * asserting.
 */
using System.Drawing;
using System.Linq;
using OpenDRIVE_Ctrl;
using Xunit;
using static ScenarioEditor.Tests.EditorFixture;

namespace ScenarioEditor.Tests
{
    public class RouteTests
    {
        [Fact]
        public void ARouteRunsOverTwoRoadsThroughTheJunctionAndIgnoresLanesThatCannotFollow()
        {
            var editor = Open();
            // Fixed colours let the assertions compare each lane's drawn colour against known
            // values.
            editor.NextLane = Color.Green;
            editor.SelectedLane = Color.Blue;
            var start = Lane(editor, 1, 0, -1);

            // A sidewalk cannot start a route.
            Click(editor, Lane(editor, 1, 0, -3), 3);
            // A click on a lane that cannot begin a route leaves the route empty rather than
            // failing.
            Assert.Empty(editor.route);

            Click(editor, start, 3);
            // After the first lane is chosen, exactly one lane is offered next, drawn in NextLane
            // colour while the chosen lane takes SelectedLane colour.
            Assert.Equal(new[] { Lane(editor, 1, 1, -1) }, editor.nextLanes);
            Assert.Equal(Color.Blue, start.CenterSeries.scatterGraph.color);
            Assert.Equal(Color.Green, Lane(editor, 1, 1, -1).CenterSeries.scatterGraph.color);

            Click(editor, Lane(editor, 1, 1, -1), 3);
            // Entering the junction offers both connecting lanes, in this order.
            Assert.Equal(new[] { Lane(editor, 10, 0, -1), Lane(editor, 11, 0, -1) }, editor.nextLanes);

            Click(editor, Lane(editor, 10, 0, -1), 3);
            Assert.Equal(new[] { Lane(editor, 2, 0, -1) }, editor.nextLanes);
            // Choosing one connecting lane turns the other offered lane gray.
            Assert.Equal(Color.Gray, Lane(editor, 11, 0, -1).CenterSeries.scatterGraph.color);

            // Road 3 does not follow the left turn.
            Click(editor, Lane(editor, 3, 0, -1), 3);
            // A click on a lane that is not offered is ignored, so the route keeps its three
            // lanes.
            Assert.Equal(3, editor.route.Count);

            Click(editor, Lane(editor, 2, 0, -1), 3);
            Assert.Equal(new[] { start, Lane(editor, 1, 1, -1), Lane(editor, 10, 0, -1), Lane(editor, 2, 0, -1) }, editor.route);
            // Once the route reaches a lane with nothing offered after it, nextLanes is empty.
            Assert.Empty(editor.nextLanes);
        }

        [Fact]
        public void AClickPicksTheNearestDrawnPointWithinAFewPixels()
        {
            var editor = Open();
            // The size is set before converting, so the coordinate-to-pixel mapping used by the
            // click test is fixed.
            editor.Size = new Size(800, 500);
            var plot = Plot(editor);
            var target = Lane(editor, 2, 0, -2).CenterSeries.Points[10];
            var pixel = plot.PixelFromCoordinate(target.X, target.Y);

            DataPointSeries series;
            DataPoint point;
            Assert.True(editor.FindNearestPoint(Point.Round(pixel), out series, out point));
            Assert.Same(Lane(editor, 2, 0, -2).CenterSeries, series);
            // A pixel at the plot corner is far from every drawn point, so no point is found.
            Assert.False(editor.FindNearestPoint(new Point(2, 2), out series, out point));
        }

        /// <summary>
        /// Clicks each lane at point index 3 in the given order and returns the first one, so
        /// callers must pass lanes in route order.
        /// </summary>
        static RoadLaneVM StartRoute(SceneEditor editor, params RoadLaneVM[] lanes)
        {
            foreach (var lane in lanes)
                Click(editor, lane, 3);
            return lanes[0];
        }

        [Fact]
        public void ALaneChangeBetweenAdjacentLanesIsDrawnAndKept()
        {
            var editor = Open();
            var first = StartRoute(editor, Lane(editor, 1, 0, -1));
            var second = Lane(editor, 1, 0, -2);
            SetMode(editor, "Lane change");
            SetBox(editor, "txtLength", "10");

            Click(editor, first, 5);
            Click(editor, second, 20);
            // The lane change is finished asynchronously, hence the pump before reading
            // laneChanges.
            PumpUntil(() => editor.laneChanges.Count == 1);

            var save = editor.laneChanges.Single().lcSave;
            Assert.Same(first, save.firstLane);
            Assert.Same(second, save.secondLane);
            Assert.Same(second, save.finalLane);
            Assert.Equal(10, save.laneChangeSize);
            Assert.Same(first.CenterSeries.Points[5], save.firstPoint);
            // The exported path ends on the second lane's last point, compared to 9 decimal
            // places.
            Assert.Equal(second.CenterSeries.Points.Last().Y, save.exportPoints.Last().Point.y, 9);
            // The change is drawn as a plottable with one x per exported point, in SelectedLane
            // colour.
            Assert.Contains(Plot(editor).plt.GetPlottables(), x => x.xs.Length == save.exportPoints.Count && x.color == editor.SelectedLane);
            Assert.Null(editor.pendingLaneChange);
        }

        [Fact]
        public void ALaneChangeIntoTheJunctionAsksWhichConnectingLaneToTake()
        {
            var editor = Open();
            editor.HighlightedLane = Color.Orange;
            var first = StartRoute(editor, Lane(editor, 1, 0, -2), Lane(editor, 1, 1, -2));
            // The route's second lane is the one the lane change starts from.
            first = Lane(editor, 1, 1, -2);
            var second = Lane(editor, 1, 1, -1);
            SetMode(editor, "Lane change");
            SetBox(editor, "txtLength", "20");

            // From 10 m before the end of road 1, so both lanes run on into the junction
            int start = first.CenterSeries.Points.Count - 10;
            Click(editor, first, start);
            Click(editor, second, start + 5);
            // Both lanes run into the junction, so the editor stops and highlights the choices
            // instead of saving.
            PumpUntil(() => editor.highlightedLanes.Count > 0);

            var left = Lane(editor, 10, 0, -1);
            var right = Lane(editor, 11, 0, -1);
            Assert.Equal(new[] { left, right }, editor.highlightedLanes);
            Assert.Equal(Color.Orange, right.CenterSeries.scatterGraph.color);
            // A lane that is not offered is no answer.
            Click(editor, Lane(editor, 2, 0, -1), 3);
            // Both highlighted lanes stay offered after the ignored click.
            Assert.Equal(2, editor.highlightedLanes.Count);

            Click(editor, right, 0);
            PumpUntil(() => editor.laneChanges.Count == 1);

            var save = editor.laneChanges.Single().lcSave;
            Assert.Same(right, save.finalLane);
            // The lane picked at the junction is stored both as the final lane view and as its
            // underlying lane.
            Assert.Same(right.Lane, save.savedLn2);
            Assert.Equal(right.CenterSeries.Points.Last().X, save.exportPoints.Last().Point.x, 9);
            Assert.Empty(editor.highlightedLanes);
            // Answering clears the highlights and restores the lane's colour.
            Assert.NotEqual(Color.Orange, right.CenterSeries.scatterGraph.color);

            // A lane change longer than the roads beyond the junction is dropped, not continued on
            // the lane chosen at the junction.
            SetBox(editor, "txtLength", "100");
            Click(editor, first, start);
            Click(editor, second, start + 5);
            PumpUntil(() => editor.highlightedLanes.Count > 0);
            Click(editor, right, 0);
            PumpUntil(() => editor.pendingLaneChange == null);
            // The 100 m change reaches past the roads beyond the junction, so only the earlier
            // change remains saved.
            Assert.Single(editor.laneChanges);
        }

        [Fact]
        public void AStopAndASignalWaitTakeTheTimeBoxValue()
        {
            var editor = Open();
            var lane = StartRoute(editor, Lane(editor, 1, 0, -1));
            SetBox(editor, "txtTime", "7.5");

            SetMode(editor, "Stop");
            Click(editor, Lane(editor, 1, 0, -2), 12);   // not on the route
            Click(editor, lane, 12);
            // Stops are keyed by a counted name, here the first.
            var stop = editor.stopEvents["Stop 1"];
            // The off-route click did not create a stop.
            Assert.Single(editor.stopEvents);
            Assert.Same(lane.CenterSeries.Points[12], stop.eventPosition);
            Assert.Equal(7.5, stop.stopTime);
            // For this lane the clicked index 12 yields an s value of 12.
            Assert.Equal(12, stop.sValue, 6);
            Assert.Equal(lane.Lane.uniqueID, stop.laneID);

            SetMode(editor, "Signal wait");
            var signal = editor.signalSeries.Single();
            // In signal wait mode a click on a signal point adds a wait using the time box value.
            editor.PointClicked(signal, signal.Points[0]);
            var wait = editor.signalSettings.Single();
            Assert.Equal("5", wait.id);
            Assert.True(wait.waitCheck);
            Assert.Equal(7.5, wait.waitTime);
            // A second click on the same point removes that wait.
            editor.PointClicked(signal, signal.Points[0]);
            Assert.Empty(editor.signalSettings);
        }
    }
}
