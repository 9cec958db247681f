using System.Drawing;
using System;
using System.Linq;
using GlmSharp;

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// Pairs a road lane with its plotted centre line for route selection.
    /// </summary>
    public class RoadLaneVM
    {
        /// <summary>
        /// This class is for visual selection in cross-cutting / non-UI things i.e. senario editor pathing section.
        /// </summary>
        public RoadLane Lane;

        public readonly DataPointSeries CenterSeries;

        private int NumSelections;

        /// <summary>
        /// Moves to the predecessor lane of the current lane if one is defined.
        /// </summary>
        /// <returns> Whether a predecessor lane was found.</returns>
        public bool LanePredeccessor()
        {
            // The link id names a lane of the previous lane section; before the first section, a
            // lane of the linked road.
            var sections = this.Lane.Parent.Parent.LaneSections;
            int index = sections.IndexOf(this.Lane.Parent);
            RoadLaneSection section = index > 0 ? sections[index - 1] : this.Lane.Parent.GetPredecessor();
            if (section == null)
                return false;
            for (int i = 0; i < section.Lanes.Count(); i++)
            {
                if (section.Lanes[i].Id == this.Lane.PredecessorId)
                {
                    Lane = section.Lanes[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves to the successor lane of the current lane if one is defined.
        /// </summary>
        /// <returns> Whether a successor lane was found.</returns>
        public bool LaneSuccessor()
        {
            // The link id names a lane of the next lane section; after the last section, a lane of
            // the linked road.
            var sections = this.Lane.Parent.Parent.LaneSections;
            int index = sections.IndexOf(this.Lane.Parent);
            RoadLaneSection section = index < sections.Count - 1 ? sections[index + 1] : this.Lane.Parent.GetSuccessor();
            if (section == null)
                return false;
            for (int i = 0; i < section.Lanes.Count(); i++)
            {
                if (section.Lanes[i].Id == this.Lane.SuccessorId)
                {
                    Lane = section.Lanes[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Increments a counter to hacky-ly track if a vm is selected multiple times (i.e. northbound and southbound selections of the same vm). 
        /// Then updates colour to show this selection.
        /// </summary>
        public void Select()
        {
            // The counter is not clamped, so an unmatched Deselect can take it below zero and
            // still count as selected.
            this.NumSelections++;
            this.UpdateColour();
        }

        /// <summary>
        /// Decrements a counter to hacky-ly track if a vm is selected multiple times (i.e. northbound and southbound selections of the same vm).
        /// Then updates colour to show this deselection.
        /// </summary>
        public void Deselect()
        {
            this.NumSelections--;
            this.UpdateColour();
        }

        /// <summary>
        /// Changes the stroke thickness of the lane's center series and marks it as selectable.
        /// </summary>
        public void SetSelectable()
        {
            this.CenterSeries.StrokeThickness = 2.0f;
            this.CenterSeries.SetSelectable();
        }

        /// <summary>
        /// Decides whether the respective lane should be highlighted by changing the colour and stroke thickness based on the number of direction selections the vm has.
        /// </summary>
        public void UpdateColour()
        {
            // Selection is shown only by line width; both branches use blue.
            if (NumSelections == 0)
            {
                this.CenterSeries.colour = Color.Blue;
                this.CenterSeries.StrokeThickness = 0.5f;
            }
            else
            {
                this.CenterSeries.colour = Color.Blue;
                this.CenterSeries.StrokeThickness = 0.6f;
            }
            // Only the colour is pushed to the plot here; the thickness change shows after
            // DataPointSeries.Update.
            this.CenterSeries.scatterGraph.color = this.CenterSeries.colour;
        }

        public RoadLaneVM(RoadLane lane, DataPointSeries centerSeries)
        {
            Lane = lane;
            CenterSeries = centerSeries;
        }
    }

    /// <summary>
    /// Mutable struct, so ModifyS, SetK and ModifyK change only the copy they are called on; a copy
    /// read from a list or property is not updated.
    /// </summary>
    public struct RoadPathPoint
    {
        public GlmSharp.dvec3 P;
        public double w;
        public double offset;
        public double k;
        public string orientation;
        public int id;
        public double startS;
        public double s;

        public void ModifyS(double sMod)
        {
            // Shifts startS only; s is left as is.
            this.startS += sMod;
        }

        public void SetK(double kSet)
        {
            this.k = kSet;
        }

        public void ModifyK(double kMod)
        {
            this.k += kMod;
        }
    }
}
