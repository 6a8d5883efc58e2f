/*
 * Declares the coordinate system used for positions: a spatial reference, a datum transformation,
 * and whether the sensor's geoid model is used.
 */
using ALRINOR.Zeno.SpatialReferences;

namespace ALRINOR.Zeno
{
    internal interface ICoordinateSystemSupport
    {
        bool UseSensorGeoidModel
        {
            get;
            set;
        }

        ISpatialReference SpatialReference
        {
            get;
            set;
        }

        IDatumTransformation DatumTransformation
        {
            get;
            set;
        }
    }
}
