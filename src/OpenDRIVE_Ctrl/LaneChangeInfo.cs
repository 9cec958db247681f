/*
 * Builds the point list of a lane change and the small records used to save, export and draw it.
 * LaneChangeInfo first fixes a start index and a travel direction from clicked points. calculate
 * then walks two cursors, one along the chain of lanes in firstLane and one along secondLane, one
 * point at a time. It blends their positions and curvature with a sine easing until the distance
 * run on the first chain reaches length. When a cursor runs off a lane, GetNextLaneSection1 or
 * GetNextLaneSection2 moves it onto the next lane; at a branch this can mean asking the user
 * through an event and blocking. laneChangeExport holds lanes as unique ids and resolves them back
 * to view models for laneChangeSave.
 */
using GlmSharp;
using ScottPlot;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static OpenDRIVE_Ctrl.RoadHelper;

namespace OpenDRIVE_Ctrl
{
    //Class for storing lane change points along with the line and lane to which the points belong.
    public class laneChangeConnection
    {
        public laneChangeConnection(laneChangeSave inputSave, LaneChangeInfo inputInfo)
        {
            this.lcSave = inputSave;
            this.lcInfo = inputInfo;
        }

        public laneChangeSave lcSave;
        public LaneChangeInfo lcInfo;
    }

    public class laneChangeDrawings
    {
        public ScottPlot.PlottableScatter plt;
        public double id;

        public laneChangeDrawings(ScottPlot.PlottableScatter _plt, double _id)
        {
            this.plt = _plt;
            this.id = _id;
        }
    }

    public class laneChangeExport
    {
        public int firstLane;
        public int secondLane;

        public DataPoint firstPoint;
        public DataPoint secondPoint;

        public double laneChangeSize;
        public List<CurvePoint2d> exportPoints;

        public int finalLane;
        public int finalIdx;

        public int savedLn1;
        public int savedLn2;

        public laneChangeExport(int _firstLane, int _secondLane, DataPoint _firstPoint, DataPoint _secondPoint, double _laneChangeSize, List<CurvePoint2d> _exportPoints, int _finalLane, int _finalIdx, int _savedLn1, int _savedLn2)
        {
            this.firstLane = _firstLane;
            this.secondLane = _secondLane;
            this.firstPoint = _firstPoint;
            this.secondPoint = _secondPoint;
            this.laneChangeSize = _laneChangeSize;
            this.exportPoints = _exportPoints;
            this.finalLane = _finalLane;
            this.finalIdx = _finalIdx;
            this.savedLn1 = _savedLn1;
            this.savedLn2 = _savedLn2;
        }

        /// <summary>
        /// Resolves each stored unique id by scanning input. When several entries share an id, the
        /// last one wins, and an id with no match leaves that lane null in the result. Points, size
        /// and index are passed through as the same objects.
        /// </summary>
        public laneChangeSave convertToLaneChangeSave(List<RoadLaneVM> input)
        {
            RoadLaneVM saveFLane = null;
            RoadLaneVM saveSLane = null;
            RoadLaneVM saveFinalLane = null;

            RoadLane saveLn1 = null;
            RoadLane saveLn2 = null;

            foreach (RoadLaneVM element in input)
            {
                if (element.Lane.uniqueID == firstLane)
                {
                    saveFLane = element;
                }

                if (element.Lane.uniqueID == secondLane)
                {
                    saveSLane = element;
                }

                if (element.Lane.uniqueID == finalLane)
                {
                    saveFinalLane = element;
                }

                if (element.Lane.uniqueID == savedLn1)
                {
                    saveLn1 = element.Lane;
                }

                if (element.Lane.uniqueID == savedLn2)
                {
                    saveLn2 = element.Lane;
                }
            }

            return new laneChangeSave(saveFLane, saveSLane, this.firstPoint, this.secondPoint, this.laneChangeSize, this.exportPoints, saveFinalLane, this.finalIdx, saveLn1, saveLn2);
        }
    }

    //Class for saving lane changes - Lane definitions now held in these save files.
    public class laneChangeSave
    {
        public laneChangeSave(RoadLaneVM _firstLane, RoadLaneVM _secondLane, DataPoint _firstPoint, DataPoint _secondPoint, double _laneChangeSize, List<CurvePoint2d> _exportPoints, RoadLaneVM _finalLane, int _finalIdx, RoadLane _savedLn1, RoadLane _savedLn2)
        {
            this.firstLane = _firstLane;
            this.secondLane = _secondLane;
            this.firstPoint = _firstPoint;
            this.secondPoint = _secondPoint;
            this.laneChangeSize = _laneChangeSize;
            this.exportPoints = _exportPoints;
            this.finalLane = _finalLane;
            this.finalIdx = _finalIdx;
            this.savedLn1 = _savedLn1;
            this.savedLn2 = _savedLn2;
        }

