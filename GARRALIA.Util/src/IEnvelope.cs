/*
 * Exposes settable minimum and maximum X and Y bounds, plus a ToString override.
 */
namespace GARRALIA.Util
{
    public interface IEnvelope
    {
        string ToString();
        double XMax { get; set; }
        double XMin { get; set; }
        double YMax { get; set; }
        double YMin { get; set; }
    }
}
