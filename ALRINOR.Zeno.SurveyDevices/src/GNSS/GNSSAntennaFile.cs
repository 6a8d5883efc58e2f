/*
 * Reads antenna entries from an MDB storage file and hands them out one at a time as GNSSAntenna
 * objects, optionally keeping only reference antennas. ReadFirstAntenna opens the file and starts
 * the walk; ReadNextAntenna continues from the storage's current position and throws if the
 * storage is not open. Either call closes the storage once no matching entry remains or an
 * exception is swallowed. The two search methods close any open session, restart from the first
 * entry and step forward with the All filter. IGS names shorter than 20 characters are padded and
 * end in "NONE" before they are returned.
 */
using System;

namespace ALRINOR.Zeno.GNSS
{
    using System.Reflection;
    using log4net;

    internal class GNSSAntennaFile : IDisposable
    {
        static private ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created by the first ReadFirstAntenna and reused afterwards; its open position is the
        /// state shared between the read calls.
        /// </summary>
        MdbDataStorage           m_mdbStorage;
        private string m_strAntennaFilename;
        /// <summary>
        /// A Reference request keeps an antenna only if its name contains one of these strings
        /// (case-sensitive IndexOf).
        /// </summary>
        private string[] m_arrRefAntennaFilter = new string[]{
                                                                "Pole",
                                                                "SmartStn",
                                                                "ZGP800",
                                                                "TS30",
                                                                "MNA",
                                                                "GS08"
                                                              };

        /// <summary>
        /// usage type of an antenna
        /// </summary>
        public enum AntennaUsageType
        {
            /// <summary>
            /// any antenna is allowed.
            /// </summary>
            All                 = 0,

            /// <summary>
            /// only rover antenna is allowed.
            /// </summary>
            Rover               = 1,

            /// <summary>
            /// only reference antenna is allowed.
            /// </summary>
            Reference           = 2
        }

        #region constructor, destructor (public)
        /// <summary>
        /// File must be set before ReadFirstAntenna, since the storage is opened with
        /// m_strAntennaFilename.
        /// </summary>
        public GNSSAntennaFile()
        {
        }
        public GNSSAntennaFile(string strFilename)
        {
            this.m_strAntennaFilename = strFilename;
        }
        #endregion

        #region private functions


        /// <summary>
        /// indicates if entry in file is of interest
        /// </summary>
        /// <param name="eType"></param>
        /// <param name="Antenna"></param>
        /// <returns></returns>
        private bool FilterAntenna(GNSSAntennaFile.AntennaUsageType eType, IGNSSAntenna Antenna)
        {
            // Any type other than Reference, including Rover, accepts every antenna.
            bool  bFilter = true;
            if (eType == AntennaUsageType.Reference)
            {
                string strAntennaName = Antenna.Name;
                bFilter = false;
                // Stops at the first matching substring.
                for (int i = 0; i < m_arrRefAntennaFilter.Length &&
                                bFilter != true; i++)
                {
                    if (strAntennaName.IndexOf(m_arrRefAntennaFilter[i]) >= 0)
                        bFilter = true;
                }
            }

            return bFilter;
        }
        #endregion


        #region public properties

        /// <summary>
        /// hold associated filename
        /// </summary>
        public string File
        {
            // Read by the next ReadFirstAntenna call when it opens the storage.
            get { return this.m_strAntennaFilename; }
            set { this.m_strAntennaFilename = value; }
        }

        #endregion

        #region public functions

        /// <summary>
        /// reads the first antenna entry
        /// </summary>
        /// <param name="eType"></param>
        /// <param name="Antenna"></param>
        /// <returns></returns>
        public bool ReadFirstAntenna(AntennaUsageType eType, out IGNSSAntenna Antenna)
        {
            AlrinorMdbRecord  record;
            // Set first so that every failure path returns false through the null check at the
            // end.
            Antenna         = null;

            try
            {
                if (m_mdbStorage == null)
                {
                    m_mdbStorage = new MdbDataStorage();
                }

                // The storage is opened on every call, so each call starts again from the first
                // AntennaType entry.
                this.m_mdbStorage.Open(this.m_strAntennaFilename);

                if (m_mdbStorage.FindFirst(MdbRecordType.AntennaType, out record))
                {
                    Antenna = new GNSSAntenna((AlrinorMdbAntennaTypeRecord)record);

                    // Skips entries until one passes the filter; if the entries run out, Antenna
                    // is null.
                    while(!FilterAntenna(eType, Antenna))
                    {
                        Antenna = null;
                        if (m_mdbStorage.FindNext(out record) == false)
                            break;

                        Antenna = new GNSSAntenna((AlrinorMdbAntennaTypeRecord)record);
                    }

                    if (Antenna != null)
                    {
                        // IGS names under 20 characters are padded with spaces to 20, and the last
                        // four characters become "NONE". "AB123" becomes "AB123", then 11 spaces,
                        // then "NONE". A name of 17 to 19 characters loses its characters from the
                        // 17th on. Names of 20 or more are left unchanged.
                        string strIGSName = Antenna.IGSName;
                        if (!string.IsNullOrEmpty(strIGSName) && strIGSName.Length < 20)
                        {
                            strIGSName = string.Format("{0,-20}", strIGSName);
                            Antenna.IGSName = strIGSName.Substring(0, 16) + "NONE";
                        }
                    }
                }
                    
            }
            catch (Exception)
            { 
            }

            // Whether nothing matched or an exception was swallowed, a null result closes the
            // storage through Dispose.
            if (Antenna == null)
                this.Dispose();

            return (Antenna != null);
        }

