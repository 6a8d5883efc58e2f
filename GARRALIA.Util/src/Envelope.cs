/*
 * Holds a rectangle's X and Y bounds, turns it to and from JSON text with JavaScriptSerializer,
 * and compares two envelopes bound by bound, either directly or after parsing a JSON string.
 */
namespace GARRALIA.Util
{
    using System;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;

    [Serializable]
    [DataContract]
    public class Envelope : IEnvelope
    {
        [DataMember]
        public double XMin { get; set; }

        [DataMember]
        public double XMax { get; set; }

        [DataMember]
        public double YMin { get; set; }

        [DataMember]
        public double YMax { get; set; }



        public override string ToString()
        {
            var s = new JavaScriptSerializer();
            return s.Serialize(this);
        }

        public static Envelope FromString(string envelopeString)
        {
            var s = new JavaScriptSerializer();
            return s.Deserialize<Envelope>(envelopeString);
        }

        public bool Equals(string json_envelope)
        {
            var e = FromString(json_envelope);

            return Equals(e);
        }

        /// <summary>
        /// All four bounds must match with exact double equality, so an XMax of 1.0 and one of
        /// 1.0000001 make the envelopes unequal.
        /// </summary>
        public bool Equals(Envelope env)
        {
            return ((env.XMax == XMax) && (env.XMin == XMin) && (env.YMax == YMax) && (env.YMin == YMin));
        }
    }
}
