using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;

using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
	/// <summary>
	/// The toolbar's last command: the About box of the extension (product, version, maker). It has no
	/// bitmap, so ArcMap shows its caption.
	/// </summary>
	[Guid("0c4d8f3e-5b1a-4e6f-9d2c-7a3b8e1f6d50")]
	[ClassInterface(ClassInterfaceType.None)]
	public class LaunchAbout : ICommand
	{
		#region Class Factory Component Registration

		// Registers this class as an ArcMap command.
		[ComVisible(false)]
		[ComRegisterFunction()]
		private static void RegisterFunction(string sKey)
		{
			MxCommands.Register(sKey);
		}

		[ComVisible(false)]
		[ComUnregisterFunction()]
		private static void UnregisterFunction(string sKey)
		{
			MxCommands.Unregister(sKey);
		}

		#endregion

		private bool _isAvaliable;

		#region ICommand Members

		public int Bitmap { get { return 0; } }
		public string Caption { get { return "About " + Configuration.OEM.ShortName; } }
		public string Category { get { return Configuration.OEM.ShortName; } }
		public bool Checked { get { return false; } }
		public bool Enabled { get { return _isAvaliable; } }
		public int HelpContextID { get { return 0; } }
		public string HelpFile { get { return ""; } }
		public string Message { get { return "About " + Configuration.OEM.ShortName + " for ArcGIS"; } }
		public string Name { get { return Configuration.OEM.ShortName + "_About"; } }
		public string Tooltip { get { return "About"; } }

		public void OnClick()
		{
			MessageBox.Show(Configuration.OEM.ShortName + " for ArcGIS\r\nVersion " + GetType().Assembly.GetName().Version + "\r\n\r\n" + Configuration.OEM.CorporateName,
				"About " + Configuration.OEM.ShortName + " for ArcGIS");
		}

		/// <summary>
		/// Only ArcMap hooks are accepted; the command stays unavailable if the extension has not been
		/// constructed.
		/// </summary>
		public void OnCreate(object hook)
		{
			if (hook != null && hook is IMxApplication)
				_isAvaliable = ExtensionManager.Instance != null;
		}

		#endregion
	}
}
