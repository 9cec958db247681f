namespace UnusualFormats.OpenDRIVE
{
    /// <summary>
    /// The OpenDRIVE lane types; a type the reader does not know reads as NONE.
    /// </summary>
    public enum LaneType
    {
        NONE,
        DRIVING,
        SHOULDER,
        BORDER,
        STOP,
        RESTRICTED,
        PARKING,
        MEDIAN,
        BIKING,
        SIDEWALK,
        CURB,
        EXIT,
        ENTRY,
        ONRAMP,
        OFFRAMP,
        CONNECTINGRAMP,
        BIDIRECTIONAL,
        SPECIAL1,
        SPECIAL2,
        SPECIAL3,
        ROADWORKS,
        TRAM,
        RAIL,
        BUS,
        TAXI,
        HOV,
        MWYENTRY,
        MWYEXIT
    }
}
