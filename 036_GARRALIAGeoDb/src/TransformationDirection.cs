namespace GARRALIA.GeoDb {
	public enum TransformationDirection {
		/// <summary>
		/// Zero is the default, so an unset direction converts custom coordinates to WGS84.
		/// </summary>
		CustomToLLWgs84 = 0,
		LLWgs84ToCustom = 1,
	}
}
