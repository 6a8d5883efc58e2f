namespace GARRALIA.GeoDb {
	public enum TransformationDirection {
		/// <summary>
		/// Zero is the default, so an unset direction converts custom coordinates to WGS84.
		/// </summary>
		CustomToLLWgs84 = 0,
		LLWgs84ToCustom = 1,
		// Names the callers use: Forward reads customer data into lat/long WGS84, Inverse and Reverse go back.
		Forward = CustomToLLWgs84,
		Inverse = LLWgs84ToCustom,
		Reverse = LLWgs84ToCustom,
	}
}
