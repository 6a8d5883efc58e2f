/*
 * Names table behaviour options as single bits, so several can be combined with bitwise OR and
 * tested with AND; the second group of names are aliases that share the values of the upper-case
 * members, and no member has the value 0.
 */
namespace GARRALIA.GeoDb {
	public enum TableFlags {
		READONLY = 2,
		SPATIAL_READONLY = 0x40,
		RO_SCHEMA = 4,
		VISIBLE = 0x10,
		TEXT_VISIBLE = 0x20,
		OVERVIEW = 0x100,
		DISABLE_FEATURE_DELETE = 0x200,
		DISABLE_FEATURE_MOVE = 0x400,
		DISABLE_FEATURE_ROTATE = 0x800,
		SUMMARY_ONLY_CREATE = 0x10000,
		ALLOW_PATH_BUFFERING = 0x20000,
		MULTISELECT = 0x1000,
		MULTISELECTPROX = 0x2000,
		UNDERGROUND_ASSET = 0x10000000,
		/// <summary>
		/// The measure options use separate bits and can be combined, so MEASURE_3D |
		/// DISPLAY_MEASURE gives 0x200000 | 0x800000 = 0xA00000.
		/// </summary>
		AUTOCALC_MEASURE = 0x100000,
		MEASURE_3D = 0x200000,
		DISPLAY_MEASURE = 0x800000,
		MEASURE_IS_STATION = 0x400000,
		MEASURE_IS_DEPTH = 0x20000000,
		MEASURE_STARTS_AT_ZERO = 0x8000000,
		// Names the callers use for the same flags.
		ReadOnlyData = READONLY, ReadOnlyGeometry = SPATIAL_READONLY, ReadOnlySchema = RO_SCHEMA, Visible = VISIBLE,
		ShowLabel = TEXT_VISIBLE, DisableFeatureDelete = DISABLE_FEATURE_DELETE, DisableFeatureMove = DISABLE_FEATURE_MOVE,
		DisableFeatureRotate = DISABLE_FEATURE_ROTATE, SummaryOnlyCreate = SUMMARY_ONLY_CREATE, MultiQueryableByFilter = MULTISELECT,
		MultiQueryableByProximity = MULTISELECTPROX, UndergroundFeature = UNDERGROUND_ASSET, MeasureCalcFromShp = AUTOCALC_MEASURE,
		Measure3D = MEASURE_3D, DisplayMeasure = DISPLAY_MEASURE, MeasureIsStation = MEASURE_IS_STATION, MeasureIsDepth = MEASURE_IS_DEPTH,
		/// <summary>
		/// AllowCBNAdd is the only name here with its own literal, bit 0x40000, and has no
		/// upper-case counterpart.
		/// </summary>
		MeasureStartsAtZero = MEASURE_STARTS_AT_ZERO, AllowCBNAdd = 0x40000,
	}
}
