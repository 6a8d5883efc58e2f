namespace GARRALIA.FieldServer.StateMachine
{
	/// <summary>
	/// Implemented plugin enumerations.
	/// </summary>
	public enum Plugin : uint
	{
		/// <summary>
		/// PODS Loader plugin
		/// </summary>
		NCSPodsLoader =      0x01,
		/// <summary>
		/// Values are single bit flags, so several plugins can be combined in one mask.
		/// </summary>
		Maximo =             0x02,
		/// <summary>
		/// A new entry needs the next unused power of two so it does not overlap existing flags.
		/// </summary>
		ArcGisRestTransition=0x04,
	}
}
