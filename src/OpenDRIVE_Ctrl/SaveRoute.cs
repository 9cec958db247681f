/*
 * Plain records for storing a route and rebuilding it. savedRoute holds live lane view models.
 * exportRoute holds the same route with lanes and lane changes given as unique ids, and
 * convertToSavedRoute resolves those ids against a list of view models to produce a savedRoute.
 * Stop events and signal settings are records too.
 */
using System.Collections.Generic;

namespace OpenDRIVE_Ctrl
{
    public class savedSignalSettings
    {
        public savedSignalSettings(string _id, bool _waitCheck, double _waitTime)
        {
            this.id = _id;
            this.waitCheck = _waitCheck;
            this.waitTime = _waitTime;
        }

        public string id;
        public bool waitCheck;
        public double waitTime;
    }

    public class stopEvent
    {
        public stopEvent(DataPoint _eventPosition, double _stopTime, double _sValue, int _laneID)
        {
            this.eventPosition = _eventPosition;
            this.stopTime = _stopTime;
            this.sValue = _sValue;
            this.laneID = _laneID;
        }

        public DataPoint eventPosition;
        public double stopTime;
        public double sValue;
        public int laneID;
    }

    public class savedRoute
    {
        public savedRoute(List<RoadLaneVM> _route, string _name, Dictionary<string, stopEvent> _stopEvents, List<eventDefinition> _eventList, List<savedSignalSettings> _signalSettings, speedProfile _savedSpeedProfile, List<laneChangeSave> _savedLaneChanges)
        {
            this.route = _route;
            this.name = _name;
            this.stopEvents = _stopEvents;
            this.eventList = _eventList;
            this.signalSettings = _signalSettings;
            this.savedSpeedProfile = _savedSpeedProfile;
            this.savedLaneChanges = _savedLaneChanges;
        }

        public List<RoadLaneVM> route;
        public string name;
        public Dictionary<string, stopEvent> stopEvents;
        public List<eventDefinition> eventList;
        public List<savedSignalSettings> signalSettings;
        public speedProfile savedSpeedProfile;
        public List<laneChangeSave> savedLaneChanges;
    }

    public class exportRoute
    {
        public exportRoute(List<int> _routeId, string _name, string _roadFile, Dictionary<string, stopEvent> _stopEvents, List<eventDefinition> _eventList, List<savedSignalSettings> _signalSettings, speedProfile _savedSpeedProfile, List<laneChangeExport> _savedLaneChanges)
        {
            this.routeId = _routeId;
            this.name = _name;
            this.roadFile = _roadFile;
            this.stopEvents = _stopEvents;
            this.eventList = _eventList;
            this.signalSettings = _signalSettings;
            this.savedSpeedProfile = _savedSpeedProfile;
            this.savedLaneChanges = _savedLaneChanges;
        }

        public List<int> routeId;
        public string name;
        public string roadFile;
        public Dictionary<string, stopEvent> stopEvents;
        public List<eventDefinition> eventList;
        public List<savedSignalSettings> signalSettings;
        public speedProfile savedSpeedProfile;
        public List<laneChangeExport> savedLaneChanges;

        public savedRoute convertToSavedRoute(List<RoadLaneVM> input)
        {
            List<RoadLaneVM> convertedRoute = new List<RoadLaneVM>();

            // Keeps routeId order: for each id, the first view model with that unique id is
            // appended; an id with no match is dropped, and an id listed twice yields the lane
            // twice. Ids 7, 3, 7 give lanes 7, 3, 7.
            foreach (int laneName in routeId)
            {
                foreach (RoadLaneVM element in input)
                {
                    if (element.Lane.uniqueID == laneName)
                    {
                        convertedRoute.Add(element);
                        break;
                    }
                }
            }

            List<laneChangeSave> convertedLCList = new List<laneChangeSave>();

            // Each lane change resolves its own ids against the same input list; a lane id there
            // without a match becomes null instead of being dropped.
            foreach(laneChangeExport lcExportElement in this.savedLaneChanges)
            {
                convertedLCList.Add(lcExportElement.convertToLaneChangeSave(input));
            }

            // stopEvents, eventList, signalSettings and the speed profile are passed on as the
            // same objects, so the saved and export routes share them afterwards.
            return new savedRoute(convertedRoute, name, this.stopEvents, this.eventList, this.signalSettings, this.savedSpeedProfile, convertedLCList);

        }
    }




}
