/*
 * Parses an OpenDRIVE XML file into an OpenDriveDefinition in three passes over the root: roads
 * first, then controllers, then junctions. Each road gets its links, plan-view geometry pieces,
 * elevation and lane offset cubics, lane sections and signals. Within a section the left lanes are
 * built before the right lanes, and each lane's borders are chained outward from the lane offset.
 * One counter gives every lane a uniqueID in file order. The small helpers read absent elements as
 * null or empty and absent attributes as 0.0 or int.MinValue, so missing optional parts come
 * through as empty or zero, while malformed numbers throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnusualFormats.OpenDRIVE;

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// Reads an OpenDRIVE (.xodr) file into an OpenDriveDefinition.
    /// </summary>
    public static class RoadHelper
    {
        /// <summary>
        /// Throws InvalidDataException when the file is not OpenDRIVE.
        /// </summary>
        public static OpenDriveDefinition ReadOpenDrive(string fileName)
        {
            XElement root;
            try
            {
                // Only malformed XML is wrapped here; a missing or unreadable file passes its
                // IOException or access exception through to the caller.
                root = XDocument.Load(fileName).Root;
            }
            catch (System.Xml.XmlException ex)
            {
                throw new InvalidDataException(fileName + " is not an OpenDRIVE file.", ex);
            }
            // Only the local name is compared, so the root is accepted under any XML namespace.
            if (root.Name.LocalName != "OpenDRIVE")
                throw new InvalidDataException(fileName + " is not an OpenDRIVE file.");

            var definition = new OpenDriveDefinition();
            // Lanes are numbered in file order, so the same file always gives the same ids.
            int uniqueID = 0;

            foreach (XElement roadElement in Children(root, "road"))
            {
                var road = new Road(definition)
                {
                    Id = Int(roadElement, "id"),
                    JunctionId = Int(roadElement, "junction"),
                    length = Double(roadElement, "length")
                };
                XElement link = Child(roadElement, "link");
                // With no link element, link is null and Child passes the null on, so both stay
                // null and neither property below is assigned.
                XElement predecessor = Child(link, "predecessor"), successor = Child(link, "successor");
                if (predecessor != null)
                {
                    road.PredecessorType = ElementType(predecessor);
                    road.PredecessorId = Int(predecessor, "elementId");
                }
                if (successor != null)
                {
                    road.SuccessorType = ElementType(successor);
                    road.SuccessorId = Int(successor, "elementId");
                }

                // Geometry pieces keep their file order, and an absent planView gives an empty
                // sequence rather than an exception.
                road.Geometry = new PiecewiseCurve2d(Children(Child(roadElement, "planView"), "geometry").Select(ReadGeometry));
                road.Elevation = Cubics(Children(Child(roadElement, "elevationProfile"), "elevation"), "s");
                XElement lanes = Child(roadElement, "lanes");
                // An absent lanes element makes Children return nothing here and below, so the
                // road gets a zero offset and no sections.
                road.LaneOffset = Cubics(Children(lanes, "laneOffset"), "s");

                foreach (XElement sectionElement in Children(lanes, "laneSection"))
                {
                    var section = new RoadLaneSection(road) { s = Double(sectionElement, "s") };
                    // The lane offset is read at section-local s, as RoadLane.DiscretisePath reads
                    // the lane curves.
                    ICurve1d offset = road.LaneOffset.Shift(section.s);
                    // Worked example: with an offset of 0.5 and left lanes 1 and 2 of widths 3 and
                    // 2.5, lane 1 spans 0.5 to 3.5 with its centre at 2.0, and lane 2 spans 3.5 to
                    // 6.0 with its centre at 4.75.
                    ICurve1d border = offset;
                    // Ascending ids (1, 2, 3) walk outward from the centre line, so each lane's
                    // inner border is the previous lane's outer one.
                    foreach (XElement laneElement in Children(Child(sectionElement, "left"), "lane").OrderBy(x => Int(x, "id")))
                    {
                        // The post-increment hands out the current value, so ids run 0, 1, 2
                        // through the left lanes and then the right lanes of each section, road
                        // after road; the same file therefore always yields the same ids.
                        RoadLane lane = ReadLane(section, laneElement, uniqueID++);
                        lane.RightFromRoad = border;
                        lane.CentreFromRoad = border.Add(lane.Width.Half());
                        lane.LeftFromRoad = border.Add(lane.Width);
                        border = lane.LeftFromRoad;
                    }
                    // Right lanes start again from the offset and walk outward by descending id
                    // (-1, -2, -3), subtracting their widths. For example, a width-3 lane -1 at an
                    // offset of 0.5 spans 0.5 to -2.5 with its centre at -1.0.
                    border = offset;
                    foreach (XElement laneElement in Children(Child(sectionElement, "right"), "lane").OrderByDescending(x => Int(x, "id")))
                    {
                        RoadLane lane = ReadLane(section, laneElement, uniqueID++);
                        lane.LeftFromRoad = border;
                        lane.CentreFromRoad = border.Add(lane.Width.Half().Negate());
                        lane.RightFromRoad = border.Add(lane.Width.Negate());
                        border = lane.RightFromRoad;
                    }
                    road.LaneSections.Add(section);
                }

                foreach (XElement signalElement in Children(Child(roadElement, "signals"), "signal"))
                {
                    // A missing id or name attribute gives a null string, and a missing s or t
                    // gives 0.0.
                    road.roadSignals.Add(new Signal
                    {
                        Id = (string)signalElement.Attribute("id"),
                        Name = (string)signalElement.Attribute("name"),
                        s = Double(signalElement, "s"),
                        t = Double(signalElement, "t")
                    });
                }
                definition.Roads.Add(road);
            }

            foreach (XElement controllerElement in Children(root, "controller"))
            {
                var manager = new SignalManager { Id = (string)controllerElement.Attribute("id") };
                // A control element without a signalId attribute adds a null entry to SignalIds.
                manager.SignalIds.AddRange(Children(controllerElement, "control").Select(x => (string)x.Attribute("signalId")));
                definition.SignalManagers.Add(manager);
            }

            foreach (XElement junctionElement in Children(root, "junction"))
            {
                var junction = new RoadJunction { Id = Int(junctionElement, "id") };
                foreach (XElement connectionElement in Children(junctionElement, "connection"))
                {
                    var connection = new RoadConnection
                    {
                        Id = Int(connectionElement, "id"),
                        IncomingRoadId = Int(connectionElement, "incomingRoad"),
                        ConnectingRoadId = Int(connectionElement, "connectingRoad")
                    };
                    // A missing from or to attribute leaves int.MinValue in the lane link.
                    connection.LaneLinks.AddRange(Children(connectionElement, "laneLink").Select(x => new RoadLaneLink { FromId = Int(x, "from"), ToId = Int(x, "to") }));
                    junction.Connections.Add(connection);
                }
                definition.Junctions.Add(junction);
            }

            return definition;
        }

        /// <summary>
        /// Parses one lane, adds it to section.Lanes and returns it so the caller can attach its
        /// borders. The caller's read order therefore fixes the order of the lanes in the section.
        /// </summary>
        private static RoadLane ReadLane(RoadLaneSection section, XElement laneElement, int uniqueID)
        {
            LaneType type;
            // Parsing ignores case, so "driving" becomes DRIVING; a missing attribute or an
            // unknown name gives NONE.
            if (!Enum.TryParse((string)laneElement.Attribute("type"), true, out type))
                type = LaneType.NONE;
            XElement link = Child(laneElement, "link");
            var lane = new RoadLane(section)
            {
                Id = Int(laneElement, "id"),
                Type = type,
                uniqueID = uniqueID,
                // Width records start at sOffset, measured from the section start.
                Width = Cubics(Children(laneElement, "width"), "sOffset")
            };
            // These are the lane id attributes of the linked lanes, not uniqueIDs; when a link is
            // absent, the property is left unassigned.
            if (Child(link, "predecessor") != null)
                lane.PredecessorId = Int(Child(link, "predecessor"), "id");
            if (Child(link, "successor") != null)
                lane.SuccessorId = Int(Child(link, "successor"), "id");
            section.Lanes.Add(lane);
            return lane;
        }

        private static ICurve2d ReadGeometry(XElement geometry)
        {
            double s = Double(geometry, "s"), x = Double(geometry, "x"), y = Double(geometry, "y");
            double hdg = Double(geometry, "hdg"), length = Double(geometry, "length");
            // The first child element of geometry names the shape. A line leaves curvStart and
            // curvEnd unassigned, an arc sets both to its single curvature, and a spiral sets them
            // separately.
            XElement shape = geometry.Elements().First();
            switch (shape.Name.LocalName)
            {
                case "line":
                    return new Clothoid2d { s = s, x = x, y = y, hdg = hdg, length = length };
                case "arc":
                    double curvature = Double(shape, "curvature");
                    return new Clothoid2d { s = s, x = x, y = y, hdg = hdg, length = length, curvStart = curvature, curvEnd = curvature };
                case "spiral":
                    return new Clothoid2d { s = s, x = x, y = y, hdg = hdg, length = length, curvStart = Double(shape, "curvStart"), curvEnd = Double(shape, "curvEnd") };
                case "poly3":
                    return new CubicOffset2d { s = s, x = x, y = y, hdg = hdg, length = length, a = Double(shape, "a"), b = Double(shape, "b"), c = Double(shape, "c"), d = Double(shape, "d") };
                case "paramPoly3":
                    return new CubicParametric2d
                    {
                        s = s, x = x, y = y, hdg = hdg, length = length,
                        au = Double(shape, "aU"), bu = Double(shape, "bU"), cu = Double(shape, "cU"), du = Double(shape, "dU"),
                        av = Double(shape, "aV"), bv = Double(shape, "bV"), cv = Double(shape, "cV"), dv = Double(shape, "dV")
                    };
                // Any other shape name aborts the whole read with InvalidDataException.
                default:
                    throw new InvalidDataException("Unknown geometry " + shape.Name.LocalName + ".");
            }
        }

        /// <summary>
        /// The cubic records (a + b ds + c ds² + d ds³ from their start) as one curve; zero where
        /// there are none.
        /// </summary>
        private static ICurve1d Cubics(IEnumerable<XElement> records, string startAttribute)
        {
            // Each record starts at the value of its own start attribute; for example, width
            // records at sOffset 0 and 12 become two pieces in file order.
            var cubics = records.Select(x => (ICurve1d)new Cubic1d(Double(x, startAttribute), Double(x, "a"), Double(x, "b"), Double(x, "c"), Double(x, "d"))).ToList();
            // With no records the result is one all-zero cubic starting at 0, so callers still get
            // a curve to add, halve or shift.
            if (cubics.Count == 0)
                return new Cubic1d(0, 0, 0, 0, 0);
            return new PiecewiseCurve1d(cubics);
        }

        private static RoadElementType ElementType(XElement link)
        {
            // Only the exact text "junction" selects JUNCTION; a missing attribute or any other
            // value reads as ROAD.
            return (string)link.Attribute("elementType") == "junction" ? RoadElementType.JUNCTION : RoadElementType.ROAD;
        }

        private static XElement Child(XElement parent, string name)
        {
            // The null-conditional lets calls chain through absent elements, returning null
            // instead of throwing.
            return parent?.Elements().FirstOrDefault(x => x.Name.LocalName == name);
        }

        private static IEnumerable<XElement> Children(XElement parent, string name)
        {
            // Names are matched by local name, so namespaces are ignored here as they are in
            // Child.
            return parent == null ? Enumerable.Empty<XElement>() : parent.Elements().Where(x => x.Name.LocalName == name);
        }

        private static double Double(XElement element, string attribute)
        {
            var value = (string)element.Attribute(attribute);
            // The invariant culture makes "12.5" read the same in every locale; text that is not a
            // number throws FormatException.
            return value == null ? 0.0 : double.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An absent id stays int.MinValue, the model's "not set".
        /// </summary>
        private static int Int(XElement element, string attribute)
        {
            var value = (string)element.Attribute(attribute);
            // int.Parse throws FormatException on text such as "1.0" and OverflowException outside
            // the int range, and OpenRoad catches both.
            return value == null ? int.MinValue : int.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
