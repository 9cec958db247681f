using System.Collections.Generic;

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// An OpenDRIVE signal on a road, at s along it and t to its left.
    /// </summary>
    public class Signal
    {
        public string Id;
        public string Name;
        public double s;
        public double t;
    }

    /// <summary>
    /// An OpenDRIVE controller: the signals it switches together.
    /// </summary>
    public class SignalManager
    {
        public string Id;
        public readonly List<string> SignalIds = new List<string>();
    }
}
