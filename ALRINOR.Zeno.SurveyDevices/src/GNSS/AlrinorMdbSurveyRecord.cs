/*
 * Writes a survey-state record stamped with the moment of saving, not of construction. After the
 * base part come GNSSTime.Now()'s week as UInt16 and its milliseconds as UInt32, then eState as
 * one byte.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
    class AlrinorMdbSurveyRecord : AlrinorMdbRecord
    {
        public SurveyRecordState eState; 

        public AlrinorMdbSurveyRecord(SurveyRecordState st)
        {
            eState = st;
        }

        public override MdbRecordType Type { get { return MdbRecordType.Survey; } }

        public override void Save(Stream stm)
        {
            base.Save(stm);
            GNSSTime t = GNSSTime.Now();
            Write((UInt16)t.unGPSweek);
            Write((UInt32)t.ulGPSMilliSeconds);
            Write((Byte)eState);
            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
