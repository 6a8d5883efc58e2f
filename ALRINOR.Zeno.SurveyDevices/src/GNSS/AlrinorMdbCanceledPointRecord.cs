/*
 * Writes a canceled-point record. After the base part, it writes the GPS week and milliseconds of
 * the moment of saving, a zero byte, and MdbDataStorage.s_byCurrentIntervalID with arguments 0 and
 * 6. Then it finalizes the record. Load always throws.
 */
namespace ALRINOR.Zeno.GNSS
{
    using System;
    using System.IO;

    /// <summary>
    /// Canceled point format
    /// </summary>
    internal class AlrinorMdbCanceledPointRecord : AlrinorMdbRecord
    {
        public override MdbRecordType Type
        {
            get { return MdbRecordType.CanceledPoint; }
        }

        public override void Save(Stream stm)
        {
            base.Save(stm);
            // The time is taken when Save runs, not from a stored field, so each save stamps its
            // own moment.
            GNSSTime pointTime = GNSSTime.Now();
            Write(pointTime.unGPSweek);
            Write(pointTime.ulGPSMilliSeconds);
            Write((byte)0);
            Write(MdbDataStorage.s_byCurrentIntervalID, 0, 6);
            FinalizeRecord();
        }


        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }


}
