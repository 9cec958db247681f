/*
 * Reads the test road file, junction.xodr, and checks it three ways: as the editor draws it, as
 * the OpenDRIVE model evaluates it, and as a lane change is built on it. The checks cover lane
 * drawing and colours, rejection of a non-OpenDRIVE file, each geometry kind, lane centre offsets,
 * lane links across sections, roads and the junction, and the lane change blend. The expected
 * numbers are worked from the file's own geometry.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using OpenDRIVE_Ctrl;
using Xunit;
using static ScenarioEditor.Tests.EditorFixture;

namespace ScenarioEditor.Tests
{
    public class RoadNetworkTests
    {
        [Fact]
        public void OpeningARoadDrawsItsLanesBordersEdgesAndSignalInTheSettingsColours()
        {
            var editor = new SceneEditor
            {
                DrivingLane = Color.Gray, SideWalk = Color.Tan, LaneBorder = Color.Silver, LaneEdge = Color.Black, Signs = Color.Red,
                DrivingLaneSize = 3, SideWalkSize = 5, SignSize = 9
            };
            editor.CreateControl();
            editor.OpenRoad(RoadFile);

            // The 14 lanes are numbered 0 to 13 in the order the editor lists them.
            Assert.Equal(14, editor.laneVMs.Count);
            Assert.Equal(Enumerable.Range(0, 14), editor.laneVMs.Select(x => x.Lane.uniqueID));
            var plottables = Plot(editor).plt.GetPlottables();
            // There is one centre line per lane, one border or edge line per lane (the 8 black
            // plus 6 silver below), and one signal.
            Assert.Equal(14 + 14 + 1, plottables.Count);
            var driving = Lane(editor, 1, 0, -1).CenterSeries.scatterGraph;
            Assert.Equal(Color.Gray, driving.color);
            Assert.Equal(3, driving.lineWidth);
            var sidewalk = Lane(editor, 1, 1, -3).CenterSeries.scatterGraph;
            Assert.Equal(Color.Tan, sidewalk.color);
            Assert.Equal(5, sidewalk.lineWidth);
            // Outer edges: both sides of road 1's two sections, the right side of the others
            Assert.Equal(8, plottables.Count(x => x.color == Color.Black));
            Assert.Equal(6, plottables.Count(x => x.color == Color.Silver));
            var signal = editor.signalSeries.Single();
            Assert.Equal("5", signal.signalRef.Id);
            Assert.Equal(Color.Red, signal.scatterGraph.color);
            Assert.Equal(9, signal.scatterGraph.markerSize);

            // The same file read again gives the same lane ids.
            var again = RoadHelper.ReadOpenDrive(RoadFile);
            // Reading the file again gives the same ids in the same order, so ids depend only on
            // the file.
            Assert.Equal(editor.laneVMs.Select(x => x.Lane.uniqueID), again.Roads.SelectMany(r => r.LaneSections).SelectMany(s => s.Lanes).Select(x => x.uniqueID));
            Assert.Equal(new[] { "5" }, again.SignalManagers.Single().SignalIds);
        }

        [Fact]
        public void AFileThatIsNotOpenDriveLeavesTheEditorAsItWas()
        {
            var editor = Open();
            string other = Path.GetTempFileName();
            File.WriteAllText(other, "<html><body/></html>");

            // A file that parses but is not OpenDRIVE makes OpenRoad return false with an "Open
            // road" box. The 14 lanes already open remain.
            string caption = CloseMessageBox(() => Assert.False(editor.OpenRoad(other)));

            Assert.Equal("Open road", caption);
            Assert.Equal(14, editor.laneVMs.Count);
            File.Delete(other);
        }

        /// <summary>
        /// The first point of a one-metre stretch from s, in steps of 1, is the point at s.
        /// </summary>
        static CurvePoint2d At(ICurve2d curve, double s)
        {
            return curve.DiscretiseCenter(s, s + 1, 1).First();
        }

        [Fact]
        public void EachGeometryKindGivesItsPoints()
        {
            var road = RoadHelper.ReadOpenDrive(RoadFile);
            var main = road.roadFromID(1).Geometry;

            var line = At(main, 10);
            // The road starts with a straight along the x axis, so s = 10 lies at (10, 0).
            Assert.Equal(10, line.Point.x, 6);
            Assert.Equal(0, line.Point.y, 6);
            // Arc of curvature 0.01 from (40, 0): x = 40 + sin(kL)/k, y = (1 - cos(kL))/k
            var arc = At(main, 50);
            // At s = 50 the arc has run L = 10 m, so kL = 0.1. That gives x ≈ 40 + 9.98334 =
            // 49.98334 and y ≈ 0.49958.
            Assert.Equal(40 + Math.Sin(0.1) / 0.01, arc.Point.x, 6);
            Assert.Equal((1 - Math.Cos(0.1)) / 0.01, arc.Point.y, 6);
            Assert.Equal(0.01, arc.k, 9);
            // Spiral: curvature from 0.01 to 0 over 20 m, integrated numerically
            var spiral = At(main, 70);
            Assert.Equal(69.574044, spiral.Point.x, 3);
            Assert.Equal(4.385993, spiral.Point.y, 3);
            // Curvature falls linearly along the spiral, so it is 0.005 halfway through, 10 m in.
            Assert.Equal(0.005, spiral.k, 6);

            // poly3 v = 0.005 u², from (79.151438, 7.261402) at heading 0.3; its points carry u
            var poly3 = At(road.roadFromID(10).Geometry, 20);
            double u = poly3.hdg, v = 0.005 * u * u;
            // The point's hdg carries u. So the local (u, v) is rotated by the heading, 0.3, and
            // added to the anchor.
            Assert.Equal(79.151438 + u * Math.Cos(0.3) - v * Math.Sin(0.3), poly3.Point.x, 6);
            Assert.Equal(7.261402 + u * Math.Sin(0.3) + v * Math.Cos(0.3), poly3.Point.y, 6);
            // Arc length of v(u) to u = 19.870 is 20
            Assert.Equal(19.870, u, 2);
            // For v = 0.005 u², v' = 0.01 u and v'' = 0.01, so k = v'' / (1 + v'²)^1.5.
            Assert.Equal(0.01 / Math.Pow(1 + 0.01 * u * 0.01 * u, 1.5), poly3.k, 9);

            // paramPoly3 u = p, v = -0.01 p²
            var param = At(road.roadFromID(11).Geometry, 20);
            u = param.hdg;
            v = -0.01 * u * u;
            Assert.Equal(79.151438 + u * Math.Cos(0.3) - v * Math.Sin(0.3), param.Point.x, 6);
            Assert.Equal(7.261402 + u * Math.Sin(0.3) + v * Math.Cos(0.3), param.Point.y, 6);
            Assert.Equal(19.515, u, 2);
            // For u = p and v = -0.01 p², v' = -0.02 u and v'' = -0.02, so the curvature is
            // negative and turns the other way.
            Assert.Equal(-0.02 / Math.Pow(1 + 0.02 * u * 0.02 * u, 1.5), param.k, 9);

            // Constant and linear terms: poly3 v = 1 + 0.1 u starts 1 m left of its anchor, and
            // paramPoly3 u = 1 + p, v = 2 starts at (1, 2).
            var offsetLine = new CubicOffset2d { length = 10, a = 1, b = 0.1 };
            poly3 = At(offsetLine, 5);
            // Along v = 1 + 0.1 u, arc length is u * sqrt(1.01), so s = 5 lands at u = 5 /
            // sqrt(1.01) ≈ 4.975.
            Assert.Equal(5 / Math.Sqrt(1.01), poly3.hdg, 3);
            Assert.Equal(1 + 0.1 * poly3.Point.x, poly3.Point.y, 9);
            var left = offsetLine.DiscretisePath(5, 6, 1, new Cubic1d(0, 1, 0, 0, 0)).First();
            // A one-metre offset moves the point along the left normal (-0.1, 1) / sqrt(1.01), so
            // x drops by 0.1 / sqrt(1.01).
            Assert.Equal(poly3.Point.x - 0.1 / Math.Sqrt(1.01), left.Point.x, 6);
            param = At(new CubicParametric2d { length = 10, au = 1, bu = 1, av = 2 }, 5);
            // Here du/dp = 1 and v is constant, so arc length equals p. So s = 5 is p = 5 and x =
            // 1 + 5 = 6.
            Assert.Equal(6, param.Point.x, 3);
            Assert.Equal(2, param.Point.y, 9);
        }

        [Fact]
        public void ALaneCentreLiesAtTheOffsetPlusTheInnerWidthsPlusHalfItsOwn()
        {
            var road = RoadHelper.ReadOpenDrive(RoadFile).roadFromID(1);
            // Second section (from s = 30) on the straight: the offset is 0.2 + 0.005 s, lane -1
            // is 3.5 wide and lane -2 3 + 0.01 (s - 30).
            foreach (var lane in road.LaneSections[1].Lanes)
            {
                // The points come at one-metre steps, and the first one within half a metre of s =
                // 35 is taken.
                var point = lane.DiscretisePath(null, 0, 0, 1.0).First(p => Math.Abs(p.s - 35) < 0.5);
                double offset = 0.2 + 0.005 * point.s, width2 = 3 + 0.01 * (point.s - 30);
                // At s = 35 the offset is 0.375 and lane -2 is 3.05 wide. That puts lane 1 at
                // 2.125, lane -1 at -1.375 and lane -2 at -4.65. Any other lane is taken to be the
                // next outward lane, 2 m wide.
                double expected = lane.Id == 1 ? offset + 1.75 : lane.Id == -1 ? offset - 1.75 : lane.Id == -2 ? offset - 3.5 - width2 / 2 : offset - 3.5 - width2 - 1;
                Assert.Equal(expected, point.P.y, 6);
            }
            // Width is read at a section-local s: 5 m into the section gives 3 + 0.01 * 5 = 3.05.
            Assert.Equal(3.05, road.LaneSections[1].Lanes.Single(x => x.Id == -2).getWidthAtS(5), 9);
            // The lane curves are read at section s, so the offset record from road s = 0 starts
            // 30 m before the section.
            Assert.Equal(-30, road.LaneSections[1].Lanes[0].CentreFromRoad.GetStartS());
        }

        [Fact]
        public void LaneLinksRunAcrossSectionsRoadsAndTheJunction()
        {
            var editor = Open();
            var vms = editor.laneVMs;

            // Within road 1, lane -1 of the first section leads on to lane -1 of the second.
            Assert.Equal(new[] { Lane(editor, 1, 1, -1).Lane }, Lane(editor, 1, 0, -1).Lane.GetSuccessors(true, vms));
            Assert.Equal(new[] { Lane(editor, 1, 0, -2).Lane }, Lane(editor, 1, 1, -2).Lane.GetPredecessors(true, vms));
            // Distinct removes repeated entries before the comparison, so both junction roads, 10
            // and 11, must appear once each and in that order.
            Assert.Equal(new[] { Lane(editor, 10, 0, -1).Lane, Lane(editor, 11, 0, -1).Lane }, Lane(editor, 1, 1, -1).Lane.GetSuccessors(true, vms).Distinct());
            Assert.Equal(new[] { Lane(editor, 2, 0, -1).Lane }, Lane(editor, 10, 0, -1).Lane.GetSuccessors(true, vms));
            Assert.Equal(new[] { Lane(editor, 1, 1, -1).Lane }, Lane(editor, 10, 0, -1).Lane.GetPredecessors(true, vms));
            Assert.Equal(new[] { Lane(editor, 11, 0, -1).Lane }, Lane(editor, 3, 0, -1).Lane.GetPredecessors(true, vms));

            // A lane's view model steps along the same links.
            var vm = new RoadLaneVM(Lane(editor, 1, 0, -2).Lane, null);
            // The view model moves its own Lane along the link and returns true. Stepping back
            // with LanePredeccessor restores the start.
            Assert.True(vm.LaneSuccessor());
            Assert.Same(Lane(editor, 1, 1, -2).Lane, vm.Lane);
            Assert.True(vm.LanePredeccessor());
            Assert.Same(Lane(editor, 1, 0, -2).Lane, vm.Lane);
            vm.Lane = Lane(editor, 10, 0, -1).Lane;
            // Setting Lane directly lets stepping continue from a junction road, here road 10,
            // onto road 2.
            Assert.True(vm.LaneSuccessor());
            Assert.Same(Lane(editor, 2, 0, -1).Lane, vm.Lane);
        }

        [Fact]
        public void ALaneChangeBetweenAdjacentLanesStartsOnTheFirstAndEndsOnTheSecond()
        {
            var editor = Open();
            var first = Lane(editor, 1, 0, -1);
            var second = Lane(editor, 1, 0, -2);
            var info = new LaneChangeInfo { length = 10 };
            info.firstLane.Add(first);
            info.setStartPoint(first.CenterSeries.Points[5]);
            info.secondLane.Add(second);
            info.setTargetPoint(second.CenterSeries.Points[20]);

            RoadLaneVM finalLane;
            // The lane change is built from the start point at index 5, a 10 m blend, and the
            // target lane. calculate also reports the lane it ends on.
            var points = info.calculate(editor.laneVMs, out finalLane);

            Assert.Equal(1, info.direction);
            Assert.Equal(first.CenterSeries.Points[0].Y, points.First().Point.y, 9);
            Assert.Equal(second.CenterSeries.Points.Last().Y, points.Last().Point.y, 9);
            Assert.Same(second, finalLane);
            // The first lane up to the start, a blend over 10 m (halfway at 5 m), then the second lane.
            Assert.Equal(first.CenterSeries.Points[4].Y, points[4].Point.y, 9);
            // With points one metre apart, the blend runs from the start point 5 to 15, so it is
            // halfway at lane point 10. From there on, the output index runs one behind the lane
            // index.
            Assert.Equal((first.CenterSeries.Points[10].Y + second.CenterSeries.Points[10].Y) / 2, points[9].Point.y, 6);
            Assert.Equal(second.CenterSeries.Points[15].Y, points[14].Point.y, 9);
        }
    }
}
