/*
 * Pairs a CustomParameter with a separately held string value.
 */
namespace GARRALIA.FieldServer.Web.Models.Shared
{
    using GARRALIA.Util;

    public class CustomParameterModel
    {
        public CustomParameter Parameter { get; set; }

        public string Value { get; set; }
    }
}
