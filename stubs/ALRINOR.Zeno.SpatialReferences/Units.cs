// Stand-in for ALRINOR.Zeno.SpatialReferences, which is not served; only the members this project calls.
using System;

namespace ALRINOR.Zeno.SpatialReferences
{
    public interface IScalarReference
    {
        int Code { get; }
        string Name { get; }
        /// <summary>Length of one unit in metres.</summary>
        double ConversionFactor { get; }
        /// <summary>Converts a value given in this unit into the unit target.</summary>
        double Convert(double dValue, IScalarReference target);
    }

    public interface IScalarReferenceFactory
    {
        IScalarReference GetScalarReferenceByType(int nCode);
    }

    public class ScalarReference : IScalarReference
    {
        public ScalarReference(int nCode, string strName, double dFactor)
        {
            Code = nCode; Name = strName; ConversionFactor = dFactor;
        }
        public int Code { get; private set; }
        public string Name { get; private set; }
        public double ConversionFactor { get; private set; }
        public double Convert(double dValue, IScalarReference target)
        {
            return dValue * ConversionFactor / target.ConversionFactor;
        }
    }

    public class ScalarReferenceFactoryClass : IScalarReferenceFactory
    {
        /// <summary>101 metre, 102 kilometre, 103 foot, 104 US survey foot.</summary>
        public IScalarReference GetScalarReferenceByType(int nCode)
        {
            return Get(nCode);
        }

        internal static IScalarReference Get(int nCode)
        {
            switch (nCode)
            {
                case 101: return new ScalarReference(101, "Meter", 1.0);
                case 102: return new ScalarReference(102, "Kilometer", 1000.0);
                case 103: return new ScalarReference(103, "Foot", 0.3048);
                case 104: return new ScalarReference(104, "US Survey Foot", 1200.0 / 3937.0);
            }
            throw new ArgumentException("Unknown unit code " + nCode);
        }
    }
}
