namespace ALRINOR.Zeno.GNSS
{
    using System;
    using System.IO;

    /// <summary>
    /// Page 25_4 message
    /// (source: ntrip stream sources)
    /// </summary>
    internal class AlrinorMdbPage25_4Record : AlrinorMdbRecord
    {
        public override MdbRecordType Type
        {
            get { return MdbRecordType.Page25_4; }
        }

        /// <summary>
        /// Save the record to byte stream 
        /// </summary>
        /// <param name="stm"></param>
        public override void Save(Stream stm)
        {
            base.Save(stm);
            FinalizeRecord();
        }


        /// <summary>
        /// Loading is not supported and always throws.
        /// </summary>
        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
}
