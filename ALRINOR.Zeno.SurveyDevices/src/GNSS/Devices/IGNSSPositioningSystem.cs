/*
 * Declares the current position with its accuracy and type, the antenna height, and point
 * measurement either by occupation or by averaging a given number of observations.
 */
namespace ALRINOR.Zeno.GNSS.Devices
{
	internal interface IGNSSPositioningSystem
	{
		double StdDevHeight
		{
			get;
		}

		double StdDevPosition
		{
			get;
		}

		IGNSSPosition Position
		{
			get;
		}

		GNSSSolutionType PositionType
		{
			get;
		}

		double AntennaHeight
		{
			get;
			set;
		}

		void StartPointOccupation();

		void AbortPointOccupation();

		void StopPointOccupation(out IGNSSPosition Pos, out IGNSSObservation Obs);

		void MeasurePoint(int lNumObsToAverage, out IGNSSPosition Pos, out IGNSSObservation Obs);
	}
}