        public RoadLaneVM firstLane;
        public RoadLaneVM secondLane;

        public DataPoint firstPoint;
        public DataPoint secondPoint;

        public double laneChangeSize;
        public List<CurvePoint2d> exportPoints;

        public RoadLaneVM finalLane;
        public int finalIdx;

        public RoadLane savedLn1;
        public RoadLane savedLn2;
    }

    public class speedProfile
    {
        public bool isAccelLimited;
        public double constantSpeed;
        public double maxSpeed;
        public double maxLatAccel;
        public double maxForwardAccel;
        public double maxBrakeAccel;

        public speedProfile(bool _isAccelLimited, double _constantSpeed, double _maxSpeed, double _maxLatAccel, double _maxForwardAccel, double _maxBrakeAccel)
        {
            this.isAccelLimited = _isAccelLimited;
            this.constantSpeed = _constantSpeed;
            this.maxSpeed = _maxSpeed;
            this.maxLatAccel = _maxLatAccel;
            this.maxForwardAccel = _maxForwardAccel;
            this.maxBrakeAccel = _maxBrakeAccel;
        }
    }
}

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// Holds a lane change from the chain in firstLane to the chain in secondLane and the state of
    /// the last calculate run. Chains grow while calculating, and a branch with several followers
    /// raises getUserChoice and blocks until waitForSelection is set again; a lane with no follower
    /// throws.
    /// </summary>
    public class LaneChangeInfo
    {
        /// <summary>
        /// Raised when a chain reaches a branch; Lane is 1 for the first chain and 2 for the
        /// second. The handler must append the chosen lane to firstLane or secondLane and then set
        /// waitForSelection, because the waiting code reads the chosen lane back as the chain's
        /// last entry.
        /// </summary>
        public delegate void UserChoiceEvent(List<RoadLaneVM> AvailableToSelect, int Lane);

        public event UserChoiceEvent getUserChoice;

        /// <summary>
        /// Cleared at the end of every calculate run that finishes.
        /// </summary>
        public bool needToCalculate;

        /// <summary>
        /// Lanes of each chain in travel order. Index 0 is the lane the change starts on, and lanes
        /// are appended as the cursors move past the known ones.
        /// </summary>
        public List<RoadLaneVM> firstLane = new List<RoadLaneVM>();
        public List<RoadLaneVM> secondLane = new List<RoadLaneVM>();
        private double _sStart ;
        private int _startIdx ;
        /// <summary>
        /// Travel direction along the discretised path: 1 toward higher indices, -1 toward lower
        /// ones. setTargetPoint sets it.
        /// </summary>
        public int direction = 0;
        /// <summary>
        /// Distance along the first chain over which the blend runs from the first lane to the
        /// second.
        /// </summary>
        public double length;

        

        public List<CurvePoint2d> exportPoints;
        /// <summary>
        /// Must be assigned before calculate can reach a branch that needs a user choice; the
        /// calculating thread waits on it.
        /// </summary>
        public ManualResetEventSlim waitForSelection;

        public double sStart
        {
            get { return _sStart; }
        }
        public int startIdx
        {
            get { return _startIdx; }
        }
        public int finalIdx
        {
            get { return idx2; }
        }

        

        /// <summary>
        /// Finds the clicked point by exact coordinate match on the same discretisation that
        /// calculate uses, so mousePoint must be one of those sampled points. With no match, sStart
        /// and startIdx stay as they were.
        /// </summary>
        public void setStartPoint(DataPoint mousePoint)
        {
            List<RoadPathPoint> tempList = this.firstLane.First().Lane.DiscretisePath(null, 0, 0, 1.0).ToList();
            for (int i = 0; i < tempList.Count; i++)
            {
                RoadPathPoint line = tempList[i];
                if (line.P.x == mousePoint.X && line.P.y == mousePoint.Y)
                {
                    _sStart = line.s;
                    _startIdx = i;
                    break;
                }
            }
        }

        public void setTargetPoint(DataPoint mousePoint)
        {
            List<RoadPathPoint> tempList = this.secondLane.Last().Lane.DiscretisePath(null, 0, 0, 1.0).ToList();
            for (int i = 0; i < tempList.Count; i++)
            {
                RoadPathPoint line = tempList[i];
                if (line.P.x == mousePoint.X && line.P.y == mousePoint.Y)
                {
                    // The target only fixes the direction. With startIdx 40 and the target matched
                    // at index 12, the change runs toward lower indices (-1). An equal or higher
                    // index gives 1, and no match leaves direction unchanged.
                    if (this.startIdx > i)
                        this.direction = -1;
                    else
                        this.direction = 1;
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the start to the first sampled point whose s exceeds new_s. For points at s 0, 1,
        /// 2, 3 and new_s 1.5, startIdx becomes 2 while sStart keeps 1.5 itself. If new_s is at or
        /// beyond every point's s, nothing changes.
        /// </summary>
        public void moveStartPoint(double new_s)
        {
            List<RoadPathPoint> tempList = this.firstLane.First().Lane.DiscretisePath(null, 0, 0, 1.0).ToList();
            for (int i = 0; i < tempList.Count; i++)
            {
                RoadPathPoint line = tempList[i];
                if (new_s < line.s)
                {
                    _sStart = new_s;
                    _startIdx = i;
                    break;
                }
            }
        }

        private bool RoughlyEqual(dvec3 a, dvec3 b, double threshold)
        {
            return dvec3.Distance(a, b) <= threshold;
        }

        public List<CurvePoint2d> calculate(List<RoadLaneVM> laneVMs)
        {
            RoadLaneVM dummy;
            return calculate(laneVMs, out dummy);
        }


        public List<CurvePoint2d> calculate(List<RoadLaneVM> laneVMs, out RoadLaneVM finalLane)
        {
            // Per-run state is reset here, so calculate can run again after the start changes.
            // Chain lanes gathered by earlier runs and savedLn1 and savedLn2 are kept, so earlier
            // branch choices are reused.
            exportPoints = new List<CurvePoint2d>();

            sOffset1 = 0.0;
            sStart1 = this.sStart;
            idx1 = this.startIdx;
            this.step1 = this.direction;
         
            sOffset2 = 0.0;
            sStart2 = this.sStart;
            idx2 = this.startIdx;
            this.step2 = this.direction;

            // Both cursors start at the same index and direction on the first lane of their chains
            // and then advance one index per loop pass. The second lane's points are therefore
            // paired with the first lane's by index, not by distance.
            ln1 = this.firstLane.First().Lane;
            ln2 = this.secondLane.First().Lane;

            permFirst = ln1.DiscretisePath(null, 0, 0, 1.0).ToList();
            permSecond = ln2.DiscretisePath(null, 0, 0, 1.0).ToList();

            firstLaneIdx = 0;
            secondLaneIdx = 0;

            // Copies the first lane's points unblended, with heading 0, from the end the travel
            // starts at up to, but not including, startIdx.
            int startLaneChange = (step1 > 0) ? 0 : permFirst.Count - 1;
            for (int currentIndex = startLaneChange; currentIndex != idx1; currentIndex += step1)
            {
                RoadPathPoint otherPoint = permFirst[currentIndex];
                exportPoints.Add(new CurvePoint2d(
                    otherPoint.s,
                    new dvec2(otherPoint.P.x, otherPoint.P.y),
                    otherPoint.k,
                    0.0));
            }


            // Each pass first advances both cursors by one point, or hands a cursor to the next
            // lane when it sits on the last point in its direction. nextSectionDirection 1 asks
            // for successors and 2 for predecessors.
            do
            {
                if (idx1 >= permFirst.Count - 1 && this.step1 > 0)
                {
                    //looking for other from first;
                    GetNextLaneSection1(ref laneVMs, 1);
                }
                else if (idx1 <= 0 && this.step1 < 0)
                {
                    GetNextLaneSection1(ref laneVMs, 2);
                }
                else
                {
                    idx1 += step1;
                }
                if (idx2 >= permSecond.Count - 1 && this.step2 > 0)
                {
                    GetNextLaneSection2(ref laneVMs, 1);
                }
                else if (idx2 <= 0 && this.step2 < 0)
                {
                    GetNextLaneSection2(ref laneVMs, 2);
                }
                else
                {
                    idx2 += step2;
                }

                // s is the distance run on the first chain. sOffset1 holds the totals of the lanes
                // already left, and the second term is the run on the current lane from where the
                // cursor entered it. The result is clamped to 0..length.
                s = Math.Min(this.length, Math.Max(0.0, sOffset1 + Math.Abs(permFirst[idx1].s - sStart1)));
                // Sine easing from 0 to 1. With length 20: s = 0 gives t = 0; s = 5 gives 0.5 +
                // 0.5 * sin(-pi/4) ≈ 0.146; s = 10 gives 0.5; s = 20 gives 1. The blend therefore
                // starts and ends with zero slope.
                double t = 0.5 + 0.5 * Math.Sin(-Math.PI/2 + s / (0.5 * this.length) * Math.PI/2);

                // Position and curvature are blended linearly with weight t; heading is written as
                // 0, as in the copied stretches.
                var newP = new dvec2(permFirst[idx1].P.x * (1.0 - t) + permSecond[idx2].P.x * t, permFirst[idx1].P.y * (1.0 - t) + permSecond[idx2].P.y * t);
                var newH = 0.0;
                var newK = permFirst[idx1].k * (1.0 - t) + permSecond[idx2].k * t;

                exportPoints.Add(new CurvePoint2d(s, newP, newK, newH));

            } while (s < this.length);
            // Because of the clamp, s equals length when the loop ends; the final lane is
            // whichever lane the second cursor is on at that point.
            finalLane = this.ln2.parentVM;

            // Copies the rest of the current second lane from idx2 to its far end in the cursor's
            // direction. lastPoint is one past the end: Count going forward, -1 going backward.
            // Lanes after it in the chain are not walked.
            int lastPoint = (step2 > 0) ? permSecond.Count : -1;
            do
            {
                
                RoadPathPoint otherPoint = permSecond[idx2];
                exportPoints.Add(new CurvePoint2d(
                    otherPoint.s,
                    new dvec2(otherPoint.P.x, otherPoint.P.y),
                    otherPoint.k,
                    0.0));

                idx2 += step2;
            } while (idx2 != lastPoint);

            this.needToCalculate = false;
            return exportPoints;
        }

        /// <summary>
        /// Cursor state of the first chain: the current lane, its sampled points, the distance run
        /// on earlier lanes, the s where the cursor entered this lane, the point index and the
        /// position in firstLane. The second chain mirrors it below.
        /// </summary>
        private RoadLane ln1;
        private List<RoadPathPoint> permFirst;
        private double sOffset1;
        private double sStart1;
        private int idx1;
        private int firstLaneIdx;

        private RoadLane ln2;
        private List<RoadPathPoint> permSecond;
        private int step1 = 1;
        private int step2 = 1;
        private double sOffset2;
        private double sStart2;
        private int idx2;
        private int secondLaneIdx;
        private double s;
        /// <summary>
        /// Branch choices kept across runs, so a recalculation passes through the same branches
        /// without asking again.
        /// </summary>
        public RoadLane savedLn1 = null;
        public RoadLane savedLn2 = null;

        /// <summary>
        /// Order matters: the end point and the s run so far are saved before ln1 changes. Lanes
        /// already in firstLane come first; beyond that, a single follower is added to the chain,
        /// and otherwise the saved choice, when it is a follower, or a user-picked lane is used.
        /// </summary>
        private void GetNextLaneSection1(ref List<RoadLaneVM> laneVMs, int nextSectionDirection)
        {
            IEnumerable<RoadLane> lns;
            List<RoadLaneVM> possibleLn = new List<RoadLaneVM>();
            // Captures the point being left before ln1 changes; the end of the next lane nearer to
            // it decides where, and in which direction, the cursor enters.
            dvec3 temp = new dvec3(permFirst[idx1].P.x, permFirst[idx1].P.y, permFirst[idx1].P.z);
            sOffset1 += Math.Abs(permFirst[idx1].s - sStart1) ;

            firstLaneIdx++;
            if (firstLaneIdx < firstLane.Count)
            {
                ln1 = firstLane[firstLaneIdx].Lane;
            }
            else
            {
                if (nextSectionDirection == 1)
                {
                    lns = ln1.GetSuccessors(false, laneVMs);
                }
                else
                {
                    lns = ln1.GetPredecessors(false, laneVMs);
                }
                // Links become view models by lookup in laneVMs, so a linked lane with no view
                // model there is not a candidate.
                possibleLn.AddRange(laneVMs.Where(x => lns.Contains(x.Lane)));


                if (possibleLn.Count == 1)
                {
                    ln1 = possibleLn[0].Lane;
                    firstLane.Add(ln1.parentVM);
                }
                else
                {
                    // A saved choice is taken again only where it is one of the followers; a lane
                    // with none ends before the lane change does.
                    if (possibleLn.Count == 0)
                    {
                        throw new InvalidOperationException("The first lane ends before the lane change does.");
                    }
                    if (savedLn1 != null && possibleLn.Any(x => x.Lane == savedLn1))
                    {
                        // A reused saved choice is not appended to firstLane.
                        ln1 = savedLn1;
                    }
                    else
                    {
                        // Raises the event with Lane 1, then blocks this thread until
                        // waitForSelection is set. The chosen lane is read back as the last entry
                        // of firstLane.
                        getUserChoice(possibleLn, 1);
                        waitForSelection.Reset();
                        waitForSelection.Wait();
                        ln1 = firstLane.Last().Lane;
                        savedLn1 = ln1;
                    }
                }


            }
            permFirst = ln1.DiscretisePath(null, 0, 0, 1.0).ToList();
            // Example: leaving at (100, 0), a next lane sampled from (100.2, 0) to (150, 0) is
            // entered at index 0 going forward. A lane sampled the other way round is entered at
            // its last index going backward.
            if (dvec3.Distance(temp, permFirst[0].P) < dvec3.Distance(temp, permFirst[permFirst.Count - 1].P))
            {
                idx1 = 0;
                step1 = 1;
            }
            else
            {
                idx1 = permFirst.Count - 1;
                step1 = -1;
            }
            // sStart1 is the s of the entry point, so the s term in calculate counts distance from
            // where this lane was entered, whichever way the lane is walked.
            sStart1 = permFirst[idx1].s;
        }

        /// <summary>
        /// Works like GetNextLaneSection1 for the second chain: it adds to sOffset2, grows
        /// secondLane, reuses savedLn2 and raises getUserChoice with Lane 2. It then enters the
        /// next lane at the end nearer the point just left.
        /// </summary>
        private void GetNextLaneSection2(ref List<RoadLaneVM> laneVMs, int nextSectionDirection)
        {
            IEnumerable<RoadLane> lns;
            List<RoadLaneVM> possibleLn = new List<RoadLaneVM>();
            dvec3 temp = new dvec3(permSecond[idx2].P.x, permSecond[idx2].P.y, permSecond[idx2].P.z);
            sOffset2 += Math.Abs(permSecond[idx2].s - sStart2);
            secondLaneIdx++;

            if (secondLaneIdx < secondLane.Count)
            {
                ln2 = secondLane[secondLaneIdx].Lane;
            }
            else
            {
                if (nextSectionDirection == 1)
                {
                    lns = ln2.GetSuccessors(false, laneVMs);

                }
                else
                {
                    lns = ln2.GetPredecessors(false, laneVMs);
                }

                possibleLn.Clear();
                possibleLn.AddRange(laneVMs.Where(x => lns.Contains(x.Lane)));


                if (possibleLn.Count == 1)
                {
                    ln2 = possibleLn[0].Lane;
                    secondLane.Add(ln2.parentVM);
                }
                else
                {
                    // A saved choice is taken again only where it is one of the followers; a lane
                    // with none ends before the lane change does.
                    if (possibleLn.Count == 0)
                    {
                        throw new InvalidOperationException("The second lane ends before the lane change does.");
                    }
                    if (savedLn2 != null && possibleLn.Any(x => x.Lane == savedLn2))
                    {
                        ln2 = savedLn2;
                    }
                    else
                    {
                        getUserChoice(possibleLn, 2);
                        waitForSelection.Reset();
                        waitForSelection.Wait();
                        ln2 = secondLane.Last().Lane;
                        savedLn2 = ln2;
                    }
                }

               
            }
            permSecond = ln2.DiscretisePath(null, 0, 0, 1.0).ToList();
            if (dvec3.Distance(temp, permSecond[0].P) < dvec3.Distance(temp, permSecond[permSecond.Count - 1].P))
            {
                idx2 = 0;
                step2 = 1;
            }
            else
            {
                idx2 = permSecond.Count - 1;
                step2 = -1;
            }
            sStart2 = permSecond[idx2].s;
        }

    }



}
