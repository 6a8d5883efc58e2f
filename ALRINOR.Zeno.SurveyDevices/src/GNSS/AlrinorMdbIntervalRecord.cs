using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
    class AlrinorMdbIntervalRecord : AlrinorMdbRecord
    {
        public GNSSTime ObsStartOrEndTime;
    
        #region ISerializable Members

        public override MdbRecordType Type
        {
            get { return MdbRecordType.Interval; }
        }

        //WriteToFile all the data members of this record.
        public override void Save(Stream stm)
        {
            base.Save(stm);

            Write(ObsStartOrEndTime.unGPSweek);
            Write(ObsStartOrEndTime.ulGPSMilliSeconds);
            Write(MdbDataStorage.s_byCurrentIntervalID, 0, 6);
            //Interval flag, this is always recorded with time tag in the alrinor mdb file
            //regardless its flag bit displayed in the interval window of mdb complete.
            Write(
            byIntervalFlag);

            if ((byIntervalFlag & IntervalFlag.OBS_TIME_AVAILABLE) == IntervalFlag.OBS_TIME_AVAILABLE)
            {
                Write(ObsStartOrEndTime.unGPSweek);
                Write(ObsStartOrEndTime.ulGPSMilliSeconds);
            }

            if ((byIntervalFlag & IntervalFlag.GNSSINFO_AVAILABLE) == IntervalFlag.GNSSINFO_AVAILABLE)
            {
                Write(
                byGnssFlag);
            }

            //Finalize the record, calculate the record size and attach the record delimiter.
            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        //Gnss data flag
        //Bit 0: L2-P data, bit 1: code data
        public byte byGnssFlag = 3;
        //Interval flag byte
        public byte byIntervalFlag = 12;
    }
}
