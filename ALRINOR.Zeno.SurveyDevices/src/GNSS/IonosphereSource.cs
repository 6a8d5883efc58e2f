/*
 * Lists ionosphere data states: invalid, updating or valid, numbered 0 to 2.
 */
namespace ALRINOR.Zeno.GNSS
{
    enum IonosphereSource
    {
        Invalid     = 0,
        Updating	= 1,
        Valid      = 2
    }
}
