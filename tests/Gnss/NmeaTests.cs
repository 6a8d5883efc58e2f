using System;
using System.Collections.Generic;
using System.Reflection;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.Ports;
using Xunit;

namespace GARRALIA.Tests.Gnss
{
    public class NmeaTests
    {
        private static string WithChecksum(string strBody)
        {
            int x = 0;
            foreach (char c in strBody.Substring(1))
                x ^= c;
            return strBody + "*" + x.ToString("X2");
        }

        [Fact]
        public void SentencesOutOfAPositionCarryTheirChecksum()
        {
            GNSSPosition pos = new GNSSPosition();
            pos.SetCoordinates(GNSSSolutionType.RealTimePhaseFixed, 8.5 * Math.PI / 180, -33.25 * Math.PI / 180, 100.0, 20.0);
            pos.SetDOPValues(0.8, 1.2, 0.6, 1.4, 1.6);
            pos.Time = new DateTime(2020, 1, 1, 12, 34, 56, 780);

            GGAMessage gga = GNSSPosition.ToGGAMessage(pos);
            Assert.Equal(WithChecksum("$GPGGA,123456.78,3315.0000000,S,00830.0000000,E,4,00,0.8,80.000,M,20.000,M,,"), gga.Message);

            GGQMessage ggq = new GGQMessage(gga);
            ggq.StdDev3D = 0.025;
            Assert.Equal(WithChecksum("$GPGGQ,123456.78,010120,3315.0000000,S,00830.0000000,E,3,00,0.025,80.000,M"), ggq.Message);

            GGAMessage parsed = (GGAMessage)NMEAMessage.CreateObject(gga.Message);
            Assert.Equal(-33.25, parsed.Latitude, 9);
            Assert.Equal(NMEAPosSolutionType.RTKFixedSolution, parsed.PositionSolution);
            Assert.Null(NMEAMessage.CreateObject(gga.Message.Substring(0, gga.Message.Length - 2) + "00"));
        }

        /// <summary>
        /// An RMC sentence of NMEA before 2.3 ends with the magnetic variation: without a mode
        /// field, the status tells whether the fix is valid.
        /// </summary>
        [Fact]
        public void RmcWithoutModeFieldTakesTheFixFromItsStatus()
        {
            RMCMessage rmc = (RMCMessage)NMEAMessage.CreateObject(WithChecksum("$GPRMC,123519.00,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W"));
            Assert.Equal(NMEAPosSolutionType.GPSFix, rmc.PositionSolution);
            Assert.Equal(48.1173, rmc.Latitude, 4);
            rmc = (RMCMessage)NMEAMessage.CreateObject(WithChecksum("$GPRMC,123519.00,V,,,,,,,230394,,"));
            Assert.Equal(NMEAPosSolutionType.NoFix, rmc.PositionSolution);
            rmc = (RMCMessage)NMEAMessage.CreateObject(WithChecksum("$GPRMC,123519.00,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W,D"));
            Assert.Equal(NMEAPosSolutionType.DifferentialGPSFix, rmc.PositionSolution);
        }

        /// <summary>
        /// A GLL sentence of NMEA before 2.3 ends with its status: without a mode field, the
        /// status tells whether the fix is valid.
        /// </summary>
        [Fact]
        public void GllWithoutModeFieldTakesTheFixFromItsStatus()
        {
            GLLMessage gll = (GLLMessage)NMEAMessage.CreateObject(WithChecksum("$GPGLL,4916.45,N,12311.12,W,225444.00,A"));
            Assert.Equal(NMEAPosSolutionType.GPSFix, gll.PositionSolution);
            gll = (GLLMessage)NMEAMessage.CreateObject(WithChecksum("$GPGLL,4916.45,N,12311.12,W,225444.00,V"));
            Assert.Equal(NMEAPosSolutionType.NoFix, gll.PositionSolution);
            gll = (GLLMessage)NMEAMessage.CreateObject(WithChecksum("$GPGLL,4916.45,N,12311.12,W,225444.00,A,D"));
            Assert.Equal(NMEAPosSolutionType.DifferentialGPSFix, gll.PositionSolution);
        }

