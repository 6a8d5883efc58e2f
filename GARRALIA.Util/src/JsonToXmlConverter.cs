using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Xml.Linq;

namespace GARRALIA.Util
{
    /// <summary>
    /// Takes a JSON string and converts it to XML.
    /// </summary>
    public static class JsonToXmlConverter
    {
        /// <summary>
        /// Never throws on bad input. If the JSON cannot be parsed or is not an object, the raw
        /// text becomes the value of the Data element.
        /// </summary>
        public static XElement ConvertToXmlElement(string jsonString)
        {
            var element = new XElement(XName.Get("Data"));

            var jsonSerializer = new JavaScriptSerializer();
            try
            {
                // use the jsonSerializer here to deserialize the object and add it to the tree
                var i = jsonSerializer.DeserializeObject(jsonString) as IDictionary<string, object>;

                AddToElement(element, i);
            }
            catch
            {
                // Setting Value replaces any children already added before the failure, so partial
                // output is dropped.
                element.Value = jsonString;
            }


            return element;
        }
        
        #region EXTENSION METHODS
        public static void AddToElement(this XElement element, IDictionary<string, object> item)
        {
            foreach (var value in item)
            {
                // Spaces are removed from keys because XML names cannot contain them. Other
                // characters that are not valid in a name still make XName.Get throw.
                var xValue = new XElement(XName.Get(value.Key.Replace(" ", "")));

                // JSON arrays come back as object[]; each item becomes an Item child element,
                // filled like a value of its own (objects as child elements, plain values as text).
                if (value.Value is IDictionary<string, object>)
                {
                    AddToElement(xValue, (IDictionary<string, object>)value.Value);
                }
                else if (value.Value is object[])
                {
                    foreach (var arrayItem in (object[])value.Value)
                        AddToElement(xValue, new Dictionary<string, object> { { "Item", arrayItem } });
                }
                else if (value.Value is XElement)
                    element.Add((XElement)value.Value);
                else
                    xValue.Value = value.Value == null ? "" : value.Value.ToString();

                element.Add(xValue);
            }
        }
        #endregion
    }
}
