/*
 * Typed classes mirror a JSON response holding a results array of layer features with attributes
 * and geometry. A JavaScriptSerializer converter writes objects while leaving out null properties
 * and double properties equal to zero.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Reflection;
using System;

namespace GARRALIA.FieldServer.Web.arcgisproxy
{
    public class Attributes
    {
        public string OBJECTID { get; set; }
    }

    public class SpatialReference
    {
        public int wkid { get; set; }
        public int latestWkid { get; set; }
    }

    public class Geometry
    {
        /// <summary>
        /// paths and rings hold nested coordinate lists, while a point uses x and y instead.
        /// </summary>
        public List<List<List<double>>> paths { get; set; } 
        public List<List<List<double>>> rings { get; set; }
        public double x { get; set; }
        public double y { get; set; }
        public SpatialReference spatialReference { get; set; }
      
    }

    public class Result
    {
        public int layerId { get; set; }
        public string layerName { get; set; }
        public Attributes attributes { get; set; }
        public string geometryType { get; set; }
        public Geometry geometry { get; set; }
    }


    public class RootObject
    {
        public List<Result> results { get; set; }
    }

    public class NullPropertiesConverter : JavaScriptConverter
    {
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            var NonNullProperties = new Dictionary<string, object>();
            object value;
            // Every public property is read, and an int such as wkid is kept even at 0 because
            // only Double properties are tested for zero. A Geometry with only paths and
            // spatialReference set serialises to just those two entries.
            foreach (var info in obj.GetType().GetProperties())
            {
                value = info.GetValue(obj, BindingFlags.Public, null, null, null);
                if (info.PropertyType == Type.GetType("System.Double") && Convert.ToDouble(value) == 0)
                {
                    value = null;
                }
                if (value != null)
                {
                    NonNullProperties.Add(info.Name, value);
                }
            }
            return NonNullProperties;
        }
        public override IEnumerable<Type> SupportedTypes
        {
            // Returning every type in this assembly makes the converter apply to all of them once
            // it is registered with the serializer.
            get { return GetType().Assembly.GetTypes(); }
        }
    }

}
