/*
 * Identifies a record as GLONASS clock info through Type. Save writes no bytes of its own between
 * base.Save and FinalizeRecord.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
    class AlrinorMdbGlonassClockInfoRecord : AlrinorMdbRecord
    {  
        public override MdbRecordType Type{get { return MdbRecordType.GlonassClockInfo; }}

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
