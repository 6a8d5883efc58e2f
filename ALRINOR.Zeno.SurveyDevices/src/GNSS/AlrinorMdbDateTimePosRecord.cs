/*
 * Record of type DateTimePos with no fields of its own. Save writes only what the base Save writes
 * and then finalizes the record. Load always throws.
 */
namespace ALRINOR.Zeno.GNSS
{
    using System;
    using System.IO;
    using ALRINOR.Zeno.GNSS.Utilities;

    /// <summary>
    /// Position format
    /// (source: File-Structure_01_15.doc)
    /// use 4 byte alignment
    /// </summary>
    internal class AlrinorMdbDateTimePosRecord : AlrinorMdbRecord
    {
        public override MdbRecordType Type
        {
            get { return MdbRecordType.DateTimePos; }
        }

        public override void Save(Stream stm)
        {
            base.Save(stm);
            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
}
