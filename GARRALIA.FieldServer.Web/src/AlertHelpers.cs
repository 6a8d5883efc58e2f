using System.Web.Mvc;

namespace GARRALIA.FieldServer.Web
{
    /// <summary>
    /// Messages for the user, kept in TempData so that they survive a redirect; the layout shows
    /// them (as HTML) above the page. Set replaces the message of its kind, Append adds a line.
    /// </summary>
    public static class AlertHelpers
    {
        public const string Error = "AlertError";
        public const string Success = "AlertSuccess";
        public const string Warning = "AlertWarning";

        public static void AlertError(this Controller controller, string message) { Set(controller, Error, message); }
        public static void AlertSuccess(this Controller controller, string message) { Set(controller, Success, message); }
        public static void AlertWarning(this Controller controller, string message) { Set(controller, Warning, message); }
        public static void AlertErrorAppend(this Controller controller, string message) { Append(controller, Error, message); }
        public static void AlertSuccessAppend(this Controller controller, string message) { Append(controller, Success, message); }
        public static void AlertWarningAppend(this Controller controller, string message) { Append(controller, Warning, message); }

        private static void Set(Controller controller, string key, string message)
        {
            controller.TempData[key] = message;
        }

        private static void Append(Controller controller, string key, string message)
        {
            var current = controller.TempData[key] as string;
            controller.TempData[key] = string.IsNullOrEmpty(current) ? message : current + "<br />" + message;
        }
    }
}
