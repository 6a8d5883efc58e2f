/*
 * Exposes a spatial transformation spec that can be read and replaced.
 */
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange
{
	public interface ISpatialXformable
	{
		XformSpec SpatialTransformation { get; set; }
	}
}
