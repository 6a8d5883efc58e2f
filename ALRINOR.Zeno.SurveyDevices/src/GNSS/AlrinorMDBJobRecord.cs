namespace ALRINOR.Zeno.GNSS
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Record type Job (2)    Stream Name: JOB2.0 File Name: JOB2P0
    /// </summary>
    internal class AlrinorMdbJobRecord : AlrinorMdbRecord
    {
        #region CONSTANTS
        /// <summary>
        /// Job name string length
        /// </summary>
        private const int JOB_NAME_LENGTH = 33;
        /// <summary>
        /// User description string length
        /// </summary>
        private const int USER_DESCR_LENGTH = 65;
        /// <summary>
        /// Name of the creator string length
        /// </summary>
        private const int NAME_OF_CREATOR_LENGTH = 33;
        /// <summary>
        /// Name of the agency string length
        /// </summary>
        private const int NAME_OF_AGENCY_LENGTH = 33;
        #endregion

        #region PUBLIC FIELDS
        /// <summary>
        /// Job name
        /// </summary>
        public String strName;
        /// <summary>
        /// Job description
        /// </summary>
        public String strDescription;
        /// <summary>
        /// Creator of the job, lastname first e.g. “Muster;Hans”
        /// </summary>
        public String strCreator;
        /// <summary>
        /// Name of the agency which created the job
        /// </summary>
        public String strAgency;
        #endregion

        #region ACCESSORS
        /// <summary>
        /// Gets the type of the record
        /// </summary>
        public override MdbRecordType Type
        {
            get
            {
                return MdbRecordType.Job;
            }
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Save the content of the record to the specified stream
        /// </summary>
        /// <param name="stm">Destination stream</param>
        public override void Save(Stream stm)
        {
            // After the header come the GPS week, GPS milliseconds, a pad byte and four
            // fixed-length Unicode strings. Their order and lengths define the layout.
            base.Save(stm);

            // Stamped with the time of saving, not the creation of the job.
            GNSSTime Timestamp = GNSSTime.Now();
            Write(Timestamp.unGPSweek);
            Write(Timestamp.ulGPSMilliSeconds);
            Write((byte)0);    // added to meet the block-length requirements of other types (where the two following bytes have no meaning)

            // Each string takes a fixed slot of 33, 65, 33 and 33, whatever its content.
            Write(this.strName, JOB_NAME_LENGTH, Encoding.Unicode);
            Write(this.strDescription, USER_DESCR_LENGTH, Encoding.Unicode);
            Write(this.strCreator, NAME_OF_CREATOR_LENGTH, Encoding.Unicode);
            Write(this.strAgency, NAME_OF_AGENCY_LENGTH, Encoding.Unicode);

            this.FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        #endregion
    }   // class AlrinorMdbJobRecord
}