        /// <summary>
        /// reads next antenna entry
        /// </summary>
        /// <param name="eType"></param>
        /// <param name="Antenna"></param>
        /// <returns></returns>
        public bool ReadNextAntenna(AntennaUsageType eType, out IGNSSAntenna Antenna)
        {
            Antenna   = null;

            // ReadFirstAntenna must have run and found an entry. A walk that reached the end has
            // already closed the storage through Dispose.
            if (this.m_mdbStorage == null || this.m_mdbStorage.IsOpen() == false)
            {
                throw new Exception("File not open. Call ReadFirstAntenna.");
            }

            try
            {
                // Loads entries until one passes the filter; at the end of the data, break leaves
                // Antenna null.
                do
                {
                    Antenna = null;
                    AlrinorMdbRecord record;
                    if (this.m_mdbStorage.FindNext(out record) == false)
                    {
                        break;
                    }
                    Antenna = new GNSSAntenna((AlrinorMdbAntennaTypeRecord)record);
                }
                while(!FilterAntenna(eType, Antenna));
                            
                if (Antenna != null)
                {
                    string strIGSName = Antenna.IGSName;
                    if (!string.IsNullOrEmpty(strIGSName) && strIGSName.Length < 20)
                    {
                        strIGSName = string.Format("{0,-20}", strIGSName);
                        Antenna.IGSName = strIGSName.Substring(0, 16) + "NONE";
                    }
				}
            }
            catch
            {
            }

            // The end of the data or an error closes the storage, just as in ReadFirstAntenna.
            if (Antenna == null)
                this.Dispose();

            return (Antenna != null);
        }

        /// <summary>
        /// searches for an antenna by name
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="Antenna"></param>
        /// <returns></returns>
        public bool SearchAntennaByName(string strName, out IGNSSAntenna Antenna)
        {
            bool bResult = false;

            Antenna   = null;

            try
            {
                // close old session
                if (this.m_mdbStorage != null && this.m_mdbStorage.IsOpen())
                    this.m_mdbStorage.Close();

                IGNSSAntenna foundAntenna;
                bResult = ReadFirstAntenna(AntennaUsageType.All, out foundAntenna);

                // Names are compared exactly and case-sensitively. A failed search ends with the
                // storage closed by the read methods; a successful one leaves it open at the found
                // entry.
                while(bResult == true && foundAntenna.Name != strName)
                {
                    bResult = ReadNextAntenna(AntennaUsageType.All, out foundAntenna);
                }

                if (bResult)
                    Antenna = foundAntenna;
            }
            catch
            {
            }

            return bResult;
        }

        /// <summary>
        /// searches for an antenna by IGS name
        /// </summary>
        /// <param name="strIGSName"></param>
        /// <param name="Antenna"></param>
        /// <returns></returns>
        public bool SearchAntennaByIGSName(string strIGSName, out IGNSSAntenna Antenna)
        {
            bool bResult = false;

            Antenna   = null;

            try
            {
                // close old session
                if (this.m_mdbStorage != null && this.m_mdbStorage.IsOpen())
                    this.m_mdbStorage.Close();

                IGNSSAntenna foundAntenna;
                bResult = ReadFirstAntenna(AntennaUsageType.All, out foundAntenna);

                // The compared names are the padded forms built by the read methods, so a short
                // IGS name matches only when it is passed in that 20-character "NONE" form.
                while(bResult == true && foundAntenna.IGSName != strIGSName)
                {
                    bResult = ReadNextAntenna(AntennaUsageType.All, out foundAntenna);
                }

                if (bResult)
                    Antenna = foundAntenna;
            }
            catch
            {
            }

            return bResult;
        }

        /// <summary>
        /// releases resources of this class
        /// </summary>
        public void Dispose()
        {
            // Only closes the storage and keeps the object, so ReadFirstAntenna can open it again
            // later; exceptions from Close are swallowed.
            try
            {
                if (this.m_mdbStorage != null)
                    this.m_mdbStorage.Close();
            }
            catch
            {
            }
        }

        #endregion
    }
}
