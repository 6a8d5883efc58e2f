// Engine helpers the dialogs, wizards and connections call (missing from the part): logging, list items
// for the enum combo boxes, page parenting and small device helpers.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.SpatialReferences;
using ALRINOR.Zeno.SurveyEngines;
using log4net;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// An item of a combo or list box: a value and the text shown for it. Two items are equal when
    /// both value and text are.
    /// </summary>
    internal class ListItem
    {
        public ListItem(object value, string strText)
        {
            Value = value;
            Text = strText;
        }

        public object Value { get; set; }
        public string Text { get; set; }

        public override string ToString() { return Text; }

        public override bool Equals(object obj)
        {
            ListItem item = obj as ListItem;
            return item != null && Equals(Value, item.Value) && Text == item.Text;
        }

        public override int GetHashCode() { return Text == null ? 0 : Text.GetHashCode(); }
    }

    internal static class AppUtilities
    {
        public const string SIMPinRegistryPath = @"Software\Alrinor\Zeno\GNSS\SIM";
        public const string SIMPinRegistryValueName = "PIN";

        /// <summary>The correction format beacon radios send.</summary>
        public static RTKDataFormat BeaconDataFormat { get { return RTKDataFormat.RTCM_1_2_v2; } }

        public static bool IsSystemSetToBigFont { get { return false; } }

        public static void LogError(ILog log, Exception ex)
        {
            if (log != null) log.Error(ex.Message, ex);
        }

        /// <summary>
        /// Moves a wizard page's panel into the dialog's panel (or out of it, when the parent is null).
        /// </summary>
        public static void SetParent(IntPtr hwndChild, IntPtr hwndParent, IWizardPage page, Control parent)
        {
            page.Parent = parent;
        }

        /// <summary>
        /// A new serial port with the receiver's default settings; the settings may replace it.
        /// </summary>
        public static IVirtualPort GetNewPort()
        {
            return new ComPort("COM1", 115200, Parity.None, 8, StopBits.One);
        }

        private static string EnumText(object value)
        {
            string strText = Resource.ResourceManager.GetString(value.ToString(), Resource.Culture);
            return String.IsNullOrEmpty(strText) ? value.ToString() : strText;
        }

        private static EnumListItem EnumItem(object value)
        {
            return new EnumListItem(Convert.ToInt32(value), EnumText(value));
        }

        private static EnumListItem[] EnumItems(Type type)
        {
            List<EnumListItem> list = new List<EnumListItem>();
            foreach (object value in Enum.GetValues(type))
                list.Add(EnumItem(value));
            return list.ToArray();
        }

        public static EnumListItem GetDeviceConnectionTypeListItem(RealtimeDeviceConnectionType eType, RealtimeProfileType eProfileType)
        {
            return EnumItem(eType);
        }

        public static RealtimeDeviceConnectionType GetDeviceConnectionTypeEnumValue(EnumListItem item)
        {
            return (RealtimeDeviceConnectionType)item.BaseValue;
        }

        public static EnumListItem GetRTKDataFormatListItem(RTKDataFormat eFormat) { return EnumItem(eFormat); }
        public static EnumListItem[] GetRTKDataFormatListItems() { return EnumItems(typeof(RTKDataFormat)); }
        public static RTKDataFormat GetRTKDataFormatEnumValue(EnumListItem item) { return (RTKDataFormat)item.BaseValue; }

        public static EnumListItem GetRTKNetworkTypeListItem(RTKNetworkType eType) { return EnumItem(eType); }
        public static EnumListItem[] GetRTKNetworkTypeListItems() { return EnumItems(typeof(RTKNetworkType)); }
        public static RTKNetworkType GetRTKNetworkTypeEnumValue(EnumListItem item) { return (RTKNetworkType)item.BaseValue; }

        public static EnumListItem GetRadioDeviceTypeListItem(RadioDeviceType eType) { return EnumItem(eType); }
        public static RadioDeviceType GetRadioDeviceTypeEnumValue(EnumListItem item) { return (RadioDeviceType)item.BaseValue; }

        public static EnumListItem GetRealtimeDeviceTypeListItem(RealtimeDeviceType eType) { return EnumItem(eType); }
        public static RealtimeDeviceType GetRealtimeDeviceTypeEnumValue(EnumListItem item) { return (RealtimeDeviceType)item.BaseValue; }

        public static string GetChannelConfigDisplayText(GNSSChannelConfig eConfig) { return EnumText(eConfig); }
        public static string GetAntennaTypeDisplayText(GNSSSystemFlag eSystems) { return EnumText(eSystems); }

        /// <summary>
        /// The reference antennas of the antenna file; the first item stands for "none".
        /// </summary>
        public static ListItem[] GetReferenceAntennaList()
        {
            List<ListItem> list = new List<ListItem>();
            list.Add(new ListItem(null, Resource.None));
            using (GNSSAntennaFile file = new GNSSAntennaFile())
            {
                IGNSSAntenna antenna;
                bool bFound = file.ReadFirstAntenna(GNSSAntennaFile.AntennaUsageType.All, out antenna);
                while (bFound)
                {
                    list.Add(new ListItem(antenna.Name, antenna.Name));
                    bFound = file.ReadNextAntenna(GNSSAntennaFile.AntennaUsageType.All, out antenna);
                }
            }
            return list.ToArray();
        }

        public static ListItem GetReferenceAntennaListItem(string strName)
        {
            if (String.IsNullOrEmpty(strName))
                return new ListItem(null, Resource.None);
            return new ListItem(strName, strName);
        }

        /// <summary>
        /// Fills the two direction items (to datum, from datum) and returns the text of the one the
        /// transformation uses.
        /// </summary>
        public static string GetTransformationDirection(IDatumTransformation datumTrans, ref ListItem[] arrItems)
        {
            arrItems = new ListItem[2];
            arrItems[0] = new ListItem(alrinorTransformationDirection.alrinorToDatum, Resource.To + " " + Resource.DatumLocal);
            arrItems[1] = new ListItem(alrinorTransformationDirection.datumToAlrinor, Resource.From + " " + Resource.DatumLocal);
            return datumTrans.TransformationDirection == alrinorTransformationDirection.datumToAlrinor ? arrItems[1].Text : arrItems[0].Text;
        }

        /// <summary>
        /// Puts the geoid model of the file into the datum of the device's spatial reference (an empty
        /// file name removes the geoid) and hands the spatial reference back to the device.
        /// </summary>
        public static void SetGeoidModelOnDevice(ICoordinateSystemSupport device, string strFile)
        {
            ISpatialReference spatialRef = device.SpatialReference;
            if (spatialRef == null)
                throw new NotSupportedException();

            if (String.IsNullOrEmpty(strFile))
            {
                ((IVerticalDatum)spatialRef.Datum).Geoid = null;
            }
            else
            {
                IGeoidModel geoidModel = new AlrinorGeoidModelClass();
                geoidModel.Dataset = strFile;
                if (spatialRef.Datum.Geoid == null)
                    ((IVerticalDatum)spatialRef.Datum).Geoid = new GeoidClass();
                spatialRef.Datum.Geoid.GeoidModel = geoidModel;
            }
            device.SpatialReference = spatialRef;
        }
    }
}
