using System;
using System.Collections.Generic;
using System.IO;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.Ports;
using Xunit;

namespace GARRALIA.Tests.Gnss
{
    public class DataLoggerTests
    {
        /// <summary>Record types of a measurement database; every record's checksum must hold.</summary>
        private static List<int> ReadRecordTypes(byte[] byFile)
        {
            List<int> types = new List<int>();
            int i = 0;
            while (i < byFile.Length)
            {
                // Every record opens with the two sync bytes 0x9C 0xAE.
                Assert.Equal(0x9C, byFile[i]);
                Assert.Equal(0xAE, byFile[i + 1]);
                // The 16-bit length at offset 2 is the offset of the record's checksum. For
                // example, with nLength 10, bytes i+2 to i+9 are summed, the checksum sits at i+10
                // and i+11, and the next record starts at i+12.
                int nLength = BitConverter.ToUInt16(byFile, i + 2);
                int nSum = 0;
                for (int j = i + 2; j < i + nLength; j++)
                    nSum += byFile[j];
                // The byte sum plus the stored checksum must be zero modulo 65536.
                Assert.Equal(0, (nSum + BitConverter.ToUInt16(byFile, i + nLength)) & 0xFFFF);
                // The record type is the byte right after the length.
                types.Add(byFile[i + 4]);
                i += nLength + 2;
            }
            return types;
        }

        [Fact]
        public void RawDataLoggingWritesMeasurementDatabase()
        {
            // A fresh base name per run; the logger appends ".m00" to it.
            string strStorage = Path.Combine(Path.GetTempPath(), "gnss-log-" + Guid.NewGuid().ToString("N"));
            ReceiverStandIn rx = new ReceiverStandIn();
            rx.Replies["log versionb once"] = NovatelLog.Version("G2SB2G2", "BFN11230045", "OEM615-1.00", "3.904");
            USBPort port;
            GNSSNovatelDevice device = NovatelDriverTests.OpenDevice(rx, out port);
            // This leaves the device connected and listening without passing the licence check.
            NovatelDriverTests.StartBehindLicenceCheck(device);

            GNSSDataLogger logger = new GNSSDataLogger();
            logger.Device = device;
            logger.StorageName = strStorage;
            logger.CurrentLoggingFormat = GNSSLoggingFormat.AlrinorMeasurementDatabase;
            logger.StartPointOccupation();
            int nLogs = 0;
            device.OnNewBinaryMessage += m => nLogs++;      // runs after the logger's handler
            rx.Send(NovatelLog.GpsEphemeris(2086, 1000, 5));
            rx.Send(NovatelLog.Range(2086, 2000, 5, 21000000.0));
            // This waits until both fed logs have gone through the device, and so through the
            // logger's handler first.
            NovatelDriverTests.WaitFor(() => nLogs >= 2);
            logger.StopLogging();
            port.Close();
            // Starting the occupation made the logger send this range-log request to the receiver.
            Assert.Contains("log rangeb ontime 1", rx.Commands);

            byte[] byFile = File.ReadAllBytes(strStorage + ".m00");
            File.Delete(strStorage + ".m00");
            List<int> types = ReadRecordTypes(byFile);
            // header, job, system, survey start, antenna type, antenna height, then the logged data
            Assert.Equal(new[] { 101, 102, 104, 130, 108, 109 }, types.GetRange(0, 6));
            Assert.Contains(115, types);        // GPS ephemeris
            Assert.Contains(120, types);        // observation of the static occupation
            // Five bytes of the header record, following its type byte, must be exactly these.
            Assert.Equal(new byte[] { 1, 2, 22, 101, 17 }, new[] { byFile[5], byFile[6], byFile[7], byFile[8], byFile[9] });
        }
    }
}