        /// <summary>
        /// A received sentence whose position is invalidated, or whose field is set, is written
        /// anew: the old text would still report the fix.
        /// </summary>
        [Fact]
        public void InvalidatedRmcAndGllNoLongerReportTheFix()
        {
            RMCMessage rmc = (RMCMessage)NMEAMessage.CreateObject(WithChecksum("$GPRMC,123519.00,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W,D"));
            rmc.InvalidatePosition();
            Assert.Equal(NMEAPosSolutionType.NoFix, ((RMCMessage)NMEAMessage.CreateObject(rmc.Message)).PositionSolution);
            rmc.Latitude = -10.5;
            Assert.Equal(-10.5, ((RMCMessage)NMEAMessage.CreateObject(rmc.Message)).Latitude, 6);
            GLLMessage gll = (GLLMessage)NMEAMessage.CreateObject(WithChecksum("$GPGLL,4916.45,N,12311.12,W,225444.00,A,D"));
            gll.InvalidatePosition();
            Assert.Equal(NMEAPosSolutionType.NoFix, ((GLLMessage)NMEAMessage.CreateObject(gll.Message)).PositionSolution);
        }

        private class LoggingPort : INMEALoggingPort
        {
            public List<string> Lines = new List<string>();
            public string PortName { get { return "LOG"; } }
            public string DisplayName { get; set; }
            public bool Active { get; set; }
            public bool IsBluetoothPort { get; set; }
            public ISerialPort Settings { get; set; }
            public void Open() { }
            public void Close() { }
            public void WriteLine(string strMessage) { Lines.Add(strMessage); }
        }

        /// <summary>
        /// While the quality limits are exceeded, the receiver's RMC goes out to the NMEA ports
        /// with its position invalidated, not as received.
        /// </summary>
        [Fact]
        public void RmcGoesOutInvalidatedWhileTheLimitsAreExceeded()
        {
            GNSSNovatelDevice device = new GNSSNovatelDevice(GNSSSensorType.GG03);
            LoggingPort port = new LoggingPort();
            ((INMEAMessagingSystem)device).LoggingPorts = new INMEALoggingPort[] { port };
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(GNSSNovatelDevice).GetField("m_bLimitsExceeded", flags).SetValue(device, true);
            typeof(GNSSNovatelDevice).GetMethod("OnNMEAMessage", flags).Invoke(device, new object[] { WithChecksum("$GPRMC,123519.00,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W,D") });

            string strSent = Assert.Single(port.Lines);
            Assert.Equal(NMEAPosSolutionType.NoFix, ((RMCMessage)NMEAMessage.CreateObject(strSent)).PositionSolution);
        }

        /// <summary>
        /// An RMC sentence's position time carries the date of its date field (ddmmyy), which is
        /// written back out.
        /// </summary>
        [Fact]
        public void RmcTakesItsDateFromTheDateField()
        {
            RMCMessage rmc = (RMCMessage)NMEAMessage.CreateObject(WithChecksum("$GPRMC,235959.50,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W,A"));
            Assert.Equal(new DateTime(1994, 3, 23, 23, 59, 59, 500), rmc.PositionTime);
            RMCMessage copy = new RMCMessage();
            copy.PositionTime = rmc.PositionTime;
            Assert.Contains(",230394,", copy.Message);
        }

        /// <summary>
        /// Receivers that report whole seconds or tenths send the time with no or one fraction
        /// digit; a GST time with milliseconds is read to hundredths, as in the other sentences.
        /// </summary>
        [Fact]
        public void TimeWithoutTwoFractionDigitsIsRead()
        {
            RMCMessage rmc = (RMCMessage)NMEAMessage.CreateObject(WithChecksum("$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W,A"));
            Assert.Equal(new DateTime(1994, 3, 23, 12, 35, 19), rmc.PositionTime);
            rmc = (RMCMessage)NMEAMessage.CreateObject(WithChecksum("$GPRMC,123519.1,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W,A"));
            Assert.Equal(new DateTime(1994, 3, 23, 12, 35, 19, 100), rmc.PositionTime);
            GSTMessage gst = (GSTMessage)NMEAMessage.CreateObject(WithChecksum("$GPGST,123519.123,0.006,0.023,0.020,273.6,0.023,0.020,0.031"));
            Assert.Equal(new TimeSpan(0, 12, 35, 19, 120), gst.PositionTime.TimeOfDay);
        }
    }
}
