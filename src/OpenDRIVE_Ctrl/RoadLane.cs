/*
 * Models one lane of a road lane section and answers two questions about it: which lanes follow or
 * precede it, and which points trace its path. GetSuccessors and GetPredecessors both delegate to
 * GetNextLanes. That lazy iterator first applies lane-swap state held on the lane's view model. It
 * then looks for a matching driving lane in a later or earlier section of the same road, then in
 * the adjacent section, and at a road end in the roads of a connecting junction. DiscretisePath
 * clamps a range to the road geometry and the lane section, then samples the geometry offset by a
 * lane curve, adding elevation and width at each point.
 */
using GlmSharp;
using Newtonsoft.Json;
using OpenDRIVE_Ctrl;
using System;
using System.Collections.Generic;
using System.Linq;
using UnusualFormats.OpenDRIVE;

namespace OpenDRIVE_Ctrl
{
    public class RoadLane
    {
        // ATTRIBUTES
        public int Id = int.MinValue;
        /// <summary>
        /// Link ids default to int.MinValue until set. GetNextLanes compares SuccessorId and
        /// PredecessorId against the Id of lanes in other sections and in junction roads.
        /// </summary>
        public int SuccessorId = int.MinValue;
        public int PredecessorId = int.MinValue;
        public int PosLaneId = int.MinValue;
        public int NegLaneId = int.MinValue;
        public int uniqueID;
        public ICurve1d Width;
        public LaneType Type;

        // PARENT REFERENCE
        public readonly RoadLaneSection Parent;
        /// <summary>
        /// DiscretisePath evaluates these curves at s measured from the owning section's start.
        /// Left minus Right gives the reported width, and Centre is the default path offset.
        /// </summary>
        public ICurve1d LeftFromRoad, CentreFromRoad, RightFromRoad;
        /// <summary>
        /// View model whose CenterSeries carries the swap and split flags that GetNextLanes reads
        /// and writes. It must be set before that method is enumerated.
        /// </summary>
        public RoadLaneVM parentVM;

        // CONSTRUCTOR
        public RoadLane(RoadLaneSection parent)
        {
            this.Parent = parent;
        }

        // METHOD
        public double getWidthAtS(double sRoad)
        {
            // The road s value is passed to the width curve unchanged.
            return Width.GetVal(sRoad);
        }

         //Find all next road lanes from the current lane
        public IEnumerable<RoadLane> GetSuccessors(bool change, List<RoadLaneVM> laneVMs)
        {
            // GetNextLanes is an iterator, so nothing runs until the result is enumerated,
            // including the swap-state updates.
            return GetNextLanes(true, change, laneVMs);
        }

        public IEnumerable<RoadLane> GetPredecessors(bool change, List<RoadLaneVM> laneVMs)
        {
            return GetNextLanes(false, change, laneVMs);
        }

