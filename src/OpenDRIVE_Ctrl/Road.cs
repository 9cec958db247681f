/*
 * Models roads with plan geometry, elevation, lane offset, lane sections and signals, linked by id
 * and type to a predecessor and successor that is either a road or a junction. OpenDriveDefinition
 * holds all roads, junctions and signal managers, and each road keeps its definition so links can
 * be resolved by id. IsSucceededBy resolves the successor link, searching the junction's
 * connections when that link names a junction.
 */
using System.Linq;

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// What a road link points at.
    /// </summary>
    public enum RoadElementType
    {
        ROAD,
        JUNCTION
    }

    public class Road
    {
        public ICurve2d Geometry;
        public ICurve1d Elevation;
        public ICurve1d LaneOffset;

        public double length;

        public RoadElementType PredecessorType;
        public RoadElementType SuccessorType;
        public readonly OpenDriveDefinition Parent;

        public bool IsSucceededBy(Road rd)
        {
            if (SuccessorType == RoadElementType.JUNCTION)
            {
                var junction = Parent.Junctions.FirstOrDefault(x => x.Id == SuccessorId);
                if (junction == null)
                {
                    LoggingClass.logger.Info("Could not find junction {0}." + SuccessorId);
                    return false;
                }

                // Through a junction, rd counts as a successor if it is the incoming or connecting
                // road of any connection there.
                return junction.Connections.SelectMany(x => new[]
                {
                    x.ConnectingRoadId,
                    x.IncomingRoadId
                }).Contains(rd.Id);
            }

            // For a road link, only the ids are compared.
            return rd.Id == SuccessorId;
        }

        public readonly System.Collections.Generic.List<RoadLaneSection> LaneSections = new System.Collections.Generic.List<RoadLaneSection>();
        public readonly System.Collections.Generic.List<Signal> roadSignals = new System.Collections.Generic.List<Signal>();

        /// <summary>
        /// int.MinValue marks an id that has not been assigned.
        /// </summary>
        public int Id = int.MinValue;
        public int JunctionId = int.MinValue;
        public int PredecessorId = int.MinValue;
        public int SuccessorId = int.MinValue;

        public Road(OpenDriveDefinition parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Returns an index into LaneSections, not an id: the last section whose s is strictly
        /// below s, assuming sections are sorted by s. With section starts 0 and 50, s 50 gives 0
        /// and s 60 gives 1; an empty list also gives 0.
        /// </summary>
        public int sectionIdFromS(double s)
        {
            int index = 0;
            while (index < LaneSections.Count - 1 && s > LaneSections[index + 1].s) index++;
            return index;
        }
    }

    public class OpenDriveDefinition
    {
        public readonly System.Collections.Generic.List<Road> Roads = new System.Collections.Generic.List<Road>();
        public readonly System.Collections.Generic.List<RoadJunction> Junctions = new System.Collections.Generic.List<RoadJunction>();

        public readonly System.Collections.Generic.List<SignalManager> SignalManagers =
            new System.Collections.Generic.List<SignalManager>();

        /// <summary>
        /// Linear search comparing the double argument with each int id; returns null when none
        /// match.
        /// </summary>
        public Road roadFromID(double roadID)
        {
            foreach (Road road in Roads)
            {
                if (road.Id == roadID) return road;
            }

            return null;
        }
    }
}
