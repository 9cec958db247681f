/*
 * Holds one plotted line: its points, its drawing style, the ScottPlot scatter plot that shows it,
 * and many public fields that describe the lane it stands for, its links and its swap and split
 * state. Update copies lane and road link data from parentVM, when one is set, and pushes colour
 * and thickness onto the scatter plot. Outside code sets and reads most of the other fields.
 */
using ScottPlot;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace OpenDRIVE_Ctrl
{
    public class DataPointSeries
    {
        public DataPointSeries()
        {
            Points = new List<DataPoint>();
        }

        public Color colour { get; set; }
        public float StrokeThickness { get; set; }
        public List<DataPoint> Points { get; }
        public List<CurvePoint2d> laneChangePoints { get; set; }

        public bool drivingLane;
        public int id;
        public int parentID;
        /// <summary>
        /// Int32.MinValue marks an id as not set, here and in the other id fields initialised to
        /// it.
        /// </summary>
        public int splitID = Int32.MinValue;
        public int predecessorSplit = Int32.MinValue;
        public int successorSplit = Int32.MinValue;
        public RoadLaneVM parentVM;
        public PlottableScatter scatterGraph;
        public int successorID;
        public int predecessorID;
        public bool unImportant;
        public bool singularSplit;
        private bool selectable = true;
        public int roadSwapId = Int32.MinValue;
        public int laneSwapId = Int32.MinValue;
        public bool isHighlightedLane;
        public bool isSignal;
        public Signal signalRef;
        public bool laneSwap;
        public bool swappingLane;
        public RoadLaneVM startSwapLane;
        public RoadLaneVM endSwapLane;
        public List<RoadLaneVM> swapLanes = new List<RoadLaneVM>();
        public DataPoint breakPoint;
        public bool pastLane;
        public int roadJunctionID = Int32.MinValue;
        public int roadSuccessorID = Int32.MinValue;
        public int roadPredecessorID = Int32.MinValue;
        public bool wasTowardsSuccessor;
        public RoadElementType sucessorType;
        public RoadElementType predecessorType;

        protected object GetItem(int i)
        {
            return Points[i];
        }

        /// <summary>
        /// Linear search for the first point with exactly these coordinates; returns null when none
        /// matches, including on an empty series.
        /// </summary>
        protected object FindItem(double x, double y)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                if (Points[i].X == x)
                {
                    if (Points[i].Y == y)
                    {
                        return Points[i];
                    }
                }
            }

            return null;
        }

        public void SetID(int _id)
        {
            this.id = _id;
        }

        public float FindID()
        {
            return id;
        }

        /// <summary>
        /// With no parentVM, the link fields keep their last values and only the style is
        /// refreshed. scatterGraph must already be assigned, because the style is written to it in
        /// every case.
        /// </summary>
        public void Update()
        {
            if (this.parentVM != null)
            {
                this.successorID = this.parentVM.Lane.SuccessorId;
                this.predecessorID = this.parentVM.Lane.PredecessorId;
                // Lane.Parent.Parent is the owner of the lane's section list, so the types and ids
                // read from it are links of that owner, while the two ids above are the lane's own
                // links.
                this.sucessorType = this.parentVM.Lane.Parent.Parent.SuccessorType;
                this.predecessorType = this.parentVM.Lane.Parent.Parent.PredecessorType;
                
                this.roadJunctionID = this.parentVM.Lane.Parent.Parent.JunctionId;
                this.roadSuccessorID = this.parentVM.Lane.Parent.Parent.SuccessorId;
                this.roadPredecessorID = this.parentVM.Lane.Parent.Parent.PredecessorId;
            }


            this.scatterGraph.color = this.colour;
            this.scatterGraph.lineWidth = this.StrokeThickness;

        }

        public void SplitLane()
        {
            foreach (DataPoint point in this.Points)
            {
                
            }
        }

        public void SetUnselectable()
        {
            selectable = false;
        }

        public void SetSelectable()
        {
            selectable = true;
        }
    }
}
