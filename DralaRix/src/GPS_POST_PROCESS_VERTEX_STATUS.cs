namespace DralaRix
{
	public enum GPS_POST_PROCESS_VERTEX_STATUS
	{
		GPPVS_UNPROCESSED								= 0,
		GPPVS_ESTIMATED_ACCURACY_OUT_OF_TOLERANCE		= 1,	// out of accuracy tolerance
		GPPVS_PROCESSED									= 2,
		GPPVS_NOT_NEEDED								= 3,
		GPPVS_DELETED									= 4,	// was deleted during processing

		/// <summary>
		/// Takes the value 5 and counts the statuses, so new statuses go above it.
		/// </summary>
		NUM_GPS_POST_PROCESS_VERTEX_STATUSES
	}
}
