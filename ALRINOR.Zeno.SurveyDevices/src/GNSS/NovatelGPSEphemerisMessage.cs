/*
 * Decodes a satellite ephemeris body after base.Read into public fields, using a fixed layout of
 * eight 32-bit integers and twenty-four doubles, 224 bytes in all, followed by a CRC check. There
 * is no count or variable part, so widening, narrowing or reordering any single read misplaces
 * every field after it and makes the CRC read take the wrong four bytes.
 */
using System;

namespace ALRINOR.Zeno.GNSS
{
	internal class NovatelGPSEphemerisMessage : NovatelMessage
	{
		#region Private Constructor

		private NovatelGPSEphemerisMessage()
		{
		}

		#endregion


		#region Public Constructor

		public NovatelGPSEphemerisMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.GPSEphemeris; } }

		public override void Read()
		{
			base.Read();
			// Integer fields take 4 bytes and doubles take 8, so the first three reads consume 4 +
			// 8 + 4 = 16 bytes.
			ulPRN						= m_BinaryReader.ReadUInt32();
			dTimeStampSubframe0			= m_BinaryReader.ReadDouble();
			ulHealthStatus				= m_BinaryReader.ReadUInt32();
			ulEphemerisData1			= m_BinaryReader.ReadUInt32();
			ulEphemerisData2			= m_BinaryReader.ReadUInt32();
			ulGPSWeek					= m_BinaryReader.ReadUInt32();
			ulZWeek						= m_BinaryReader.ReadUInt32();
			dRefTime					= m_BinaryReader.ReadDouble();
			dRootSemiMajorAxis			= m_BinaryReader.ReadDouble();
			dMeanMotionDifference		= m_BinaryReader.ReadDouble();
			dMeanAnomalyOfRefTime		= m_BinaryReader.ReadDouble();
			dExcentricity				= m_BinaryReader.ReadDouble();
			dPerigeeArgument			= m_BinaryReader.ReadDouble();
			dLatitudeCosine				= m_BinaryReader.ReadDouble();
			dLatitudeSine				= m_BinaryReader.ReadDouble();
			dOrbitRadiusCosine			= m_BinaryReader.ReadDouble();
			dOrbitRadiusSine			= m_BinaryReader.ReadDouble();
			dInclinationCosine			= m_BinaryReader.ReadDouble();
			dInclinationSine			= m_BinaryReader.ReadDouble();
			dInclinationAngleAtRefTime	= m_BinaryReader.ReadDouble();
			dRateOfInclinationAngle		= m_BinaryReader.ReadDouble();
			dRightAscension				= m_BinaryReader.ReadDouble();
			dRateOfRightAscension		= m_BinaryReader.ReadDouble();
			// This single 32-bit field sits between the right-ascension doubles and the clock
			// doubles, and reading it as a uint keeps them aligned.
			ulIssueOfDataClock			= m_BinaryReader.ReadUInt32();
			dSVClockCorrection			= m_BinaryReader.ReadDouble();
			dEstimatedGroupDelay		= m_BinaryReader.ReadDouble();
			dClockAgingParamS			= m_BinaryReader.ReadDouble();
			dClockAgingParamSS			= m_BinaryReader.ReadDouble();
			dClockAgingParamSSS			= m_BinaryReader.ReadDouble();
			// This is the only field read as a signed 32-bit integer; the others are unsigned or
			// double.
			lAntiSpoofing				= m_BinaryReader.ReadInt32();
			dCorrectedMeanMotion		= m_BinaryReader.ReadDouble();
			dUserRangeAccuracy			= m_BinaryReader.ReadDouble();

			// The CRC value is the four bytes right after the last double, and a mismatch throws
			// after all fields are already set.
			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion

		#region Public Data Members

		public uint ulPRN;
		public double dTimeStampSubframe0;
		public uint ulHealthStatus;
		public uint ulEphemerisData1;
		public uint ulEphemerisData2;
		public uint ulGPSWeek;
		public uint ulZWeek;
		public double dRefTime;
		public double dRootSemiMajorAxis;
		public double dMeanMotionDifference;
		public double dMeanAnomalyOfRefTime;
		public double dExcentricity;
		public double dPerigeeArgument;
		public double dLatitudeCosine;
		public double dLatitudeSine;
		public double dOrbitRadiusCosine;
		public double dOrbitRadiusSine;
		public double dInclinationCosine;
		public double dInclinationSine;
		public double dInclinationAngleAtRefTime;
		public double dRateOfInclinationAngle;
		public double dRightAscension;
		public double dRateOfRightAscension;
		public uint ulIssueOfDataClock;
		public double dSVClockCorrection;
		public double dEstimatedGroupDelay;
		public double dClockAgingParamS;
		public double dClockAgingParamSS;
		public double dClockAgingParamSSS;
		public int lAntiSpoofing;
		public double dCorrectedMeanMotion;
		public double dUserRangeAccuracy;
		#endregion
	}
}
