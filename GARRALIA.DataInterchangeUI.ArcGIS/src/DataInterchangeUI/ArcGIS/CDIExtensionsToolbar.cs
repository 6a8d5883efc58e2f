/*
 * Defines an ArcMap toolbar and registers it in the MxCommandBars category. ArcMap reads ItemCount
 * and then calls GetItemInfo for each position from 0 to 5. Each call fills in the ProgID of one
 * command button: download, upload, clean, device status, editor launcher and about. The caption
 * and name are built from the configured OEM short name.
 */
using System;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using GARRALIA.Util;
using System.Runtime.InteropServices;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
	/// <summary>
	/// Contains the device transfer commands.
	/// </summary>
	[Guid("ddbe0b34-01c5-4323-a080-4d250c134956")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CDIExtensionsToolbar : IToolBarDef
	{
		#region COM Registration Function(s)
		[ComRegisterFunction()]
		[ComVisible(false)]
		static void RegisterFunction(string sKey)
		{
			MxCommandBars.Register(sKey);
		}

		[ComUnregisterFunction()]
		[ComVisible(false)]
		static void UnregisterFunction(string sKey)
		{
			MxCommandBars.Unregister(sKey);
		}
		#endregion


		public CDIExtensionsToolbar()
		{
		}

		#region IToolBarDef Members

		public string Caption
		{
			get
			{ 
                return Configuration.OEM.ShortName;
			}
			
		}

		public void GetItemInfo(int pos, IItemDef itemDef)
		{
            // A position outside 0–5 leaves itemDef unchanged, so ItemCount must match the cases
            // here.
            switch (pos)
            {
                case 0 :
                    itemDef.Group = false;
					itemDef.ID = "GARRALIA.DataInterchangeUI.ArcGIS.DownloadButton";
					break;
				case 1 :
					itemDef.Group = false;
					itemDef.ID = "GARRALIA.DataInterchangeUI.ArcGIS.UploadButton";
					break;
                case 2:
					itemDef.Group = false;
					itemDef.ID = "GARRALIA.DataInterchangeUI.ArcGIS.CleanButton";
	                break;
                case 3:
					itemDef.Group = false;
					itemDef.SubType = 1;
					itemDef.ID = "GARRALIA.DataInterchangeUI.ArcGIS.ProjectDeviceStatusButton";
					break;
                case 4:
                    // Only this item sets Group to true, so it begins a new group and a separator
                    // appears before the editor launcher.
                    itemDef.Group = true;
                    itemDef.SubType = 1;
                    itemDef.ID = "GARRALIA.DataInterchangeUI.ArcGIS.LaunchCTDFEditor";
                    break;
                case 5:
					itemDef.Group= false;
					itemDef.SubType = 1;
					itemDef.ID = "GARRALIA.DataInterchangeUI.ArcGIS.LaunchAbout";
					break;
			}
		}

		public int ItemCount
		{
			// Must equal the number of cases in GetItemInfo, or ArcMap asks for positions that
			// have no entry.
			get { return 6; } //returns the number of items
		}
		
		public string Name
		{
            get { return Configuration.OEM.ShortName + " for ArcGIS"; } //name to be used
		}
		#endregion
	}
}
