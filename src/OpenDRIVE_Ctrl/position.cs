/*
 * Two data records for the scenario editor: a plain x, y position and an event definition.
 * eventDefinition turns the texts chosen for a condition and an action into numeric codes and
 * parsed integer parameters, all kept as doubles. A point can stand in for the distance parameter
 * of the distance-type conditions.
 */
using System;

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// Plain mutable coordinate pair; unlike DataPoint, its fields can change after construction.
    /// </summary>
    public class position
    {
            /// <summary>
            /// Class for defining positions consisting of x and y coordinates.
            /// </summary>
            public position(double inX, double inY)
            {
                this.x = inX;
                this.y = inY;
            }

            // Variables and initialization
            public double x;
            public double y;
    }

    public class eventDefinition
    {
        /// <summary>
        /// Class for defining an event within scenario editor
        /// </summary>
        public eventDefinition(string cName, string cOne, string cTwo, string cThree, string aName, string aOne, string aTwo, string aThree, string aFour,  bool ptReplaceDist, DataPoint pt)
        {
            // With ptReplaceDist, the point is kept and the condition's distance text is not
            // parsed. ptIndex, set by each distance-type condition, says which parameter the point
            // replaces: 1 for conditionOne, 2 for conditionTwo.
            if(ptReplaceDist)
            {
                this.distancePoint = pt;
                this.ptNotDistance = true;
            }

            // Names are matched exactly and case-sensitively, each in its own if. A name that
            // matches none leaves conditionName and its parameters at 0. Distance-type conditions
            // take codes 1 to 6, and comparison conditions take 7 to 11.
            if (cName == "Total Distance Covered Since Start")
            {
                this.conditionName = 1;
                if(!ptReplaceDist)
                {
                    // Int32.Parse throws FormatException on text that is not a whole number, so a
                    // distance such as "12.5" makes the constructor throw even though the field is
                    // a double.
                    this.conditionOne = Int32.Parse(cOne);
                }
                
                this.ptIndex = 1;
                this.conditionTwo = 0;
                this.conditionThree = 0;
            }
            if (cName == "Total Distance Since Last Step")
            {
                this.conditionName = 2;
                if(!ptReplaceDist)
                {
                    this.conditionOne = Int32.Parse(cOne);
                }
                
                this.ptIndex = 1;
                this.conditionTwo = 0;
                this.conditionThree = 0;
            }
            // Lap-based conditions always parse the lap count into conditionOne and put the
            // distance, or the point, in slot two.
            if (cName == "Lap Number of Laps and Distance Since Start")
            {
                this.conditionName = 3;
                this.conditionOne = Int32.Parse(cOne);
                if(!ptReplaceDist)
                {
                    this.conditionTwo = Int32.Parse(cTwo);
                }
                
                this.ptIndex = 2;
                this.conditionThree = 0;
            }
            // For this name with cOne "2" and a point given, conditionName is 4, conditionOne is
            // 2, conditionTwo stays 0 and ptIndex is 2.
            if (cName == "Number of Laps and Distance Since Last Step")
            {
                this.conditionName = 4;
                this.conditionOne = Int32.Parse(cOne);
                if(!ptReplaceDist)
                {
                    this.conditionTwo = Int32.Parse(cTwo);
                }
                
                this.ptIndex = 2;
                this.conditionThree = 0;
            }
            // Takes its single distance, or the point, in slot one, like the first two conditions.
            if (cName == "First Crossing Point (any lap)")
            {
                this.conditionName = 5;
                if(!ptReplaceDist)
                {
                    this.conditionOne = Int32.Parse(cOne);
                }
                
                this.ptIndex = 1;
                this.conditionTwo = 0;
                this.conditionThree = 0;
            }
            if (cName == "Position Around Lap After n Laps Since Last Step")
            {
                this.conditionName = 6;
                this.conditionOne = Int32.Parse(cOne);
                if(!ptReplaceDist)
                {
                    this.conditionTwo = Int32.Parse(cTwo);
                }
                
                this.ptIndex = 2;
                this.conditionThree = 0;
            }
            // Comparison conditions don't set ptIndex, and they parse cTwo even when ptReplaceDist
            // is set.
            if (cName == "Velocity")
            {
                this.conditionName = 7;
                // Comparison codes: < is 1, = is 2, > is 3; any other text leaves conditionOne at
                // 0. For Velocity with > and 30, the result is conditionName 7, conditionOne 3,
                // conditionTwo 30.
                if (cOne == "<")
                {
                    this.conditionOne = 1;
                }
                else if (cOne == "=")
                {
                    this.conditionOne = 2;
                }
                else if (cOne == ">")
                {
                    this.conditionOne = 3;
                }
                this.conditionTwo = Int32.Parse(cTwo);
                this.conditionThree = 0;
            }
            if (cName == "Engine Speed")
            {
                this.conditionName = 8;
                if (cOne == "<")
                {
                    this.conditionOne = 1;
                }
                else if (cOne == "=")
                {
                    this.conditionOne = 2;
                }
                else if (cOne == ">")
                {
                    this.conditionOne = 3;
                }
                this.conditionTwo = Int32.Parse(cTwo);
                this.conditionThree = 0;
            }
            if (cName == "Time")
            {
                this.conditionName = 9;
                if (cOne == "<")
                {
                    this.conditionOne = 1;
                }
                else if (cOne == "=")
                {
                    this.conditionOne = 2;
                }
                else if (cOne == ">")
                {
                    this.conditionOne = 3;
                }
                this.conditionTwo = Int32.Parse(cTwo);
                this.conditionThree = 0;
            }
            if (cName == "Time Since Last Step")
            {
                this.conditionName = 10;
                if (cOne == "<")
                {
                    this.conditionOne = 1;
                }
                else if (cOne == "=")
                {
                    this.conditionOne = 2;
                }
                else if (cOne == ">")
                {
                    this.conditionOne = 3;
                }
                this.conditionTwo = Int32.Parse(cTwo);
                this.conditionThree = 0;
            }
            if (cName == "Gear Number")
            {
                this.conditionName = 11;
                if (cOne == "<")
                {
                    this.conditionOne = 1;
                }
                else if (cOne == "=")
                {
                    this.conditionOne = 2;
                }
                else if (cOne == ">")
                {
                    this.conditionOne = 3;
                }
                this.conditionTwo = Int32.Parse(cTwo);
                this.conditionThree = 0;
            }
            // Actions map to codes 1 to 13. Only actions with parameters parse aOne, the two limit
            // actions parse all four texts, and the rest set every parameter to 0.
            if (aName == "Velocity Target")
            {
                this.actionName = 1;
                this.actionOne = Int32.Parse(aOne);
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            if (aName == "Read Velocity From Road")
            {
                this.actionName = 2;
                this.actionOne = 0;
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            if (aName == "Hold Current Gear")
            {
                this.actionName = 3;
                this.actionOne = 0;
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            if (aName == "Gear Target")
            {
                this.actionName = 4;
                this.actionOne = Int32.Parse(aOne);
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            if (aName == "Gear Target To Closed Loop")
            {
                this.actionName = 5;
                this.actionOne = 0;
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            // All four texts must parse, or the constructor throws and no event is created.
            if (aName == "Limit Accelerator")
            {
                this.actionName = 6;
                this.actionOne = Int32.Parse(aOne);
                this.actionTwo = Int32.Parse(aTwo);
                this.actionThree = Int32.Parse(aThree);
                this.actionFour = Int32.Parse(aFour);
            }
            if (aName == "Define Accelerator Out")
            {
                this.actionName = 7;
                this.actionOne = Int32.Parse(aOne);
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            if (aName == "Accelerator To Closed Loop")
            {
                this.actionName = 8;
                this.actionOne = 0;
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            if (aName == "Define Brake Out")
            {
                this.actionName = 9;
                this.actionOne = Int32.Parse(aOne);
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            if (aName == "Limit Brake")
            {
                this.actionName = 10;
                this.actionOne = Int32.Parse(aOne);
                this.actionTwo = Int32.Parse(aTwo);
                this.actionThree = Int32.Parse(aThree);
                this.actionFour = Int32.Parse(aFour);
            }
            if (aName == "Brake To Closed Loop")
            {
                this.actionName = 11;
                this.actionOne = 0;
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            if (aName == "All Controls And Targets To Closed Loop")
            {
                this.actionName = 12;
                this.actionOne = 0;
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
            if (aName == "Finish Test")
            {
                this.actionName = 13;
                this.actionOne = 0;
                this.actionTwo = 0;
                this.actionThree = 0;
                this.actionFour = 0;
            }
        }

        // Variables and initialization
        public double conditionName;
        public double conditionOne;
        public double conditionTwo;
        public double conditionThree;
        public double actionName;
        public double actionOne;
        public double actionTwo;
        public double actionThree;
        public double actionFour;
        public DataPoint distancePoint;
        /// <summary>
        /// Only ever set to true, by the constructor, when a point replaces the distance.
        /// </summary>
        public bool ptNotDistance;
        public double ptIndex;
        /// <summary>
        /// Not set by the constructor, so it starts false.
        /// </summary>
        public bool assigned;
    }
}
