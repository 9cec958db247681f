/*
 * Holds the lanes of one section of a road, starting at s, and finds the neighbouring section on a
 * directly linked road. GetNext resolves the linked road by id and picks that road's end section
 * that meets this road.
 */
using System.Linq;

namespace OpenDRIVE_Ctrl
{
    public class RoadLaneSection
    {
        public readonly Road Parent;
        public double s;

        public readonly System.Collections.Generic.List<RoadLane> Lanes = new System.Collections.Generic.List<RoadLane>();

        public RoadLaneSection(Road parent)
        {
            Parent = parent;
        }

        public RoadLaneSection GetSuccessor()
        {
            return GetNext(true);
        }

        public RoadLaneSection GetPredecessor()
        {
            return GetNext(false);
        }

        /// <summary>
        /// Compares the double argument with each int lane id; returns null when none match.
        /// </summary>
        public RoadLane getLaneFromID(double roadLaneSectionID)
        {
            foreach (RoadLane lane in Lanes)
            {
                if (roadLaneSectionID == lane.Id) return lane;
            }

            return null;
        }

        public RoadLaneSection GetNext(bool towardSuccessor)
        {
            if (towardSuccessor && Parent.SuccessorType == RoadElementType.ROAD)
            {
                var road = Parent.Parent.Roads.FirstOrDefault(x => x.Id == Parent.SuccessorId);
                if (road == null)
                {
                    LoggingClass.logger.Info("Could not find road {0}.", Parent.SuccessorId);
                    return null;
                }

                // If the linked road's successor is this road, the two meet at the linked road's
                // end, so its last section is returned; otherwise its first.
                if (road.IsSucceededBy(Parent)) return road.LaneSections.Last();
                return road.LaneSections.First();
            }

            if (!towardSuccessor && Parent.PredecessorType == RoadElementType.ROAD)
            {
                var road = Parent.Parent.Roads.FirstOrDefault(x => x.Id == Parent.PredecessorId);
                if (road == null)
                {
                    LoggingClass.logger.Info("Could not find road {0}.", Parent.PredecessorId);
                    return null;
                }

                // Same end choice as above, applied to the predecessor road.
                if (road.IsSucceededBy(Parent)) return road.LaneSections.Last();
                return road.LaneSections.First();
            }

            // Junction links in the requested direction return null; only direct road links are
            // followed.
            return null;
        }
    }
}
