/*
 * A COM-visible survey engine that implements its base and GNSS interfaces by forwarding each call
 * to the static GNSSMeasurementEngine. Every instance of the class therefore shares one device,
 * one set of settings, one data logger and one RTK source. Raw-data point occupation is the only
 * place with its own logic: it chooses between the device and the data logger. The COM attributes
 * give the class a fixed ProgId and Guid.
 */
using System;
using log4net;
using System.Reflection;
using System.Globalization;
using System.Runtime.InteropServices;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS.Realtime;

namespace ALRINOR.Zeno.GNSS
{
#region Type definitions
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach the object only through the interfaces it
    /// implements, not through a generated class interface. Changing the ProgId or Guid would break
    /// clients registered against them.
    /// </summary>
    [ProgId("ALRINOR.Zeno.GNSS.GNSSSurveyEngine")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("4D68FC19-D5E2-45BF-A18C-3AEDD3057CF4")]
    //-------------------------------------------------
    public sealed class GNSSSurveyEngine : 
        // Base Interfaces
          ISurveyEngine, ISurveyEngineUI, ISurveyEngineSettings, ISurveyEngine2
        // Application specific Interfaces
        ,IGNSSSurveyEngine, IGNSSRealtimeEngine, IGNSSRawDataLogging, IGNSSRealtimeCorrections
    //-------------------------------------------------
    {
#region Members
#region ConstructorDestructor

private static log4net.ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

#endregion ConstructorDestructor
#region ISurveyEngine implementation
//--------------------------------
public ISurveyDevice Device
{
    get { return GNSSMeasurementEngine.Device; }
    // A device that does not implement IGNSSDevice is passed on as null.
    set { GNSSMeasurementEngine.Device = value as Devices.IGNSSDevice; }
}
public void Startup()
{
    // Starts the shared engine with a zero module handle.
    IntPtr thisModule = System.IntPtr.Zero;
    GNSSMeasurementEngine.Startup(thisModule, 0);
}
public void Shutdown()
{
    GNSSMeasurementEngine.Shutdown();
}
#endregion ISurveyEngine implementation
#region ISurveyEngineUI implementation
//----------------------------------
// NOTE: This interface is called by the core, to exchange the current spatial reference
// and the current datum transformation. Therefore it is allowed, that these properties
// may be set to null, in which case the most recent spatial reference and datum transformation
// currently in use must not be changed !
public ALRINOR.Zeno.SpatialReferences.ISpatialReference SpatialReference
{
    get { return GNSSMeasurementEngine.SpatialReference; }
    // A null value is passed straight through, so honouring the rule above is left to
    // GNSSMeasurementEngine.
    set { GNSSMeasurementEngine.SpatialReference = value; }
}
public ALRINOR.Zeno.SpatialReferences.IDatumTransformation DatumTransformation
{
    get { return GNSSMeasurementEngine.DatumTransformation; }
    set { GNSSMeasurementEngine.DatumTransformation = value; }
}
//-----------------
public int LCID
{
    get { return GNSSMeasurementEngine.CurrentUICulture.LCID; }
    // new CultureInfo throws for an LCID it does not recognise, and in that case the current UI
    // culture is not changed.
    set { GNSSMeasurementEngine.CurrentUICulture = new CultureInfo(value); }
}
//-----------------
public ISurveyStatusbar Statusbar
{
    get { return GNSSMeasurementEngine.StatusBar; }
}
//----------------------------------------
public void ShowAboutDialog(IntPtr hwnd)
{
    // The hwnd argument is not passed on.
    GNSSMeasurementEngine.ShowAboutDialog();
}
public void ShowSettingsDialog(IntPtr hwnd)
{
    // The hwnd argument is not passed on here either; the engine receives null.
    GNSSMeasurementEngine.ShowSettingsDialog(null);
}
#endregion ISurveyEngineUI implementation
#region ISurveyEngineSettings implementation
public void Set(Int32 nID, object objData) 
{
    GNSSMeasurementEngine.Settings.Set(nID, objData);
}
public void Get(Int32 nID, out object objData) 
{
    GNSSMeasurementEngine.Settings.Get(nID, out objData);
}
#endregion ISurveyEngineSettings implementation
#region IGNSSSurveyEngine implementation
//------------------------------
public double AntennaHeight
{
    // The explicit cast throws InvalidCastException if the current device is not an
    // IGNSSPositioningSystem.
    get { return ((IGNSSPositioningSystem)GNSSMeasurementEngine.Device).AntennaHeight; }
    set { ((IGNSSPositioningSystem)GNSSMeasurementEngine.Device).AntennaHeight = value;  }
}
//------------------------------
public IGNSSAntenna RoverAntenna
{
    // Reading or setting an antenna fails if no device has been set.
    get { return GNSSMeasurementEngine.Device.RoverAntenna; }
    set { GNSSMeasurementEngine.Device.RoverAntenna = value; }
}
public IGNSSAntenna ReferenceAntenna
{
    get { return GNSSMeasurementEngine.Device.ReferenceAntenna; }
    set { GNSSMeasurementEngine.Device.ReferenceAntenna = value; }
}
public bool SearchAntenna()
{
    return GNSSMeasurementEngine.SearchAntenna();
}
public void Reset()
{
    GNSSMeasurementEngine.RestartAntenna();
}
#endregion IGNSSSurveyEngine implementation
#region IGNSSRawDataLogging implementation
/// <summary>
/// The IGNSSRawDataLogging members are explicit implementations, so callers reach them only through
/// that interface. Apart from point occupation, they forward to the shared DataLogger.
/// </summary>
void IGNSSRawDataLogging.AbortPointOccupation() 
{ 
    GNSSMeasurementEngine.DataLogger.AbortPointOccupation(); 
}
GNSSLoggingFormat IGNSSRawDataLogging.CurrentLoggingFormat
{
    get 
    { 
       return GNSSMeasurementEngine.DataLogger.CurrentLoggingFormat; 
    }
    set 
    { 
       GNSSMeasurementEngine.DataLogger.CurrentLoggingFormat = value;
    }
}
double IGNSSRawDataLogging.EstimatedPositionAccuracy 
{
    get { return GNSSMeasurementEngine.DataLogger.EstimatedPositionAccuracy;  }
}
bool IGNSSRawDataLogging.IsLogging() 
{
    return GNSSMeasurementEngine.DataLogger.IsLogging();
}
double IGNSSRawDataLogging.LoggingRateKinematic
{
    get { return GNSSMeasurementEngine.DataLogger.LoggingRateKinematic;  }
    set { GNSSMeasurementEngine.DataLogger.LoggingRateKinematic = value; }
}
double IGNSSRawDataLogging.LoggingRateStatic
{
    get { return GNSSMeasurementEngine.DataLogger.LoggingRateStatic;  }
    set { GNSSMeasurementEngine.DataLogger.LoggingRateStatic = value; }
}
GNSSObservationLoggingState IGNSSRawDataLogging.LoggingState
{
    get { return GNSSMeasurementEngine.DataLogger.LoggingState; }
}
void IGNSSRawDataLogging.StartLogging() 
{
    GNSSMeasurementEngine.DataLogger.StartLogging(); 
}
void IGNSSRawDataLogging.StartPointOccupation() 
{
    // For the Net product with raw logging off, the occupation runs on the positioning device
    // itself. In every other case the data logger handles it.
    if (GNSSMeasurementEngine.ApplicationType == ProductType.Net &&
        !(GNSSMeasurementEngine.Settings.General.LogRawData))
        ((IGNSSPositioningSystem)Device).StartPointOccupation();
    else
        GNSSMeasurementEngine.DataLogger.StartPointOccupation(); 
}
void IGNSSRawDataLogging.StopLogging() 
{
    GNSSMeasurementEngine.DataLogger.StopLogging(); 
}
void IGNSSRawDataLogging.StopPointOccupation(uint ulPointNum, String strPointID, 
    out IGNSSPosition Pos, out IGNSSObservation Obs)
{
    // Stop makes the same choice as Start, so it reaches the same component only if LogRawData has
    // not changed in between. On the device path, ulPointNum and strPointID are not used.
    if (GNSSMeasurementEngine.ApplicationType == ProductType.Net &&
        !(GNSSMeasurementEngine.Settings.General.LogRawData))
        ((IGNSSPositioningSystem)Device).StopPointOccupation(out Pos, out Obs);
    else
        GNSSMeasurementEngine.DataLogger.StopPointOccupation(ulPointNum, strPointID, 
            out Pos, out Obs); 
}
string IGNSSRawDataLogging.StorageName 
{
    get { return GNSSMeasurementEngine.DataLogger.StorageName; }
    set { GNSSMeasurementEngine.DataLogger.StorageName = value; }
}
GNSSLoggingFormat[] IGNSSRawDataLogging.SupportedLoggingFormats
{
    get { return GNSSMeasurementEngine.DataLogger.SupportedLoggingFormats; }
}
GNSSMessageFormat[] IGNSSRawDataLogging.SupportedMessageFormats
{
    get { return GNSSMeasurementEngine.DataLogger.SupportedMessageFormats; }
}
#endregion IGNSSRawDataLogging implementation
#region IGNSSRealtimeCorrections implementation
public void Connect() 
{ 
    // Connect, Disconnect and IsConnected act on the engine's RTK correction source, not on the
    // survey device.
    GNSSMeasurementEngine.ConnectRTKSource(); 
}
public void Disconnect() 
{ 
    GNSSMeasurementEngine.DisconnectRTKSource(); 
}
public bool IsConnected() 
{ 
    return GNSSMeasurementEngine.IsRTKSourceConnected(); 
}
#endregion IGNSSRealtimeCorrections implementation
#endregion Members
    }
#endregion Type definitions
}
