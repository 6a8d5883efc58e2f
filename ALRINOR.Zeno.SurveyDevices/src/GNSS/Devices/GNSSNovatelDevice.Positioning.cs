/*
 * Turns binary receiver messages into the device's current position, accuracy and DOP values, and
 * raises the matching events. GNSSPositioningSystem_OnBinaryMessage first lets CheckSystemTime
 * align the receiver or PC clock, then checks the quality gates, then lets
 * ManageStaticIntervalTime track the start and end times of a point occupation, and finally
 * handles best-position and DOP messages. The standard deviations of a best position are rescaled
 * according to the position type and the antenna. During an occupation each position is buffered
 * in m_lstCoordinates until StopPointOccupation averages them into one position and observation.
 * Connect, disconnect and a stale-position timer clear this shared state.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno;
using ALRINOR.Zeno.Ports;

namespace ALRINOR.Zeno.GNSS.Devices
{
    /// <summary>
    /// driver for the Novatel with its built-in receiving of correctors
    /// </summary>
    internal partial class GNSSNovatelDevice : ISurveyDeviceInfo, IGNSSDevice, ISurveyDevice, IGNSSDeviceEvents, IGNSSDeviceStatus, IAlrinorLicense, ICoordinateSystemSupport, IGNSSDeviceConfiguration, IGNSSRealtimeConfiguration, IAlrinorAntennaConfiguration, INMEAMessagingSystem, INMEAMessagingSystemEvents, IInspectQualityGates, IGNSSDataLoggingSystem, IGNSSDataLoggingSystemEvents, IGNSSSatelliteInfoSystem, IGNSSSatelliteInfoSystemEvents, IGNSSPositioningSystem, IGNSSPositioningSystemEvents
    {
        #region IGNSSPositioningSystemEvents Members

        /// <summary>
        /// Holds the handlers added through OnPositionAccuracyChanged; the StdDevPosition setter
        /// invokes it with the new accuracy.
        /// </summary>
        private GNSSPositioningSystemEvents.OnPositionAccuracyChangedEventHandler z;

        public event GNSSPositioningSystemEvents.OnPositionAccuracyChangedEventHandler OnPositionAccuracyChanged
        {
            add
            {
                z += value;
            }
            remove
            {
                z -= value;
            }
        }

        public double StdDevHeight
        {
            get
            {
                return m_dStdDevHeight;
            }
            set
            {
                m_dStdDevHeight = value;
            }
        }

        public double StdDevPosition
        {
            get
            {
                return m_dStdDevPosition;
            }
            set
            {
                // While logging, the NMEA accuracy notice receives the estimated accuracy if one
                // has been set; otherwise it receives the new value, unless that is NaN.
                double NewPostionAccuracy = value;

                //use the estimate or the standard deviation based on logging
                if (((IGNSSDataLoggingSystem)this).IsLogging() && !double.IsNaN(m_dEstimatedPositionAccuracy))
                    NMEAMessagingSystem_OnPositionAccuracyChanged(m_dEstimatedPositionAccuracy);
                else if (!double.IsNaN(NewPostionAccuracy))
                    NMEAMessagingSystem_OnPositionAccuracyChanged(NewPostionAccuracy);

                // A change from NaN to a number, or from a number to NaN, counts as a change,
                // because a difference involving NaN never compares greater. Otherwise the stored
                // value and the event only move for a change above 0.005. For example, with 0.012
                // stored, a new value of 0.015 is ignored, and the next value is still compared
                // with 0.012.
                if ((double.IsNaN(NewPostionAccuracy) && !double.IsNaN(m_dStdDevPosition)) ||
                    (!double.IsNaN(NewPostionAccuracy) && double.IsNaN(m_dStdDevPosition)) ||
                    (Math.Abs(m_dStdDevPosition - NewPostionAccuracy) > 0.005))
                {
                    m_dStdDevPosition = NewPostionAccuracy;

                    if (z != null)
                        z(NewPostionAccuracy);
                }

            }
        }

        public IGNSSPosition Position
        {
            get
            {
                return m_CurrentPosition;
            }
        }

        public GNSSSolutionType PositionType
        {
            get
            {
                return m_ePositionType;
            }
            set
            {
                // OnPositionTypeChanged is raised only on a real change, so each message that
                // reassigns the same type stays silent.
                GNSSSolutionType NewPos = (GNSSSolutionType)value;
                if (NewPos != m_ePositionType)
                {
                    m_ePositionType = NewPos;
                    if (OnPositionTypeChanged != null)
                        OnPositionTypeChanged(m_ePositionType);
                }
            }
        }

        public double AntennaHeight
        {
            get
            {
                return m_dAntennaHeight;
            }
            set
            {
                // The event is raised on every assignment, even when the value is unchanged. Each
                // later best position subtracts this height.
                m_dAntennaHeight = value;

                if (OnAntennaHeightChanged != null)
                    OnAntennaHeightChanged(m_dAntennaHeight);
            }
        }

        #endregion

        #region IGNSSPositioningSystem Members

        /// <summary>
        /// Arms m_bSetStartTime so the next qualifying message in ManageStaticIntervalTime records
        /// the start time, and makes each valid best-position message buffer a coordinate.
        /// </summary>
        public void StartPointOccupation()
        {
            m_bSetStartTime = true;
            m_lstCoordinates.Clear();
            m_bStartOccupyPoint = true;
        }

        public void AbortPointOccupation()
        {
            m_lstCoordinates.Clear();
            m_bStartOccupyPoint = false;
        }

        /// <summary>
        /// Both outputs stay null if no occupation is running or nothing was buffered; otherwise
        /// both are built and the occupation ends.
        /// </summary>
        public void StopPointOccupation(out IGNSSPosition Pos, out IGNSSObservation Obs)
        {
            Pos = null;
            Obs = null;

            if (!m_bStartOccupyPoint)
                return;

            int nCount = m_lstCoordinates.Count;
            if (nCount == 0)
                return;

            GEOCOORD stCoord = new GEOCOORD();

            // Each component is averaged separately, and the standard deviations are also plain
            // means. Latitude and longitude are in radians because they were converted before
            // being buffered.
            foreach (GEOCOORD tmp in m_lstCoordinates)
            {
                stCoord.dLatitude = stCoord.dLatitude + tmp.dLatitude;
                stCoord.dLongitude = stCoord.dLongitude + tmp.dLongitude;
                stCoord.dHeight = stCoord.dHeight + tmp.dHeight;

                stCoord.dStdDevLatitude = stCoord.dStdDevLatitude + tmp.dStdDevLatitude;
                stCoord.dStdDevLongitude = stCoord.dStdDevLongitude + tmp.dStdDevLongitude;
                stCoord.dStdDevHeight = stCoord.dStdDevHeight + tmp.dStdDevHeight;
            }
            DateTime TimeEnd, TimeStart;
            GNSSTime.Convert(m_EndTime.unGPSweek, m_EndTime.ulGPSMilliSeconds, out TimeEnd);
            GNSSTime.Convert(m_StartTime.unGPSweek, m_StartTime.ulGPSMilliSeconds, out TimeStart);

            Pos = new GNSSPosition();
            Pos.Time = TimeEnd;
            // The type and the DOP values reflect the state at stop time, not the state during the
            // occupation.
            Pos.Type = PositionType;
            Pos.Latitude = stCoord.dLatitude / nCount;
            Pos.Longitude = stCoord.dLongitude / nCount;
            Pos.Height = stCoord.dHeight / nCount;
            IGNSSPositionQuality GnssPosQual = (IGNSSPositionQuality)Pos;
            GnssPosQual.StdDevLatitude = stCoord.dStdDevLatitude / nCount;
            GnssPosQual.StdDevLongitude = stCoord.dStdDevLongitude / nCount;
            GnssPosQual.StdDevHeight = stCoord.dStdDevHeight / nCount;

            Obs = new GNSSObservation();
            Obs.Solution = PositionType;
            Obs.AntennaHeight = AntennaHeight;
            Obs.Antenna = RoverAntenna;
            Obs.ObsStartTime = TimeStart;
            // The start and end times come from ManageStaticIntervalTime, which uses the message
            // times of the qualifying messages.
            Obs.ObsTimeStatic = m_StartTime.TimeSpan(m_EndTime);

            int numUsedGPSSats = QueryNumTrackedSatellites(GNSSSystem.GPS);
            int numUsedGlonassSats = QueryNumTrackedSatellites(GNSSSystem.Glonass);
            int numUsedGPSGLONASSSats = numUsedGPSSats + numUsedGlonassSats;

            // The counts are packed into bytes: the total in bits 24–31, GPS in 16–23 and GLONASS
            // in 8–15. For 8 GPS and 5 GLONASS this gives (13<<24)|(8<<16)|(5<<8) = 0x0D080500.
            Obs.NumUsedSatellites = (numUsedGPSGLONASSSats << 24) | (numUsedGPSSats << 16) | (numUsedGlonassSats << 8);
            Obs.NumVisibleSatellites = (QueryNumVisibleSatellites(GNSSSystem.All) << 24);
            // The combined flag is used whenever at least one GLONASS satellite is tracked.
            if (numUsedGlonassSats == 0)
                Obs.System = GNSSSystemFlag.GPS;
            else
                Obs.System = GNSSSystemFlag.GPS | GNSSSystemFlag.Glonass;

            //use dop values from the CurrentPosition,
            IGNSSPositionDOP posDOP;
            // With no current position, the DOP values of both objects are left unset here.
            if (m_CurrentPosition != null)
            {
                posDOP = (IGNSSPositionDOP)Pos;
                IGNSSPositionDOP obsDOP = (IGNSSPositionDOP)Obs;
                obsDOP.HDOP = posDOP.HDOP = m_CurrentPosition.HDOP;
                obsDOP.TDOP = posDOP.TDOP = m_CurrentPosition.TDOP;
                obsDOP.VDOP = posDOP.VDOP = m_CurrentPosition.VDOP;
                obsDOP.PDOP = posDOP.PDOP = m_CurrentPosition.PDOP;
                obsDOP.GDOP = posDOP.GDOP = m_CurrentPosition.GDOP;
            }

            m_lstCoordinates.Clear();
            m_bStartOccupyPoint = false;
        }

        public void MeasurePoint(int lNumObsToAverage, out IGNSSPosition Pos, out IGNSSObservation Obs)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region GNSSDevice Internals and Callback Handlers   

        /// <summary>
        /// This value can only be written. The StdDevPosition setter passes it on in place of the
        /// measured value while logging, unless it is NaN.
        /// </summary>
        public double EstimatedPositionAccuracy
        {
            set
            {
                m_dEstimatedPositionAccuracy = value;
            }
        }

        /// <summary>
        /// Re-arms both clock flags so CheckSystemTime acts again after a reconnect. NaN and
        /// Unknown are assigned through the properties so their change events can fire.
        /// OnPositionLost is raised here whatever m_bPositionLost holds.
        /// </summary>
        private void GNSSPositioningSystem_Reset()
        {
            try
            {
                m_EndTime.Reset();
                m_StartTime.Reset();

                //clear position data
                m_CurrentPosition = null;

                m_bCheckSystemTime = true;
                m_bStartOccupyPoint = false;
                m_bSetApproximateTime = true;
                m_bPositionLost = false;
                m_bSetStartTime = false;

                m_lstCoordinates.Clear();

                // The StdDevHeight setter raises nothing, while StdDevPosition raises the accuracy
                // event only if it was not already NaN.
                StdDevHeight = double.NaN;
                StdDevPosition = double.NaN;
                PositionType = GNSSSolutionType.Unknown;

                if (OnPositionLost != null)
                    OnPositionLost();
            }
            catch (Exception)
            {
                ;// ignore: process can also fail when device is already disconnected
            }
        }

        /// <summary>
        /// The reset also catches its own exceptions, so this outer handler rarely sees one.
        /// </summary>
        private void GNSSPositioningSystem_OnConnect()
        {
            try
            {
                //Reset tracking when receiver first connects                
                GNSSPositioningSystem_Reset();
            }
            catch (Exception)
            {
                ;// ignore: process can also fail when device is already disconnected
            }
        }

        private void GNSSPositioningSystem_OnDisconnect()
        {
            try
            {
                //Reset tracking when receiver disconnects                
                GNSSPositioningSystem_Reset();
            }
            catch (Exception)
            {
                ;// ignore: process can also fail when device is already disconnected
            }
        }

        /// <summary>
        /// Update the system time in the PC with the GPS time if did not even before
        /// </summary>
        private void CheckSystemTime(NovatelMessage Msg)
        {
            ushort usPCWeek = 0;
            uint uiPCWeekMs = 0;

            try
            {
                // With approximate time, the receiver is seeded once with the PC's UTC time as a
                // GPS week and whole seconds of the week; the flag is re-armed when a message
                // reports KNOWN.
                if (Msg.MsgHdr.byTimeStatus == (byte)TimeStatus.APPROXIMATE)
                {
                    if (m_bSetApproximateTime)
                    {
                        DateTime dtNow = TimeZone.CurrentTimeZone.ToUniversalTime(DateTime.Now);
                        GNSSTime.Convert(dtNow, out usPCWeek, out uiPCWeekMs);       //get current Time in GPS format
                        // The cast drops the fraction: 345600500 ms is sent as 345600 seconds.
                        string strMsg = string.Format("setapproxtime {0} {1}", usPCWeek, (uint)(uiPCWeekMs / 1000d));
                        m_ComPort1.WriteLine(strMsg);
                        m_bSetApproximateTime = false;
                    }
                }
                else if (Msg.MsgHdr.byTimeStatus == (byte)TimeStatus.KNOWN)
                {
                    m_bSetApproximateTime = true;

                    // With known time, the PC clock is set from the message time once per reset,
                    // and only the fields down to seconds are filled.
                    if (m_bCheckSystemTime)
                    {
                        DateTime GpsTime;
                        GNSSTime.Convert(Msg.MsgHdr.MsgTime.unGPSweek, Msg.MsgHdr.MsgTime.ulGPSMilliSeconds, out GpsTime);
                        ALRINOR.SystemUtilities.Win32.SYSTEMTIME SystemTime = new ALRINOR.SystemUtilities.Win32.SYSTEMTIME();
                        SystemTime.wYear = (short)GpsTime.Year;
                        SystemTime.wMonth = (short)GpsTime.Month;
                        SystemTime.wDay = (short)GpsTime.Day;
                        SystemTime.wHour = (short)GpsTime.Hour;
                        SystemTime.wMinute = (short)GpsTime.Minute;
                        SystemTime.wSecond = (short)GpsTime.Second;
                        ALRINOR.SystemUtilities.Win32.SetSystemTime(ref SystemTime);
                        m_bCheckSystemTime = false;
                    }
                }
            }
            catch (Exception)
            {
                ;// ignore: process can also fail when device is already disconnected
            }

        }

        /// <summary>
        /// Acquire Start Time
        /// </summary>
        /// <param name="Msg"></param>
        private void ManageStaticIntervalTime(NovatelMessage Msg)
        {
            // This acts only during an occupation. While logging, observation messages mark the
            // interval, and otherwise best-position messages do. The first such message sets the
            // start time and every one moves the end time. It runs before the message's position
            // is buffered, whatever its solution status.
            if (m_bStartOccupyPoint)
            {
                if ((m_bIsLogging && Msg.Type == MessageType.Observation) ||
                    (!m_bIsLogging && Msg.Type == MessageType.BestPosition))
                {
                    if (m_bSetStartTime)
                    {
                        m_StartTime = Msg.MsgHdr.MsgTime;
                    }
                    m_bSetStartTime = false;
                    m_EndTime = Msg.MsgHdr.MsgTime;
                }
            }
        }

        /// <summary>
        /// Loose position lock if message traffic is stopped
        /// </summary>
        private void GNSSPositioningSystem_OnSystemTimer(DateTime dt)
        {
            try
            {
                // The check applies only while a position is held and a best-position message has
                // been received. Once the position is dropped, nothing happens here until a new
                // valid position arrives.
                if (m_CurrentPosition != null && m_dtLastPositionMsg.HasValue)
                {
                    //logging interval is 1/sec, allow for 2s intervals
                    if ((dt - m_dtLastPositionMsg.Value).Seconds > 2)
                    {
                        // The height deviation is cleared directly, without an event, while
                        // StdDevPosition and PositionType go through their setters.
                        // m_bPositionLost keeps OnPositionLost to one call per loss.
                        m_CurrentPosition = null;
                        m_dStdDevHeight = double.NaN;
                        StdDevPosition = double.NaN;
                        PositionType = GNSSSolutionType.Unknown;

                        if (OnPositionLost != null && !m_bPositionLost)
                            OnPositionLost();
                        m_bPositionLost = true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info("Exception in GNSSPositioningSystem_OnSystemTimer: " + ex.Message);
            }

        }

        #region GNSSDevice_OnBinaryMessage
        private void GNSSPositioningSystem_OnBinaryMessage(NovatelMessage Msg)
        {
            try
            {
                CheckSystemTime(Msg);

                // The gates are checked against the position held before this message updates it.
                if (m_QualityGatesInspector != null)
                    m_bLimitsExceeded = !m_QualityGatesInspector.CheckQualityGates(m_CurrentPosition);

                ManageStaticIntervalTime(Msg);

                switch (Msg.Type)
                {
                    case (MessageType.BestPosition):
                        {
                            double dPositionAccuracy = double.NaN;
                            // Any best-position message, valid or not, refreshes the time that the
                            // system timer compares against.
                            m_dtLastPositionMsg = DateTime.Now;
                            GNSSSolutionType solType = GNSSSolutionType.Unknown;
                            NovatelBestPositionMessage PosMessText = (NovatelBestPositionMessage)Msg;

                            // A position type of 0 or a nonzero solution status means there is no
                            // usable position. solType and dPositionAccuracy keep their defaults
                            // in that case, so the assignments after this block set Unknown and
                            // NaN.
                            if (PosMessText.ulPositionType == 0 || PosMessText.ulSolutionStatus != 0)
                            {
                                m_CurrentPosition = null;
                                m_dStdDevHeight = double.NaN;
                                if (PositionType != GNSSSolutionType.Unknown)
                                    GNSSSatelliteInfoSystem_Reset();
                                if (OnPositionLost != null && !m_bPositionLost)
                                    OnPositionLost();
                                m_bPositionLost = true;
                            }
                            else
                            {
                                m_bPositionLost = false;

                                double dStdDevLatSqrd = PosMessText.fStdDevLat * PosMessText.fStdDevLat;
                                double dStdDevLongSqrd = PosMessText.fStdDevLong * PosMessText.fStdDevLong;
                                double dStdDevHeightSqrd = PosMessText.fStdDevHeight * PosMessText.fStdDevHeight;

                                if (m_CurrentPosition == null)
                                    m_CurrentPosition = new GNSSPosition();

                                // The raw receiver values are logged, before the scaling below.
                                log.Info(String.Format("StdDev: Lat: {0,0:0.000} Long: {1,0:0.000} H: {2,0:0.000} Pos: {3,0:0.000}", PosMessText.fStdDevLat, PosMessText.fStdDevLong, PosMessText.fStdDevHeight, (Math.Sqrt(dStdDevLatSqrd + dStdDevLongSqrd))));

                                //default scale for antenna - manufacturer specific
                                double dLatMultiplier = 1;
                                // Types 48 to 50 keep a multiplier of 1. Types 16 and 19 use 1.2
                                // only with the GS0506 antenna, type 18 uses 0.8, and any other
                                // type uses 0.5 for an L1 antenna or 0.303 otherwise.
                                if ((PosMessText.ulPositionType == 16) ||
                                    (PosMessText.ulPositionType == 19))
                                    dLatMultiplier = m_RoverAntenna.Code == GNSSAntennaCode.GS0506 ? 1.2 : 1;
                                else if (PosMessText.ulPositionType == 18)
                                    dLatMultiplier = 0.8;
                                else if (PosMessText.ulPositionType < 48 ||
                                    PosMessText.ulPositionType > 50)
                                    dLatMultiplier = (m_RoverAntenna.Type == GNSSAntennaType.L1 ? 0.5 : 0.303);
                                // The multiplier is squared because it scales variances. For type
                                // 18 the variance factor is 0.64, so a standard deviation of 0.5
                                // becomes sqrt(0.25 × 0.64) = 0.4.
                                dLatMultiplier *= dLatMultiplier;

                                //apply correlation correction
                                dStdDevLatSqrd *= dLatMultiplier;
                                dStdDevLongSqrd *= dLatMultiplier;
                                dStdDevHeightSqrd *= dLatMultiplier;

                                //combine into one vector:
                                double dStdDevLat = Math.Sqrt(dStdDevLatSqrd);
                                double dStdDevLong = Math.Sqrt(dStdDevLongSqrd);
                                // Horizontal accuracy is the root of the summed scaled variances:
                                // 0.03 and 0.04 give 0.05.
                                dPositionAccuracy = Math.Sqrt(dStdDevLatSqrd + dStdDevLongSqrd);
                                m_dStdDevHeight = Math.Sqrt(dStdDevHeightSqrd);

                                //manage solution type
                                solType = GNSSSolutionType.Unknown;
                                // Types not listed map to Unknown, but the position is still
                                // stored and announced.
                                switch (PosMessText.ulPositionType)
                                {
                                    case 16:
                                    case 19:
                                        solType = GNSSSolutionType.Navigated;
                                        break;
                                    case 17:
                                    case 18:
                                    case 20:
                                    case 64:
                                    case 65:
                                        solType = GNSSSolutionType.RealTimeCode;
                                        break;
                                    case 48:
                                    case 49:
                                    case 50:
                                        solType = GNSSSolutionType.RealTimePhaseFixed;
                                        break;
                                    case 32:
                                    case 33:
                                    case 34:
                                        solType = GNSSSolutionType.RealTimePhaseFloat;
                                        break;
                                    default:
                                        solType = GNSSSolutionType.Unknown;
                                        break;
                                }

                                //height
                                double dHeight = PosMessText.dHeight + PosMessText.fUndulation - m_dAntennaHeight;

                                //convert from degrees to radians
                                PosMessText.dLat = PosMessText.dLat * (Math.PI / 180.0);
                                PosMessText.dLong = PosMessText.dLong * (Math.PI / 180.0);

                                //construct new Position
                                m_CurrentPosition.SetStandardDeviations(dStdDevLong, dStdDevLat, m_dStdDevHeight);
                                // These setters take longitude before latitude. The height is the
                                // message height plus the undulation, minus the antenna height.
                                // The angles are now in radians, in the message object as well.
                                m_CurrentPosition.SetCoordinates(solType, PosMessText.dLong, PosMessText.dLat, dHeight, PosMessText.fUndulation);

                                DateTime time;
                                GNSSTime.Convert(PosMessText.MsgHdr.MsgTime.unGPSweek, PosMessText.MsgHdr.MsgTime.ulGPSMilliSeconds, out time);
                                m_CurrentPosition.Time = time;

                                //for static occupation
                                if (m_bStartOccupyPoint)
                                {
                                    // The scaled deviations and radian angles stored here are what
                                    // StopPointOccupation averages.
                                    m_lstCoordinates.Add(new GEOCOORD(PosMessText.dLat, PosMessText.dLong, dHeight,
                                        dStdDevLat, dStdDevLong, m_dStdDevHeight));
                                }

                                // This is raised for every valid position, before the type and
                                // accuracy updates below.
                                if (OnNewPosition != null)
                                    OnNewPosition(m_CurrentPosition);
                            }

                            // These run after both branches and may raise the type event and the
                            // accuracy event.
                            PositionType = solType;
                            StdDevPosition = dPositionAccuracy;
                            break;
                        }

                    case (MessageType.PseudoRangeDOP):
                        // DOP messages are ignored until a valid position exists.
                        if (m_CurrentPosition != null)
                        {
                            bool bIsDOPChanged = false;
                            NovatelPseudoRangeDOPMessage PosMessText = (NovatelPseudoRangeDOPMessage)Msg;
                            // The change test runs only when there are subscribers. It compares
                            // HDOP, VDOP and TDOP exactly and ignores PDOP and GDOP, although all
                            // five are stored.
                            if (OnDOPValuesChanged != null)
                                bIsDOPChanged = (m_CurrentPosition.HDOP != PosMessText.dop.fHDOP) ||
                                                 (m_CurrentPosition.VDOP != PosMessText.dop.fVDOP) ||
                                                 (m_CurrentPosition.TDOP != PosMessText.dop.fTDOP);
                            m_CurrentPosition.SetDOPValues(PosMessText.dop.fHDOP, PosMessText.dop.fVDOP, PosMessText.dop.fTDOP, PosMessText.dop.fPDOP, PosMessText.dop.fGDOP);

                            if (bIsDOPChanged && OnDOPValuesChanged != null)
                                OnDOPValuesChanged(m_CurrentPosition);
                        }
                        break;
                }
            }
            catch (Exception)
            {
                ;// ignore: process can also fail when device is already disconnected
            }
        }
        #endregion

        #endregion

        #region Private implementation data
        /// <summary>
        /// One buffered position of an occupation, with angles in radians and scaled standard
        /// deviations.
        /// </summary>
        private struct GEOCOORD
        {
            public double dLatitude;
            public double dLongitude;
            public double dHeight;
            public double dStdDevLatitude;
            public double dStdDevLongitude;
            public double dStdDevHeight;
            public GEOCOORD(double dLat, double dLong, double dHgt, double dStdDevLat, double dStdDevLong, double dStdDevHgt)
            {
                dLatitude = dLat;
                dLongitude = dLong;
                dHeight = dHgt;
                dStdDevLatitude = dStdDevLat;
                dStdDevLongitude = dStdDevLong;
                dStdDevHeight = dStdDevHgt;
            }
        }

        static char[] s_arrNewLine = new char[] { '\r', '\n' };
        static string s_strHeaderNMEA = "$G";
        static byte[] s_byHeaderBin = new byte[] { (byte)170, (byte)68, (byte)18 };
        static readonly Guid s_guidSerialPort = new Guid("{00001101-0000-1000-8000-00805F9B34FB}");

        /// <summary>
        /// The logger is named after the declaring class.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A single slot, which stays null in this code.
        /// </summary>
        static private GNSSMessageFormat[] s_SupportedMessageFormats = new GNSSMessageFormat[1];

        #region NMEA TEST Section

        /// <summary>
        /// Equals and CompareTo depend only on the message type, so two GGA entries are equal
        /// whatever their rate or logging flag. CompareTo casts its argument, so any other type
        /// throws.
        /// </summary>
        private class NMEALoggingInfo : INMEALoggingInfo, IComparable
        {
            private bool m_bIsLogging = false;
            /// <summary>
            /// NaN until a rate is passed to the constructor or set.
            /// </summary>
            private double m_dLoggingRate = Double.NaN;
            private NMEAMessageType m_NMEAMessageType = NMEAMessageType.GGA;

            public NMEALoggingInfo(NMEAMessageType Type)
            {
                m_NMEAMessageType = Type;
            }

            public NMEALoggingInfo(NMEAMessageType Type, double dRate)
            {
                m_dLoggingRate = dRate;
                m_NMEAMessageType = Type;
            }

            private NMEALoggingInfo()
            {
            }

            public bool Logging
            {
                get
                {
                    return m_bIsLogging;
                }
                set
                {
                    m_bIsLogging = value;
                }
            }

            /// <summary>
            /// Returns the receiver log name for the message type, or an empty string for any type
            /// not listed.
            /// </summary>
            public string Command
            {
                get
                {
                    string strCommad = "";
                    switch (m_NMEAMessageType)
                    {
                        case NMEAMessageType.GGA:
                            strCommad = "gpggalong";
                            break;

                        case NMEAMessageType.GLL:
                            strCommad = "gpgll";
                            break;

                        case NMEAMessageType.GSA:
                            strCommad = "gpgsa";
                            break;

                        case NMEAMessageType.GSV:
                            strCommad = "gpgsv";
                            break;

                        case NMEAMessageType.RMC:
                            strCommad = "gprmc";
                            break;

                        case NMEAMessageType.VTG:
                            strCommad = "gpvtg";
                            break;

                        case NMEAMessageType.GST:
                            strCommad = "gpgst";
                            break;
                    }

                    return strCommad;
                }
            }

            public override bool Equals(object obj)
            {
                return (this.CompareTo(obj) == 0) ? true : false;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Reads the same flag as the Logging property.
            /// </summary>
            public bool IsLogging()
            {
                return (m_bIsLogging);
            }

            public double LoggingRate
            {
                get
                {
                    return (m_dLoggingRate);
                }
                set
                {
                    m_dLoggingRate = (double)value;
                }
            }

            public NMEAMessageType MessageType
            {
                get
                {
                    return (m_NMEAMessageType);
                }
                set
                {
                    m_NMEAMessageType = value;
                }
            }

            public int CompareTo(object obj)
            {
                if (m_NMEAMessageType < ((NMEALoggingInfo)obj).m_NMEAMessageType)
                {
                    return (-1);
                }
                else if (m_NMEAMessageType > ((NMEALoggingInfo)obj).m_NMEAMessageType)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        #endregion

        enum GeoidModelType
        {
            /// <summary>
            /// Device is set to geoid type none
            /// </summary>
            GeoidModelNone = 0,

            /// <summary>
            /// The geoid values are retrieved from the device.
            /// </summary>
            GeoidModelSensor = 1,

            /// <summary>
            /// The geoid values are calculated:  H_ortho_corr = H_ortho + H_geoid
            /// </summary>
            GeoidModelCustom = 2,

            /// <summary>
            /// The geoid values are retrieved from a file: H_ortho_corr = H_ortho + H_geoid, where H_geoid = geoid file height at "lat,long".
            /// </summary>
            GeoidModelFile = 3,
        }

        public enum AntennaModel
        {
            RoverAntenna = 0,
            ReferenceAntenna = 1
        }

        #endregion
    }
}
