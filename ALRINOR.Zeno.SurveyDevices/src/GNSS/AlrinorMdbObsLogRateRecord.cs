/*
 * Represents the static observation logging rate record. It reports its record type, writes only
 * the base record contents and then finalizes them, and cannot be loaded.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Static observation logging rate
	/// </summary>
	internal class AlrinorMdbObsLogRateRecord : AlrinorMdbRecord
	{
		#region Public Properties

		public override MdbRecordType Type
		{
			get { return MdbRecordType.ObsLogRate; }
		}

		#endregion

		#region Public Methods

		public override void Save(Stream  stm)
		{
			base.Save(stm);
		
			FinalizeRecord();
		}

		public override void  Load(Stream  stm)
		{
			throw (new Exception("The method or operation is not implemented."));
		}

		#endregion
	}
}
