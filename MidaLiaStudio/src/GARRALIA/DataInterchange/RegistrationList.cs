/*
 * Groups two registration calls so callers trigger both, IocRegistration before the UI factory
 * registration.
 */
namespace GARRALIA.DataInterchange
{
    internal static class RegistrationList
    {
        public static void RegisterStuff()
        {
            IocRegistration.RegisterTypes();
            Project.UI.FactoryRegistration.RegisterTypes();
        }
    }
}
