using System;
using System.Drawing;

namespace ALRINOR.Zeno
{
	/// <summary>
	/// Type definition of survey device drivers.
	/// </summary>
	internal enum SurveyDeviceDriverType
	{
		Unknown = 0,
		TPS = 1,
		GNSS = 2,
		Level = 4
	}

	/// <summary>
	/// Interface description of a survey device driver.
	/// </summary>
	internal interface ISurveyDeviceDriver
	{
		/// <summary>
		/// Identifier of the driver
		/// </summary>
		Guid ID
		{
			get;
		}

		/// <summary>
		/// Driver image.
		/// </summary>
		Bitmap Image
		{
			get;
		}

		/// <summary>
		/// Driver type.
		/// </summary>
		SurveyDeviceDriverType Type
		{
			get;
		}

		/// <summary>
		/// Driver name.
		/// </summary>
		string Name
		{
			get;
		}

		/// <summary>
		/// Driver description.
		/// </summary>
		string Description
		{
			get;
		}

		/// <summary>
		/// Driver manufacturer.
		/// </summary>
		string Manufacturer
		{
			get;
		}

		/// <summary>
		/// Device provided by the driver.
		/// </summary>
		ISurveyDevice Device
		{
			get;
		}

		/// <summary>
		/// Returns whether the device handled by the driver is a embedded device.
		/// </summary>
		bool IsDeviceEmbedded();

		/// <summary>
		/// Returns whether the driver is installed.
		/// </summary>
		bool IsDriverInstalled();
	}
}
