using System.Collections.Generic;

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

    /// <summary>
    /// Serialisable form of a lane change that refers to lanes by uniqueID instead of object
    /// references.
    /// </summary>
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
        /// Resolves each stored uniqueID against the given lanes; an ID with no match stays null,
        /// and with duplicate IDs the last match wins.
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
