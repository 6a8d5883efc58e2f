/*
 * Defines product, license and option codes shared over COM, and an internal call that sets a
 * license from them with an expiration date.
 */
using System;

namespace ALRINOR.Zeno
{
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("D45FF5DB-2279-4D12-AFC1-FCF2C134AE22")]
	public enum ProductType
	{
		Unknown = 0,
		ZenoField = 1,
		ZenoConnect = 2,
		// names the survey engine uses for the same values
		None = Unknown,
		/// <summary>
		/// The names from here through ZenoFieldConnect only alias values 0 to 2.
		/// </summary>
		ZenoFIELD = ZenoField,
    // names the survey engine (015) uses
    Zeno = ZenoField,
    ZENO = ZenoField,
    ZenoFieldConnect = ZenoConnect,
    /// <summary>
    /// Values 3 to 12 name further products with values of their own.
    /// </summary>
    GNSSSettings = 3,
    ZenoGNSSDataDownload = 4,
    Net = 5,
    RTK5 = 6,
    Rover = 7,
    SmartRover = 8,
    MobileMapper = 9,
    SINGULARITY_1A = 10,
    SurveyController = 11,
    SurveyEngines = 12
  }

	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("F8BB7F88-E946-4221-BDA0-09537AB38E8C")]
	public enum LicenseType
	{
		Unknown = 0,
		Full = 1,
		Demonstration = 2,
		Evaluation = 3,
		Education = 4,
		// names the survey engine uses for the same values
		None = Unknown,
		NotLicensed = Unknown,
		Demo = Demonstration,
		/// <summary>
		/// Commercial aliases Full, so both names have the same value, 1.
		/// </summary>
		Commercial = Full
	}

	public enum Options
	{
		None = 0,
		GlonassForSmartAntenna = 1,
		/// <summary>
		/// Glonass is another name for value 1, not a separate option.
		/// </summary>
		Glonass = GlonassForSmartAntenna
	}

	internal interface IAlrinorLicense
	{
        void SetLicense(ProductType eProductType, LicenseType eLicenseType, Options eOptions, System.DateTime dtExpirationDate);
	}
}
