/*
 * Runs the local IoC registrations, then the project UI factory registrations, in that order.
 */
namespace GARRALIA.DataInterchange
{
    internal static class RegistrationList
    {
        public static void RegisterStuff()
        {
            IocRegistration.RegisterTypes();
            GARRALIA.Project.UI.FactoryRegistration.RegisterTypes();
        }
    }
}
