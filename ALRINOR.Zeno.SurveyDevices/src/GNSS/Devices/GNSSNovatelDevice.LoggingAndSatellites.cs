/*
 * Connects the receiver driver to NMEA message logging, raw binary observation logging, satellite
 * tracking and visibility reporting, and the positioning event declarations. The NMEA logging
 * calls hand off to IsLogging, StartLoggingEx and StopLoggingEx, and read a per-message-type list
 * of logging settings. Binary data logging sends fixed log and unlog command sequences to the
 * receiver and keeps one on/off flag. Handlers for incoming NMEA GSV and binary messages rebuild
 * the satellite list and the per-system tracked counts, and raise change events only when a value
 * differs. The connect, disconnect, timer and reset hooks set counts back to -1, meaning no
 * information, and notify subscribers.
 */
#region System Imports

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;

#endregion // System Imports

#region Using Directives

using ALRINOR.Zeno.GNSS.NMEA;

using log4net;

#endregion // Using Directives

namespace ALRINOR.Zeno.GNSS.Devices {
    internal partial class GNSSNovatelDevice : ISurveyDeviceInfo, IGNSSDevice, ISurveyDevice, IGNSSDeviceEvents, IGNSSDeviceStatus, IAlrinorLicense, ICoordinateSystemSupport, IGNSSDeviceConfiguration, IGNSSRealtimeConfiguration, IAlrinorAntennaConfiguration, INMEAMessagingSystem, INMEAMessagingSystemEvents, IInspectQualityGates, IGNSSDataLoggingSystem, IGNSSDataLoggingSystemEvents, IGNSSSatelliteInfoSystem, IGNSSSatelliteInfoSystemEvents, IGNSSPositioningSystem, IGNSSPositioningSystemEvents {

        #region INMEAMessagingSystem Members

        public event NMEAMessagingSystemEvents.OnNewNMEAMessageEventHandler OnNewNMEAMessage;

        /// <summary>
        /// Exposes the ports as a fresh array, so a caller that edits the returned array does not
        /// change m_nmeaLoggingPorts; with no ports the getter returns null rather than an empty
        /// array.
        /// </summary>
        INMEALoggingPort[] INMEAMessagingSystem.LoggingPorts {
            get {
                INMEALoggingPort[] InMEALoggingPortArray = null;
                int count = m_nmeaLoggingPorts == null ? 0 : m_nmeaLoggingPorts.Count;
                if (count > 0) {
                    InMEALoggingPortArray = new INMEALoggingPort[count];
                    for (int index = 0; index < count; ++index) {
                        InMEALoggingPortArray[index] = m_nmeaLoggingPorts[index];
                    }
                }
                return InMEALoggingPortArray;
            }
            // Replaces the whole port list with a new one copied from the given array instead of
            // merging with the existing ports.
            set {
                INMEALoggingPort[] InMEALoggingPortArray = value;
                m_nmeaLoggingPorts = new List<INMEALoggingPort>();
                for (int i = 0; i < InMEALoggingPortArray.Length; ++i) {
                    m_nmeaLoggingPorts.Add(InMEALoggingPortArray[i]);
                }
            }
        }

        bool INMEAMessagingSystem.IsLogging() {
            return IsLogging(null);
        }

        bool INMEAMessagingSystem.IsLogging(NMEAMessageType eMsgType) {
            NMEAMessageType[] msgtypes;
            msgtypes = new NMEAMessageType[] { eMsgType };
            return IsLogging(msgtypes);
        }

        void INMEAMessagingSystem.StopLogging() {
            StopLoggingEx(NMEAMessageType.Unknown);
        }

        void INMEAMessagingSystem.StopLogging(NMEAMessageType eMsgType) {
            StopLoggingEx(eMsgType);
        }

        void INMEAMessagingSystem.StartLogging() {
            StartLoggingEx(NMEAMessageType.Unknown);
        }

