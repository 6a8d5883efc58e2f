using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Interface description of GNSS raw data logging.
	/// </summary>
	[Guid("1579E353-E024-44DF-8A64-9774230E41A9")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IGNSSRawDataLogging
	{
		/// <summary>
		/// Get/Set logging storage name.
		/// </summary>
		string StorageName
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set logging rate for static measurement.
		/// </summary>
		double LoggingRateStatic
		{
			get;
            set;
		}

        /// <summary>
        /// Get/Set logging rate for kinematic measurement.
        /// </summary>
        double LoggingRateKinematic
        {
            get;
            set;
        }

		/// <summary>
		/// Retrieve actual estimated coordinate accuarcy of performed observation
		/// </summary>
		double EstimatedPositionAccuracy
		{
			get;
		}

		/// <summary>
		/// Query logging state
		/// </summary>
		GNSSObservationLoggingState LoggingState
		{
			get;
		}

		/// <summary>
		/// Get supported logging message formats.
		/// </summary>
		GNSSMessageFormat[] SupportedMessageFormats
		{
			get;
		}

		/// <summary>
		/// Get supported logging formats.
		/// </summary>
		GNSSLoggingFormat[] SupportedLoggingFormats
		{
			get;
		}

		/// <summary>
		/// Get/Set current logging format.
		/// </summary>
		GNSSLoggingFormat CurrentLoggingFormat
		{
			get;
			set;
		}

		/// <summary>
		/// Query if logging is currently active.
		/// </summary>
		/// <returns>True if logging is active, otherwise false.</returns>
		bool IsLogging();

		/// <summary>
		/// Switch manually to static measurement.
		/// </summary>
		void StartLogging();

		/// <summary>
		/// Stop current measurement.
		/// </summary>
		void StopLogging();

		/// <summary>
		/// Start, then either Abort or Stop; only Stop returns a position and an observation.
		/// </summary>
		void StartPointOccupation();

		void AbortPointOccupation();

		/// <summary>
		/// ulPointNum and strPointID label the occupied point in the log before the results are
		/// returned.
		/// </summary>
		void StopPointOccupation(uint ulPointNum, string strPointID, out IGNSSPosition Pos, out IGNSSObservation Obs);
	}
}
