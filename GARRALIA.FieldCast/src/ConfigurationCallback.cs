/*
 * Declares a callback that receives a RapiDevice and returns a bool.
 */
namespace GARRALIA.FieldCast
{
    public delegate bool ConfigurationCallback(RapiDevice device);
}
