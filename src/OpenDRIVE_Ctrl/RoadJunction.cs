/*
 * Stores junction connections, each joining an incoming road to a connecting road with links
 * between lane ids. GetLanesConnectedTo runs two passes: lanes on an incoming road map forward to
 * lanes on the connecting roads, and lanes on a connecting road map back to lanes on the incoming
 * roads. The given lane reaches its road and the whole definition through its Parent chain, and
 * results are produced lazily as the caller enumerates.
 */
using System.Collections.Generic;
using System.Linq;

namespace OpenDRIVE_Ctrl
{
    public class RoadLaneLink
    {
        public int FromId = int.MinValue;
        public int ToId = int.MinValue;
    }

    public class RoadConnection
    {
        public readonly System.Collections.Generic.List<RoadLaneLink> LaneLinks = new System.Collections.Generic.List<RoadLaneLink>();
        public int Id = int.MinValue, IncomingRoadId = int.MinValue, ConnectingRoadId = int.MinValue;
    }

    public class RoadJunction
    {
        public readonly System.Collections.Generic.List<RoadConnection> Connections = new System.Collections.Generic.List<RoadConnection>();
        public int Id = int.MinValue;

        public IEnumerable<RoadLane> GetLanesConnectedTo(RoadLane lane)
        {
            // lane.Parent is the lane section, its Parent the road, and that road's Parent the
            // definition.
            var thisRoad = lane.Parent.Parent;
            var parent = lane.Parent.Parent.Parent;

            foreach (var connection in Connections.Where(x => x.IncomingRoadId == thisRoad.Id))
            {
                foreach (var link in connection.LaneLinks.Where(x => x.FromId == lane.Id))
                {
                    var road = parent.Roads.FirstOrDefault(x => x.Id == connection.ConnectingRoadId);
                    if (road == null)
                    {
                        LoggingClass.logger.Info("Failed to find road {0}.", connection.ConnectingRoadId);
                        continue;
                    }

                    // The connecting road touches this junction at its start if its predecessor
                    // link names this junction, so the first section is used; otherwise the last.
                    var laneOut = (road.PredecessorId == Id && road.PredecessorType == RoadElementType.JUNCTION
                            ? road.LaneSections.First()
                            : road.LaneSections.Last())
                        .Lanes.FirstOrDefault(x => x.Id == link.ToId);

                    // Links naming a lane id absent from the chosen section are skipped without
                    // logging.
                    if (laneOut != null) yield return laneOut;
                }
            }

            foreach (var connection in Connections.Where(x => x.ConnectingRoadId == thisRoad.Id))
            {
                foreach (var link in connection.LaneLinks.Where(x => x.ToId == lane.Id))
                {
                    var road = parent.Roads.FirstOrDefault(x => x.Id == connection.IncomingRoadId);
                    if (road == null)
                    {
                        LoggingClass.logger.Info("Failed to find road {0}.", connection.IncomingRoadId);
                        continue;
                    }

                    // The incoming road meets this junction at its end when its successor link
                    // names it, so the last section is used; otherwise the first.
                    var laneOut = (road.SuccessorId == Id && road.SuccessorType == RoadElementType.JUNCTION
                            ? road.LaneSections.Last()
                            : road.LaneSections.First())
                        .Lanes.FirstOrDefault(x => x.Id == link.FromId);

                    if (laneOut != null) yield return laneOut;
                }
            }
        }
    }
}
