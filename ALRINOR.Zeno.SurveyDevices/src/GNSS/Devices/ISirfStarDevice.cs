namespace ALRINOR.Zeno.GNSS.Devices
{
    /// <summary>
    /// Marks a receiver driver with a SiRFstar chip set: it reports no position accuracy and its
    /// firmware version is given as "v.r.s" from the seventh character on.
    /// </summary>
    internal interface ISirfStarDevice
    {
    }
}