        void INMEAMessagingSystem.StartLogging(NMEAMessageType eMsgType) {
            StartLoggingEx(eMsgType);
        }

        /// <summary>
        /// Changes only the first entry whose type matches and whose rate differs; an unknown type
        /// or an equal rate does nothing. A running log is stopped, given the new rate and
        /// restarted, so the receiver picks up the rate. Passing NaN leaves that type stopped.
        /// </summary>
        void INMEAMessagingSystem.SetLoggingRate(NMEAMessageType MsgType, double Rate) {
            foreach (NMEALoggingInfo item in m_lstMsgLogInfo) {
                if (MsgType == item.MessageType && item.LoggingRate != Rate) {
                    bool bIsLogging;
                    bIsLogging = item.IsLogging();
                    if (bIsLogging == true)
                        ((INMEAMessagingSystem)this).StopLogging(MsgType);
                    item.LoggingRate = Rate;
                    if (bIsLogging == true && !Double.IsNaN(Rate))
                        ((INMEAMessagingSystem)this).StartLogging(MsgType);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns null when no logging entry exists for the requested type.
        /// </summary>
        INMEALoggingInfo INMEAMessagingSystem.GetLoggingInfo(NMEAMessageType MsgType) {
            INMEALoggingInfo r_NMEALoggingInfo = null;
            foreach (NMEALoggingInfo item in m_lstMsgLogInfo) {
                if (MsgType == item.MessageType) {
                    r_NMEALoggingInfo = item;
                    break;
                }
            }
            return r_NMEALoggingInfo;
        }

        IEnumerable<INMEALoggingInfo> INMEAMessagingSystem.GetLoggingInfo() {
            return m_lstMsgLogInfo.ConvertAll<INMEALoggingInfo>(ConvertToINMEALoggingInfo);
        }

        #endregion INMEAMessagingSystem Members

        #region IInspectQualityGates Members

        public IQualityGatesInspector QualityGatesInspector {
            get {
                return m_QualityGatesInspector;
            }
            set {
                m_QualityGatesInspector = value;
            }
        }

        #endregion IInspectQualityGates Members

        #region IGNSSDataLoggingSystem Members

        public event GNSSDataLoggingSystemEvents.OnNewBinaryMessageEventHandler  OnNewBinaryMessage;

        /// <summary>
        /// The rate is read only when StartLogging builds the rangeb command, so a change reaches
        /// the receiver on the next start, for example through GNSSDataLoggingSystem_Reset.
        /// </summary>
        double IGNSSDataLoggingSystem.LoggingRate {
            get {
                return m_dObsLoggingRate;
            }
            set {
                m_dObsLoggingRate = value;
            }
        }

        public GNSSMessageFormat[] SupportedMessageFormats {
            get {
                return s_SupportedMessageFormats;
            }
        }

        /// <summary>
        /// Only one message format is available here, so the setter accepts just that value and
        /// throws ArgumentException for any other.
        /// </summary>
        public GNSSMessageFormat CurrentMessageFormat {
            get { return GNSSMessageFormat.Novatel; }
            set {
                if (value != GNSSMessageFormat.Novatel)
                    throw new ArgumentException();
            }
        }

        bool IGNSSDataLoggingSystem.IsLogging() {
            return m_bIsLogging;
        }

        /// <summary>
        /// Returns early if already logging, so repeated calls send no duplicate commands. Each
        /// message is requested once for its current value and then on change. The 250 ms pause
        /// comes after the first once request. The flag is set only after every command, including
        /// saveconfig, has been sent.
        /// </summary>
        void IGNSSDataLoggingSystem.StartLogging() {
            if (((IGNSSDataLoggingSystem)this).IsLogging())
                return;

            if (!IsConnected())
                Connect();

            if ((SupportedSatelliteSystems & GNSSSystemFlag.Glonass) == GNSSSystemFlag.Glonass) {
                SendCommand("log gloalmanacb once");
                Thread.Sleep(250);
                SendCommand("log gloalmanacb onchanged");
                SendCommand("log gloephemerisb once");
                SendCommand("log gloephemerisb onchanged");
            }
            SendCommand("log ionutcb once");
            SendCommand("log ionutcb onchanged");
            SendCommand("log gpsephemb once");
            SendCommand("log gpsephemb onchanged");
            // InvariantCulture keeps the decimal point a dot, so a rate of 0.5 is sent as "0.5"
            // even under a locale that writes "0,5".
            SendCommand("log rangeb ontime " + m_dObsLoggingRate.ToString(CultureInfo.InvariantCulture));
            SendCommand("saveconfig");

            m_bIsLogging = true;
        }

        /// <summary>
        /// Does nothing unless the flag says logging is on. The Glonass messages are unlogged only
        /// when the antenna configuration is GPSAndGlonass.
        /// </summary>
        void IGNSSDataLoggingSystem.StopLogging() {
            if (!((IGNSSDataLoggingSystem)this).IsLogging())
                return;

            SendCommand("unlog ionutcb", COMMAND_RESPONSE_TIMEOUT);
            SendCommand("unlog gpsephemb", COMMAND_RESPONSE_TIMEOUT);
            if (m_eGSPEAntennaConfiguration == AlrinorAntennaConfigType.GPSAndGlonass) {
                SendCommand("unlog gloalmanacb", COMMAND_RESPONSE_TIMEOUT);
                SendCommand("unlog gloephemerisb", COMMAND_RESPONSE_TIMEOUT);
            }
            SendCommand("unlog rangeb", COMMAND_RESPONSE_TIMEOUT);
            SendCommand("saveconfig");

            m_bIsLogging = false;
        }

        /// <summary>
        /// Restarts binary logging so that settings such as a new LoggingRate are sent again.
        /// Exceptions are swallowed, so a failed restart can leave the flag false.
        /// </summary>
        private void GNSSDataLoggingSystem_Reset() {
            try {
                // restart logging
                if (((IGNSSDataLoggingSystem)this).IsLogging()) {
                    ((IGNSSDataLoggingSystem)this).StopLogging();
                    ((IGNSSDataLoggingSystem)this).StartLogging();
                }

            } catch {
            }
        }

        void GNSSDataLoggingSystem_OnConnect() {
        }

        void GNSSDataLoggingSystem_OnDisconnect() {
        }

        /// <summary>
        /// Logs the message type and forwards the message to OnNewBinaryMessage subscribers; an
        /// exception thrown by a subscriber is logged and does not reach the caller.
        /// </summary>
        void GNSSDataLoggingSystem_OnBinaryMessage(NovatelMessage Msg) {
            try {

                log.Debug("GNSSDataLoggingSystem_OnBinaryMessage: " + Msg.Type.ToString());

                if (OnNewBinaryMessage != null)
                    OnNewBinaryMessage(Msg);
            } catch (Exception ex) {
                log.Error("Exception in GNSSDataLoggingSystem_OnBinaryMessage: " + ex.Message);
            }
        }

        #endregion // IGNSSDataLoggingSystem Members

        #region IGNSSSatelliteInfoSystem Members

        /// <summary>
        /// Subscribers receive per-system counts, where -1 means no information yet.
        /// </summary>
        public event GNSSSatelliteInfoSystemEvents.OnTrackedSatellitesChangedEventHandler OnTrackedSatellitesChanged;
        public event GNSSSatelliteInfoSystemEvents.OnVisibleSatellitesChangedEventHandler OnVisibleSatellitesChanged;
        public event GNSSSatelliteInfoSystemEvents.OnSatellitesInfoChangedEventHandler OnSatellitesInfoChanged;

        /// <summary>
        /// For All, sums only the positive slots, so systems still at -1 do not subtract. For one
        /// system, the slot at the enum value minus one is read and -1 is reported as 0.
        /// </summary>
        public int QueryNumTrackedSatellites(GNSSSystem System) {
            if (System == GNSSSystem.All) {
                int nTrackedSats = 0;
                foreach (int nSatNr in m_arrNumTrackedSats)
                    if (nSatNr > 0)
                        nTrackedSats += nSatNr;
                return nTrackedSats;
            }
            int nNumSatellites = m_arrNumTrackedSats[((int)System) - 1];
            // if there are no informations about the tracked satellites yet, return 0
            if (nNumSatellites < 0)
                nNumSatellites = 0;
            return nNumSatellites;
        }

        /// <summary>
        /// Only the combined count from the GSV sentences is kept, so asking for any single system
        /// throws.
        /// </summary>
        public int QueryNumVisibleSatellites(GNSSSystem System) {
            if (System == GNSSSystem.All)
                return m_nNumVisibleSats;
            throw new Exception("Not yet supported");
        }

        /// <summary>
        /// Returns the list that is currently being filled, so between the first and last part of a
        /// GSV sequence it holds only the parts received so far.
        /// </summary>
        public IEnumerable<IGNSSSatelliteInfo> GetSatellites() {
            return m_lstNewSatInfo;
        }

        /// <summary>
        /// Classifies a PRN by fixed ranges: 12 gives GPS, 40 gives Glonass, 125 gives SBAS, and 33
        /// or 200 gives Unknown.
        /// </summary>
        GNSSSystem GetSatelliteSystemFromPRN(uint ulPRN) {
            GNSSSystem eSystem;
            if (ulPRN >= 1 && ulPRN <= 32)
                eSystem = GNSSSystem.GPS;
            else if (ulPRN >= 38 && ulPRN <= 61)
                eSystem = GNSSSystem.Glonass;
            else if (ulPRN >= 120 && ulPRN <= 138) // SBAS
                eSystem = GNSSSystem.SBAS;
            else
                eSystem = GNSSSystem.Unknown;
            return eSystem;
        }

        /// <summary>
        /// Sets every tracked slot to -1 and raises OnTrackedSatellitesChanged for each one, using
        /// slot index plus one as the system value.
        /// </summary>
        void GNSSSatelliteInfoSystem_Reset() {
            try {
                // reset satellite info
                for (int i = 0; i < m_arrNumTrackedSats.Length; ++i) {
                    m_arrNumTrackedSats[i] = -1;
                    if (OnTrackedSatellitesChanged != null)
                        OnTrackedSatellitesChanged((GNSSSystem)(i + 1), m_arrNumTrackedSats[i]);
                }
            } catch {
            }
        }

        void GNSSSatelliteInfoSystem_OnConnect() {
            try {
                GNSSSatelliteInfoSystem_Reset();
            } catch {
            }
        }

        /// <summary>
        /// After the reset, also reports -1 to tracked and visible subscribers for system values 1
        /// to 5.
        /// </summary>
        void GNSSSatelliteInfoSystem_OnDisconnect() {
            try {
                GNSSSatelliteInfoSystem_Reset();
                if (OnTrackedSatellitesChanged != null) {
                    // inform position observers
                    for (int i = 1; i < 6; ++i)
                        OnTrackedSatellitesChanged((GNSSSystem)(i), -1);
                }

                if (OnVisibleSatellitesChanged != null) {
                    // inform position observers
                    for (int i = 1; i < 6; ++i)
                        OnVisibleSatellitesChanged((GNSSSystem)(i), -1);
                }
            } catch {
            }
        }

        /// <summary>
        /// Does nothing until a position message time has been recorded. Once the Seconds part of
        /// the elapsed time exceeds 2, any non-zero tracked counts are reset and a non-zero visible
        /// count is set to 0 and announced.
        /// </summary>
        void GNSSSatelliteInfoSystem_OnSystemTimer(DateTime dt) {
            // check timeout
            if (m_dtLastPositionMsg.HasValue) {
                if ((dt - m_dtLastPositionMsg.Value).Seconds > 2) {
                    if (QueryNumTrackedSatellites(GNSSSystem.All) > 0) {
                        GNSSSatelliteInfoSystem_Reset();
                    }
                    if (QueryNumVisibleSatellites(GNSSSystem.All) > 0) {
                        m_nNumVisibleSats = 0;
                        if (OnVisibleSatellitesChanged != null)
                            OnVisibleSatellitesChanged(GNSSSystem.All, 0);
                    }
                }
            }
        }

        /// <summary>
        /// A GSV sequence arrives in parts. Part 1 starts a new list, every later part appends to
        /// it, and the complete list is announced when the part number equals the total. Parts that
        /// arrive before any part 1 are dropped because the list is still null. Exceptions are
        /// swallowed.
        /// </summary>
        void GNSSSatelliteInfoSystem_OnNMEAMessage(INMEAMessage Message) {
            try {
                if (Message is IGSVMessage) {

                    IGSVMessage GSVMessage = Message as IGSVMessage;

                    int nNumVisibleSats = GSVMessage.TotalNumberOfSatsInView;
                    // The visible count is announced only when it changes, so repeated parts
                    // carrying the same total raise no event.
                    if (m_nNumVisibleSats != nNumVisibleSats) {
                        m_nNumVisibleSats = nNumVisibleSats;

                        if (OnVisibleSatellitesChanged != null)
                            OnVisibleSatellitesChanged(GNSSSystem.All, m_nNumVisibleSats);
                    }

                    if (GSVMessage.MessageNumber == 1) {
                        m_lstNewSatInfo = new List<IGNSSSatelliteInfo>();
                    }

                    if (m_lstNewSatInfo != null) {
                        IEnumerable<IGNSSSatelliteInfo> colSats = GSVMessage.SatelliteInfo;
                        foreach (IGNSSSatelliteInfo SatInfo in colSats) {
                            m_lstNewSatInfo.Add(new GNSSSatelliteInfo(SatInfo.SatelliteNr, SatInfo.Elevation, SatInfo.Azimuth, SatInfo.SignalNoiseRatio));
                        }

                        if (OnSatellitesInfoChanged != null && GSVMessage.MessageNumber == GSVMessage.TotalNumberOfMessages) {
                            OnSatellitesInfoChanged(m_lstNewSatInfo);
                        }

                    }

                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// For the GS0506 sensor, counts come from the PRNs in PseudoRangeDOP messages over four
        /// slots. Other sensors count from BestSatellites messages over six slots. Each slot starts
        /// at -1, its first satellite sets it to 1, and later ones add 1: PRNs 5, 12 and 40 give
        /// GPS 2, Glonass 1 and the rest -1. Only slots that differ from the stored counts are
        /// updated and announced.
        /// </summary>
        void GNSSSatelliteInfoSystem_OnBinaryMessage(NovatelMessage Msg) {
            try {
                if (m_eSensorType == GNSSSensorType.GS0506) {
                    if (Msg.Type == MessageType.PseudoRangeDOP) {
                        // number of tracked satellites through the tracked PRNs
                        int[] arrNumTrackedSats = new int[] { -1, -1, -1, -1 };
                        NovatelPseudoRangeDOPMessage PseudoRangeDOPMsg = Msg as NovatelPseudoRangeDOPMessage;
                        if (PseudoRangeDOPMsg.arrTrackedPRN != null) {
                            for (int i = 0; i < PseudoRangeDOPMsg.arrTrackedPRN.Length; ++i) {
                                GNSSSystem eSystem = GetSatelliteSystemFromPRN(PseudoRangeDOPMsg.arrTrackedPRN[i]);
                                if (eSystem != GNSSSystem.Unknown) {
                                    int SystemIndex = ((int)eSystem) - 1;
                                    arrNumTrackedSats[SystemIndex] = arrNumTrackedSats[SystemIndex] > 0 ? arrNumTrackedSats[SystemIndex] + 1 : 1;
                                }
                            }
                        }
                        
                        // inform observers of new tracked satellites
                        for (int i = 0; i < arrNumTrackedSats.Length; ++i) {
                            if (arrNumTrackedSats[i] != m_arrNumTrackedSats[i]) {
                                m_arrNumTrackedSats[i] = arrNumTrackedSats[i];
                                if (OnTrackedSatellitesChanged != null)
                                    OnTrackedSatellitesChanged((GNSSSystem)(i + 1), arrNumTrackedSats[i]);
                            }
                        }
                    }
                } else if (Msg.Type == MessageType.BestSatellites) {
                    // number of tracked satellites through best satellites ids
                    int[] arrNumTrackedSats = new int[] { -1, -1, -1, -1, -1, -1 };
                    NovatelBestSatellitesMessage BestSatellitesMsg = Msg as NovatelBestSatellitesMessage;
                    if (BestSatellitesMsg.arrSatInfo != null) {
                        for (int i = 0; i < BestSatellitesMsg.arrSatInfo.Length; ++i) {
                            // satellites doesn't have to be in L1 and L2 or to be used in the solution to be tracked
                            uint ulStatus = BestSatellitesMsg.arrSatInfo[i].ulStatus;
                            // Only entries whose status is exactly 0x00, 0x02 or 0x10 are counted;
                            // every other status is skipped.
                            if (ulStatus != 0x00 && ulStatus != 0x02 && ulStatus != 0x10)
                                continue;

                            GNSSSystem eSystem;
                            // System codes 0, 1, 2, 5 and 6 are mapped; any other code is Unknown
                            // and is not counted.
                            switch (BestSatellitesMsg.arrSatInfo[i].ulSystem) {
                                case 0: eSystem = GNSSSystem.GPS; break;
                                case 1: eSystem = GNSSSystem.Glonass; break;
                                case 2: eSystem = GNSSSystem.SBAS; break;
                                case 5: eSystem = GNSSSystem.Galileo; break;
                                case 6: eSystem = GNSSSystem.BeiDou; break;
                                default: eSystem = GNSSSystem.Unknown; break;
                            }
                            if (eSystem != GNSSSystem.Unknown) {
                                int SystemIndex = ((int)eSystem) - 1;
                                arrNumTrackedSats[SystemIndex] = arrNumTrackedSats[SystemIndex] > 0 ? arrNumTrackedSats[SystemIndex] + 1 : 1;
                            }
                        }
                    }

                    // inform observers of new tracked satellites
                    for (int i = 0; i < arrNumTrackedSats.Length; ++i) {
                        if (arrNumTrackedSats[i] != m_arrNumTrackedSats[i]) {
                            m_arrNumTrackedSats[i] = arrNumTrackedSats[i];
                            if (OnTrackedSatellitesChanged != null)
                                OnTrackedSatellitesChanged((GNSSSystem)(i + 1), arrNumTrackedSats[i]);
                        }
                    }
                }
            } catch (Exception ex) {
                log.Error("Exception in GNSSSatelliteInfoSystem_OnBinaryMessage: " + ex.Message);
            }
        }

        #endregion // IGNSSSatelliteInfoSystem Members

        #region IGNSSPositioningSystem Members

        /// <summary>
        /// These are field-like events, so raising any of them needs the same null check used for
        /// the events above.
        /// </summary>
        public event GNSSPositioningSystemEvents.OnNewPositionEventHandler OnNewPosition;
        public event GNSSPositioningSystemEvents.OnPositionLostEventHandler OnPositionLost;
        public event GNSSPositioningSystemEvents.OnDOPValuesChangedEventHandler OnDOPValuesChanged;
        public event GNSSPositioningSystemEvents.OnPositionTypeChangedEventHandler OnPositionTypeChanged;
        public event GNSSPositioningSystemEvents.OnAntennaHeightChangedEventHandler OnAntennaHeightChanged;
        #endregion
    }
}
