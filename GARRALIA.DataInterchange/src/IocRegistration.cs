/*
 * Forwards to RegularExpressionGenerator.RegisterWithIoc, giving callers one registration entry
 * point.
 */
using GARRALIA.Project.Selection;

namespace GARRALIA.DataInterchange
{
    public static class IocRegistration
    {
        public static void RegisterTypes()
        {
            RegularExpressionGenerator.RegisterWithIoc();
        }
    }
}
