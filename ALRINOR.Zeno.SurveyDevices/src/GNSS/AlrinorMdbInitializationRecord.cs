/*
 * Writes an initialization record made only of what base.Save writes, closed by FinalizeRecord;
 * Load throws.
 */
using System;
using System.IO;
using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno.GNSS
{
    internal class AlrinorMdbInitializationRecord : AlrinorMdbRecord
    {
        public override MdbRecordType Type
        {
            get
            {
                return MdbRecordType.Initialization;
            }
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
