using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;

using log4net;

using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno
{
    /// <summary>
    /// 	<para>
    /// Helper object containing the methods for checking whether GNSS solutions pass a set of QualityGates</para>
    /// </summary>
    internal class QualityGatesInspector : IQualityGatesInspector, IQualityGatesInspectorEvents
    {
        #region types
        /// <summary>
        /// Defines types of quality gates
        /// </summary>
        private enum QualityGateTypes
        {
            /// <summary>
            /// Error Estimation PDOP
            /// </summary>
            PDOP,
            /// <summary>
            /// Error Estimation HDOP
            /// </summary>
            HDOP,
            /// <summary>
            /// Accuracy Estimation Pos 2D
            /// </summary>
            PosAccuracy,
            /// <summary>
            /// Accuracy Estimation Height
            /// </summary>
            HeightAccuracy,
            /// <summary>
            /// Solution Type
            /// </summary>
            SolutionType
        }
        #endregion
        #region Iterator Classes
        /// <summary>
        /// Class with user data
        /// </summary>
        private class Warning
        {
            #region private variables
            /// <summary>
            /// time of warning
            /// </summary>
            private DateTime m_dtTimeOfWarning;
            #endregion
            #region public ctor
            /// <summary>
            /// ctor
            /// </summary>
            /// <param name="dtTimeOfWarning">time of warning</param>
            public Warning(DateTime dtTimeOfWarning)
            {
                m_dtTimeOfWarning = dtTimeOfWarning;
            }
            #endregion
            #region private ctor
            /// <summary>
            /// ctor
            /// </summary>
            private Warning() { }
            #endregion
            #region properties
            /// <summary>
            /// time of warning
            /// </summary>
            public DateTime TimeOfWarning
            {
                get { return m_dtTimeOfWarning; }
                set { m_dtTimeOfWarning = value; }
            }
            #endregion
        }
        #endregion

        #region dll imports
        /// <summary>
        /// Plays the given sound file
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "PlaySound")]
        public static extern int PlaySound(string lpszName, IntPtr hModule, int dwFlags);
        /// <summary>
        /// flag telling PlaySound that the name is a file name
        /// </summary>
        private const int SND_FILENAME = 0x20000;
        #endregion
        #region private variables
        /// <summary>
        /// Object for thread synchronization while checking qualitiy gates and warnings
        /// </summary>
        private object m_lock = new object();
        /// <summary>
        /// tells if the last check was true or false
        /// </summary>
        private bool m_bLastLimitsCheck = true;
        /// <summary>
        /// the file name of the sound file played for warnings
        /// </summary>
        private string m_strSoundFile;
        /// <summary>
        /// Storage for Quality Gates Parameters
        /// </summary>
        private Dictionary<QualityGateTypes, object> m_dicQualityGates
            = new Dictionary<QualityGateTypes, object>();
        /// <summary>
        /// delay until sound file gets playe for the same type of warning
        /// </summary>
        private TimeSpan m_WarningDelay = new TimeSpan(0, 0, 15);
        /// <summary>
        /// Warnings array containing the Warning objects for the defined warnings
        /// </summary>
        private Dictionary<GNSSSettings.GeneralSettings.Warnings.Types, Warning> m_dicWarnings =
            new Dictionary<GNSSSettings.GeneralSettings.Warnings.Types, Warning>();
        /// <summary>
        /// ref to a GNSSSettings object
        /// </summary>
        private GNSSSettings m_Settings = null;
        /// <summary>
        /// Thread object for playing the sound file
        /// </summary>
        private Thread m_threadPlaySound = null;
		/// <summary>
		/// the solution type of the last position
		/// </summary>
		private GNSSSolutionType m_eLastSolutionType = GNSSSolutionType.NoPosition;
		#endregion

        #region public construction/destruction
        /// <summary>
        ///ctor
        /// </summary>
        /// <param name="Settings">reference to a valid GNSSSettings</param>
        public QualityGatesInspector(GNSSSettings Settings)
        {
            // save settings object
            m_Settings = Settings;
            // prepare checking of warnings
            SetupWarningsCheck();
            // prepare checking of quality gates
            SetupQualityGatesCheck();
            // register for general settings change event
            m_Settings.General.OnSettingsChanged += new GNSSSettings.GeneralSettings.OnSettingsChangedEventHandler(OnGeneralSettingsChanged);
        }
        #endregion

        #region private event handler
        /// <summary>
        /// Event Handler called, when general settings changed
        /// </summary>
        private void OnGeneralSettingsChanged()
        {
            // Exceptions are swallowed, so a failure can leave one table rebuilt and the other
            // unchanged.
            try
            {
                SetupWarningsCheck();
                SetupQualityGatesCheck();
            }
            catch { }
        }
        #endregion

        #region private methods
        /// <summary>
        /// prepare checking of warnings
        /// </summary>
        private void SetupWarningsCheck()
        {
            // Makes m_dicWarnings match the active sound definitions. Entries that stay active
            // keep their time stamp, so a settings change does not restart the delay.
            lock (m_lock)
            {
                // get db settings
                Dictionary<GNSSSettings.GeneralSettings.Warnings.Types, GNSSSettings.SoundDefinition>
                dicSoundDef = m_Settings.General.SoundDefinitions.GNSSSoundDefinitions;
                // loop over all types
                for (GNSSSettings.GeneralSettings.Warnings.Types eType =
                        GNSSSettings.GeneralSettings.Warnings.Types.NoPosition;
                    eType < GNSSSettings.GeneralSettings.Warnings.Types.LastWarning;
                    eType++)
                {
                    // The loop steps through every value from NoPosition up to, but not including,
                    // LastWarning. The warning types are therefore treated as
                    // consecutive values.
                    bool bDo = dicSoundDef.ContainsKey(eType) && dicSoundDef[eType].Active;
                    // first check internal data
                    if (m_dicWarnings.ContainsKey(eType))
                    {
                        // remove warning if asked to
                        if (!bDo)
                            m_dicWarnings.Remove(eType);
                    }
                    else
                    {
                        // The time stamp is set back by the delay so the first occurrence can
                        // sound at once. Added at t, the warning is stamped t−15 s, so a missing
                        // position at t already shows 15 s elapsed.
                        if (bDo) // add warning if asked to
                            m_dicWarnings.Add(eType, new Warning(DateTime.Now.Subtract(m_WarningDelay)));
                    }
                }
            }
        }
        /// <summary>
        /// prepare internal structure for a check of quality gates
        /// </summary>
        private void SetupQualityGatesCheck()
        {
            // A gate is present only while it is configured. NaN removes a numeric gate, and each
            // of the five blocks below follows the same pattern.
            lock (m_lock)
            {
                /// all checks are performed similiar.
                /// first set iterator and get type from db settings
                QualityGateTypes eType = QualityGateTypes.PDOP;
                double dType = m_Settings.General.QualityGates.GNSS.PDOP;
                // check if established value available
                if (m_dicQualityGates.ContainsKey(eType))
                {
                    // value must be removed ?
                    if (double.IsNaN(dType))
                        m_dicQualityGates.Remove(eType);
                    else
                        m_dicQualityGates[eType] = dType;
                }
                else
                {
                    // value must be established
                    if (!double.IsNaN(dType))
                        m_dicQualityGates.Add(eType, dType);
                }
                eType = QualityGateTypes.HDOP;
                dType = m_Settings.General.QualityGates.GNSS.HDOP;
                if (m_dicQualityGates.ContainsKey(eType))
                {
                    if (double.IsNaN(dType))
                        m_dicQualityGates.Remove(eType);
                    else
                        m_dicQualityGates[eType] = dType;
                }
                else
                {
                    if (!double.IsNaN(dType))
                        m_dicQualityGates.Add(eType, dType);
                }
                eType = QualityGateTypes.PosAccuracy;
                dType = m_Settings.General.QualityGates.GNSS.PosAccuracy;
                if (m_dicQualityGates.ContainsKey(eType))
                {
                    if (double.IsNaN(dType))
                        m_dicQualityGates.Remove(eType);
                    else
                        m_dicQualityGates[eType] = dType;
                }
                else
                {
                    if (!double.IsNaN(dType))
                        m_dicQualityGates.Add(eType, dType);
                }
                eType = QualityGateTypes.HeightAccuracy;
                dType = m_Settings.General.QualityGates.GNSS.HeightAccuracy;
                if (m_dicQualityGates.ContainsKey(eType))
                {
                    if (double.IsNaN(dType))
                        m_dicQualityGates.Remove(eType);
                    else
                        m_dicQualityGates[eType] = dType;
                }
                else
                {
                    if (!double.IsNaN(dType))
                        m_dicQualityGates.Add(eType, dType);
                }
                // NoPosition and Autonomous both mean no gate. Any other value is stored as a
                // boxed GNSSSolutionType, while the four numeric gates hold boxed doubles. The
                // casts in CheckQualityGates depend on this.
                eType = QualityGateTypes.SolutionType;
                GNSSSolutionType eSolutionType = m_Settings.General.QualityGates.GNSS.SolutionType;
                if (m_dicQualityGates.ContainsKey(eType))
                {
                    if (eSolutionType == GNSSSolutionType.NoPosition || eSolutionType == GNSSSolutionType.Autonomous)
                        m_dicQualityGates.Remove(eType);
                    else
                        m_dicQualityGates[eType] = eSolutionType;
                }
                else
                {
                    if (eSolutionType != GNSSSolutionType.NoPosition && eSolutionType != GNSSSolutionType.Autonomous)
                        m_dicQualityGates.Add(eType, eSolutionType);
                }
            }
        }
        /// <summary>
        /// Used as callback inside a thread to play the warning sound
        /// </summary>
        private void PlaySoundThread()
        {
            try
            {
                // warning sound 
                if (!String.IsNullOrEmpty(m_strSoundFile))
                {
                    // Without an async flag PlaySound blocks until the sound ends, which is why it
                    // runs on its own thread. The file name is read from the shared field when the
                    // thread runs, not when it is started.
                    PlaySound(m_strSoundFile, IntPtr.Zero, SND_FILENAME);
                }
            }
            catch { }
        }
		#endregion

        #region public methods
        /// <summary>
        /// check GNSS solution passing the Quality Gates
        /// </summary>
        /// <param name="Pos">the current GNSS position</param>
        /// <returns>returns true, if all gates are passed, else false</returns>
        public bool CheckQualityGates(object Pos)
        {
            GNSSPosition pos = Pos as GNSSPosition;
            try
            {
                // first check warnings
                lock (m_lock)
                {
                    // With no active warnings, this block is skipped and m_eLastSolutionType keeps
                    // its old value.
                    if (m_dicWarnings.Count > 0)
                    {
                        // A missing position or an object that is not a GNSSPosition is treated as
                        // NoPosition.
                        GNSSSolutionType eType = (pos == null) ? GNSSSolutionType.NoPosition : pos.Type;
                        try
                        {
                            // check all active warnings
                            foreach (GNSSSettings.GeneralSettings.Warnings.Types eWarningType in m_dicWarnings.Keys)
                            {
                                bool bSound = false;
                                bool bCheckTime = false;
                                switch (eWarningType)
                                {
                                    case GNSSSettings.GeneralSettings.Warnings.Types.NoPosition:
                                        bCheckTime = true;
                                        bSound = (eType == GNSSSolutionType.NoPosition);
                                        break;
                                    case GNSSSettings.GeneralSettings.Warnings.Types.SolutionChanged:
                                        // Not rate-limited. Right after start or Reset, the last
                                        // type is NoPosition, so a first Autonomous fix already
                                        // counts as a change.
                                        bSound = (eType != m_eLastSolutionType);
                                        break;
                                    case GNSSSettings.GeneralSettings.Warnings.Types.DGPSSolutionLost:
                                        // Uses the enum order. It sounds when the previous type
                                        // ranked above Autonomous and the current one does not,
                                        // which includes a drop to NoPosition.
                                        bSound = (m_eLastSolutionType > GNSSSolutionType.Autonomous) &&
                                            (!(eType > GNSSSolutionType.Autonomous));
                                        break;
                                }
                                // Only NoPosition is rate-limited. With the 15 s delay, a sound at
                                // t is followed by silence at t+10 s and a new sound at t+15 s if
                                // the position is still missing.
                                if (bCheckTime && bSound)
                                    // check delay time
                                    bSound = DateTime.Now.Subtract(m_dicWarnings[eWarningType].TimeOfWarning) >= m_WarningDelay;
                                // The definitions are read again because they can change after
                                // m_dicWarnings was built. A warning whose definition is gone or
                                // inactive stays silent and keeps its old time stamp.
                                if (bSound)
                                {
                                    // get db settings
                                    Dictionary<GNSSSettings.GeneralSettings.Warnings.Types, GNSSSettings.SoundDefinition>
                                    dicSoundDef = m_Settings.General.SoundDefinitions.GNSSSoundDefinitions;
                                    // if soundfile still exists and warning still active
                                    if (dicSoundDef.ContainsKey(eWarningType) && dicSoundDef[eWarningType].Active)
                                    {
                                        // start thread to play sound
                                        m_dicWarnings[eWarningType].TimeOfWarning = DateTime.Now;
                                        m_strSoundFile = dicSoundDef[eWarningType].File;
                                        m_threadPlaySound = new Thread(new ThreadStart(PlaySoundThread));
                                        // A sound still playing does not keep the process alive at
                                        // exit.
                                        m_threadPlaySound.IsBackground = true;
                                        m_threadPlaySound.Start();
                                    }
                                }
                            }
                        }
                        catch { }
                        // Reached even when the loop above threw, since the inner catch swallows
                        // the exception. The previous type advances only while at least one
                        // warning is active.
                        m_eLastSolutionType = eType;
                    }
                }
            }
            catch { }
            // second check quality gates
            {
                // Starts as true, so with no gates configured every position passes, even a null
                // one.
                bool bLimitsOK = true;
                try
                {
                    // Stops at the first failing gate. The order in which the dictionary yields
                    // its keys does not change the result.
                    foreach (QualityGateTypes eType in m_dicQualityGates.Keys)
                    {
                        if (pos == null)
                        {
                            bLimitsOK = false;
                            break;
                        }
                        switch (eType)
                        {
                            case QualityGateTypes.PDOP:
                                // A NaN PDOP compares false, so it fails the gate. With a limit of
                                // 2.5, a PDOP of 3.1 fails and the loop stops.
                                bLimitsOK = pos.PDOP <= (double)m_dicQualityGates[eType];
                                break;
                            case QualityGateTypes.HDOP:
                                bLimitsOK = pos.HDOP <= (double)m_dicQualityGates[eType];
                                break;
                            case QualityGateTypes.PosAccuracy:
                                bLimitsOK = pos.StdDevPos2D <= (double)m_dicQualityGates[eType];
                                break;
                            case QualityGateTypes.HeightAccuracy:
                                bLimitsOK = pos.StdDevHeight <= (double)m_dicQualityGates[eType];
                                break;
                            case QualityGateTypes.SolutionType:
                                // Passes when the position type ranks at or above the configured
                                // type in enum order.
                                bLimitsOK = pos.Type >= (GNSSSolutionType)m_dicQualityGates[eType];
                                break;
                        }
                        if (!bLimitsOK)
                            break;
                    }
                }
                catch { }
                // trigger event ?
                if (OnLimitsExceededStateChanged != null && bLimitsOK != m_bLastLimitsCheck)
                    OnLimitsExceededStateChanged(!bLimitsOK);

                // The event fires only on a change, with true meaning exceeded. Starting from
                // true, the sequence pass, fail, fail, pass raises it twice: first with true, then
                // with false.
                m_bLastLimitsCheck = bLimitsOK;

                return bLimitsOK;
            }
        }
        /// <summary>
        /// reset internal storage. Used to setting warnings by sound
        /// </summary>
        public void Reset()
        {
            // After Reset, the next failing check raises the event again. The next fix of any type
            // other than NoPosition counts as a solution change.
            m_bLastLimitsCheck = true;
            m_eLastSolutionType = GNSSSolutionType.NoPosition;
        }
        #endregion

        #region event delegation
        /// <summary>
        /// <see cref="QualityGatesInspectorEvents.OnLimitsExceededStateMessageEventHandler"/>
        /// </summary>
        public event QualityGatesInspectorEvents.OnLimitsExceededStateMessageEventHandler
            OnLimitsExceededStateChanged;
        #endregion

        #region Local types and data elements
        /// <summary>
        /// used for logging
        /// </summary>
        private static ILog log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType
        );
        #endregion
    }
}
