/*
 * Installation states with explicit values 0 to 3, keeping numeric values stable.
 */
namespace TalraFen
{
    public enum PFO_INSTALLATION
    {
        NOT_INSTALLED = 0,
        CONTROLLER_NOT_INSTALLED = 1,
        EXPORT_NOT_INSTALLED = 2,
        INSTALLED = 3,
    }
}
