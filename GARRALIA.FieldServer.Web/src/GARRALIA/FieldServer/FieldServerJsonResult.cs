/*
 * Wraps a success flag, message and payload and turns them into an MVC JsonResult, so actions can
 * return it where an ActionResult is expected through the implicit conversion.
 */
using System.Web.Mvc;

namespace GARRALIA.FieldServer
{
    public class FieldServerJsonResult
    {
        /// <summary>
        /// The lowercase property names become the JSON keys success, message and data.
        /// </summary>
        public bool success { get; set; }

        public string message { get; set; }

        public object data { get; set; }

        public FieldServerJsonResult() : this(true, string.Empty, new { }) { }

        /// <summary>
        /// Leaves message and data null.
        /// </summary>
        public FieldServerJsonResult(bool success) { this.success = success; }

        public FieldServerJsonResult(bool success, object data)
        {
            this.data = data;
            this.success = success;
            this.message = string.Empty;
        }

        public FieldServerJsonResult(bool success, string message, object data)
        {
            this.success = success;
            this.message = message;
            this.data = data;
        }

        public JsonResult ToJson()
        {
            // AllowGet lets GET requests receive the JSON, since MVC refuses JsonResult on GET
            // without it.
            var jsonResult = new JsonResult
            {
                ContentType = "json",
                JsonRequestBehavior = JsonRequestBehavior.AllowGet,
                Data = this
            };

            return jsonResult;
        }

        public static implicit operator JsonResult(FieldServerJsonResult fsJson)
        {
            return fsJson.ToJson();
        }
    }
}
