namespace ALRINOR.Zeno.GNSS.Devices
{
	/// <summary>
	/// Controls the message rate and format; compare with IGNSSRawDataLogging, which selects a
	/// logging format.
	/// </summary>
	internal interface IGNSSDataLoggingSystem
	{
		double LoggingRate
		{
			get;
			set;
		}

        /// <summary>
        /// Get supported logging message formats.
        /// </summary>
		GNSSMessageFormat[] SupportedMessageFormats
        {
            get;
        }

        /// <summary>
        /// Get/Set current logging format.
        /// </summary>
        GNSSMessageFormat CurrentMessageFormat
        {
            get;
            set;
        }

		bool IsLogging();

		void StartLogging();

		void StopLogging();
	}
}
