// Stand-in for PFOCorrectCommonLib (the correction engine's common type library), which is not
// served; only the types and members that 001 DiffCorr, 012 PFOCorrectControllerLib and 040 call.
using System;

namespace PFOCorrectCommonLib
{
    /// <summary>A time-tagged 3D position, passed by value and by ref through DiffCorr's ReferencePosition.</summary>
    public struct TimeCoord3D
    {
    }

    /// <summary>Named settings of the correction engine.</summary>
    public interface ITGAProperties
    {
        int Count { get; }

        /// <summary>Fills names with the property names and values with an array of their values, in the same order.</summary>
        void GetAllProperties(ref Array names, ref object values);
    }

    /// <summary>The correction configuration: a list of items.</summary>
    public interface ITGAConfiguration
    {
        int ItemCount { get; }
    }

    public interface PFOProperties : ITGAProperties
    {
    }

    public interface PFOConfiguration : ITGAConfiguration
    {
    }
}