        /// <summary>
        /// When changePastLane is false, a first visit to a swap lane marks both of its ends as
        /// passed. When it is true, swap lanes are returned without touching that state.
        /// </summary>
        public IEnumerable<RoadLane> GetNextLanes(bool towardSuccessor, bool changePastLane, List<RoadLaneVM> laneVMs)  
        {          
            var currentRd = Parent.Parent; //road
            var openDRIVE = currentRd.Parent;
            // This may be null, in which case the road-end junction search below is used.
            var nextLaneSection = Parent.GetNext(towardSuccessor); //lane section

            //Check existance of Lane Swap for the current lane
            if (parentVM.CenterSeries.laneSwap)
            {
                LoggingClass.logger.Info("Lane Swap");
                foreach (RoadLaneVM laneVM in parentVM.CenterSeries.swapLanes)
                {
                    // Once a swap has been passed, its lanes are returned only when travelling
                    // opposite to the recorded direction. For example, if it was passed while
                    // moving toward successors, a later successor query skips them and a
                    // predecessor query yields them.
                    if (parentVM.CenterSeries.pastLane == true)
                    {
                        if (towardSuccessor == parentVM.CenterSeries.wasTowardsSuccessor)
                        {
                            continue;
                        }
                        else
                        {
                            LoggingClass.logger.Info("Swap lane returned as predeccessor");
                            yield return laneVM.Lane;
                        }
                    }
                    else
                    {
                        if (changePastLane == false)
                        {
                            // Both ends of the swap are marked, so a reverse query from either end
                            // finds the recorded direction.
                            laneVM.CenterSeries.startSwapLane.CenterSeries.pastLane = true;
                            laneVM.CenterSeries.endSwapLane.CenterSeries.pastLane = true;
                            laneVM.CenterSeries.startSwapLane.CenterSeries.wasTowardsSuccessor = towardSuccessor;
                            laneVM.CenterSeries.endSwapLane.CenterSeries.wasTowardsSuccessor = towardSuccessor;
                        }
                        LoggingClass.logger.Info("Swap lane highlighted as selection");
                        yield return laneVM.Lane;                        
                    }
                }
            }
            else
            {
                // When this lane has no swap, every swap in the supplied list is reset to not
                // passed, so leaving a swap region clears its state.
                foreach (RoadLaneVM laneVM in laneVMs)
                    if (laneVM.CenterSeries.laneSwap == true)
                        foreach (RoadLaneVM laneSwapVM in laneVM.CenterSeries.swapLanes)
                        {
                            laneSwapVM.CenterSeries.startSwapLane.CenterSeries.pastLane = false;
                            laneSwapVM.CenterSeries.endSwapLane.CenterSeries.pastLane = false;
                        }
            }                

            // Account for starts and ends of the road
            int id = 0;
            List<RoadLane> lanes = new List<RoadLane>();

            foreach (RoadLane l in Parent.Lanes)
            {
                if (l.Id == Id)
                {
                    id++;
                    lanes.Add(l);
                }
            }
            var indexLocal = lanes.IndexOf(this);
            var index = Parent.Lanes.IndexOf(this);
            var biggestPosNextLaneId = int.MinValue;
            var smallestNextNegLaneId = int.MinValue;
            var biggestNextNegLaneId = int.MinValue;
            var smallestPosNextLaneId = int.MinValue;
            
            //Find lanes within the same lane section
            if (biggestPosNextLaneId != int.MinValue && towardSuccessor && !parentVM.CenterSeries.singularSplit)
            {
                yield return Parent.Lanes[biggestNextNegLaneId];
            }
            else if (smallestNextNegLaneId != int.MinValue && !towardSuccessor && !parentVM.CenterSeries.singularSplit)
            {
                yield return Parent.Lanes[smallestPosNextLaneId];                
            }
            else
            {               
                //Find lanes within the neighbouring lane sections
                RoadLane altLane = null;
                double biggestS;               

                // Scans only later sections of this road and keeps the match with the smallest s,
                // which biggestS holds here. For example, from section 1 with matches in sections
                // at s=120 and s=200, the one at 120 wins. The candidate's split id must also
                // equal successorSplit.
                if (towardSuccessor)
                {
                    biggestS = double.MaxValue;
                    var currSectionIndex = Parent.Parent.LaneSections.IndexOf(Parent);
                    for (var i = currSectionIndex; i < Parent.Parent.LaneSections.Count; i++)
                        if (i != currSectionIndex)
                            for(var j = 0; j < Parent.Parent.LaneSections[i].Lanes.Count; j++)
                                if (Parent.Parent.LaneSections[i].Lanes[j].Id == SuccessorId && Parent.Parent.LaneSections[i].Lanes[j].Type == LaneType.DRIVING && parentVM.CenterSeries.successorSplit == Parent.Parent.LaneSections[i].Lanes[j].parentVM.CenterSeries.splitID && Parent.Parent.LaneSections[i].s < biggestS)
                                {
                                    altLane = Parent.Parent.LaneSections[i].Lanes[j];
                                    biggestS = Parent.Parent.LaneSections[i].s; ;
                                }                    
                }
                else if (!towardSuccessor)
                {
                    // Scans earlier sections from the nearest one downward. The altLane == null
                    // test stops the scan after the first section that holds a match, so the
                    // nearest preceding match is kept and its split id must equal
                    // predecessorSplit.
                    biggestS = double.MinValue;
                    var currSectionIndex = Parent.Parent.LaneSections.IndexOf(Parent);
                    for (var i = currSectionIndex; i >= 0; i--)
                        if (i != currSectionIndex && altLane == null)
                            for(var j = 0; j < Parent.Parent.LaneSections[i].Lanes.Count; j++)
                                if (Parent.Parent.LaneSections[i].Lanes[j].Id == PredecessorId && Parent.Parent.LaneSections[i].Lanes[j].Type == LaneType.DRIVING && parentVM.CenterSeries.predecessorSplit == Parent.Parent.LaneSections[i].Lanes[j].parentVM.CenterSeries.splitID && Parent.Parent.LaneSections[i].s > biggestS)
                                {
                                    biggestS = Parent.Parent.LaneSections[i].s;
                                    altLane = Parent.Parent.LaneSections[i].Lanes[j];
                                }
                }

                // A match in another section of this road takes priority over the adjacent-section
                // and junction lookups.
                if (altLane != null)
                {
                    yield return altLane;
                }
                else
                {
                    //Find laneSections in front of the lane sections
                    if (nextLaneSection != null)
                    {
                        RoadLane smallestIDLane = null;

                        if (smallestIDLane != null)
                        {
                            yield return smallestIDLane;
                        }

                        // Takes the first lane in the adjacent section whose Id equals the link id
                        // for the chosen direction.
                        var nextLane = nextLaneSection.Lanes.FirstOrDefault(x => x.Id == (towardSuccessor ? SuccessorId : PredecessorId));
                        if (nextLane != null)
                        {
                            yield return nextLane;
                        }
                    }
                    else
                    {
                        // At a road end, lanes are found only when the road links to a junction in
                        // that direction; a plain road-to-road link yields nothing here.
                        if (towardSuccessor)
                        {
                            if (currentRd.SuccessorType == RoadElementType.JUNCTION)
                            {
                                var junction = openDRIVE.Junctions.FirstOrDefault(j => j.Id == currentRd.SuccessorId);

                                // Lanes reported by the junction come first. They are followed by
                                // lanes of junction roads that link back to this road, matched on
                                // this lane's Id: from their last section for roads whose
                                // successor is this road, and from their first section for roads
                                // whose predecessor is this road.
                                foreach (var x in junction.GetLanesConnectedTo(this))
                                {
                                    yield return x;
                                }

                                var roadsInJunction = openDRIVE.Roads.Where(x => x.JunctionId == junction.Id);

                                foreach (Road r in roadsInJunction.Where(x => x.SuccessorId == currentRd.Id))
                                {
                                    foreach (var lane in r.LaneSections.Last().Lanes.Where(x => x.SuccessorId == Id))
                                    {
                                        yield return lane;
                                    }
                                }

                                foreach (Road r in roadsInJunction.Where(x => x.PredecessorId == currentRd.Id))
                                {
                                    foreach (var lane in r.LaneSections.First().Lanes.Where(x => x.PredecessorId == Id))
                                    {
                                        yield return lane;
                                    }
                                }
                            }
                        }
                        // If going backwards....
                        else
                        {
                            // Same junction search as the successor case, driven by the road's
                            // predecessor link.
                            if (currentRd.PredecessorType == RoadElementType.JUNCTION)
                            {
                                var Junction = openDRIVE.Junctions.FirstOrDefault(j => j.Id == currentRd.PredecessorId);

                                foreach (RoadLane x in Junction.GetLanesConnectedTo(this))
                                {
                                    yield return x;
                                }

                                var roadsInJunction = openDRIVE.Roads.Where(x => x.JunctionId == Junction.Id);

                                foreach (Road r in roadsInJunction.Where(x => x.SuccessorId == currentRd.Id))
                                {
                                    foreach (var lane in r.LaneSections.Last().Lanes.Where(x => x.SuccessorId == Id))
                                    {
                                        yield return lane;
                                    }
                                }
                                foreach (Road r in roadsInJunction.Where(x => x.PredecessorId == currentRd.Id))
                                {
                                    foreach (var lane in r.LaneSections.First().Lanes.Where(x => x.PredecessorId == Id))
                                    {
                                        yield return lane;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //Discretise lane path as per same function for road object
        public IEnumerable<RoadPathPoint> DiscretisePath(ICurve1d widthOffset = null,
            double start = 0, double end = 0, double step = 1)
        {
            // Without an offset curve, the path follows the lane centre.
            if (widthOffset == null)
                widthOffset = this.CentreFromRoad;

            var rd = Parent.Parent;
            var pv = Parent.Parent.Geometry;

            // Start and end must be within the geometry
            start = Math.Max(Math.Max(pv.GetStartS(), Parent.s), start);
            // An end of 0 means the end of the geometry or the road length, whichever is smaller.
            if (end == 0)
                end = Math.Min(pv.GetStartS() + pv.GetLength(), Parent.Parent.length);
            else
                end = Math.Min(Math.Min(pv.GetStartS() + pv.GetLength(), Parent.Parent.length), end);

            int currLaneIdx = rd.LaneSections.IndexOf(Parent);
            RoadLaneSection sec = rd.LaneSections[currLaneIdx];

            // For any section but the last, the range is also cut at the next section's start, so
            // the path stays inside this section.
            if (currLaneIdx < rd.LaneSections.Count - 1)
                end = Math.Min(end, rd.LaneSections[currLaneIdx + 1].s);

            // The offset curve is shifted by the section start, and the width curves are evaluated
            // at cpt.s - sec.s, because lane curves are measured from the section start. For
            // example, a section at s=100 and a point at s=130 evaluate them at 30. Elevation uses
            // the road s directly.
            foreach (CurvePoint2d cpt in pv.DiscretisePath(start, end, step, widthOffset.Shift(-sec.s)))
                yield return new RoadPathPoint()
                {
                    P = new dvec3(cpt.Point.x, 
                    cpt.Point.y, 
                    Parent.Parent.Elevation.GetVal(cpt.s)),
                    w = LeftFromRoad.GetVal(cpt.s - sec.s) - RightFromRoad.GetVal(cpt.s - sec.s),
                    offset = 0,
                    k = cpt.k,
                    orientation = "pos",
                    id = Id,
                    startS = start,
                    s = cpt.s
                };
        }
    }
}
