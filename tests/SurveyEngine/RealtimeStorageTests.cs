/*
 * Checks that the realtime profile and dial-up station managers write their items to files in a
 * folder and that a new manager on the same folder reads them back. Each test builds its items,
 * saves them through one manager, loads them through a second manager, and compares the copies
 * field by field.
 */
using System;
using System.IO;
using ALRINOR.Zeno.GNSS.Realtime;
using Xunit;

namespace GARRALIA.Tests.SurveyEngine
{
    public class RealtimeStorageTests
    {
        /// <summary>
        /// Gives each test a new, uniquely named folder under the temp directory, so a manager
        /// loads only the files this test wrote; the folder is not removed afterwards.
        /// </summary>
        private static string NewFolder()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "zeno-rt-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            return strDir;
        }

        /// <summary>
        /// An NTRIP profile (phone with an internet connection to a caster mountpoint) is written to
        /// its XML file and read back by a new profile manager.
        /// </summary>
        [Fact]
        public void RealtimeProfileSavesAndLoads()
        {
            string strDir = NewFolder();
            RealtimeProfileManager manager = new RealtimeProfileManager(strDir);
            // The profile comes from the manager, and profile.Save below writes it without a
            // manager-level save call.
            IRealtimeProfile profile = manager.CreateProfile();
            profile.Name = "Bern NTRIP";
            RealtimeDataServer server = new RealtimeDataServer();
            server.Name = "Caster";
            server.Address = "127.0.0.1";
            server.PortNumber = 2101;
            server.UserID = "rover";
            server.Password = "secret";
            server.UseNTRIP = true;
            // The server sits in the connection, the connection in the phone, and the phone in the
            // profile, so the save must carry the whole chain.
            InternetConnectionActive connection = new InternetConnectionActive();
            connection.Server = server;
            connection.MountpointID = "MP1";
            MobilePhone phone = new MobilePhone();
            phone.SourceConnection = connection;
            profile.Device = phone;
            profile.Save();

            RealtimeProfileManager loaded = new RealtimeProfileManager(strDir);
            // Nothing is read until LoadProfiles is called; a new manager on the same folder
            // starts empty.
            loaded.LoadProfiles();

            IRealtimeProfile copy = Assert.IsAssignableFrom<IRealtimeProfile>(loaded[0]);
            Assert.Equal(1, loaded.Count);
            Assert.Equal(profile.ID, copy.ID);
            Assert.Equal("Bern NTRIP", copy.Name);
            // Checks that the concrete device and connection types survive the round trip, not
            // only the base interfaces.
            InternetConnectionActive copyConn = Assert.IsType<InternetConnectionActive>(Assert.IsType<MobilePhone>(copy.Device).SourceConnection);
            Assert.Equal("MP1", copyConn.MountpointID);
            Assert.Equal("127.0.0.1", copyConn.Server.Address);
            Assert.Equal(2101, copyConn.Server.PortNumber);
            Assert.Equal("secret", copyConn.Server.Password);
        }

        [Fact]
        public void DialUpStationsSaveAndLoad()
        {
            string strDir = NewFolder();
            DialUpStationManager manager = new DialUpStationManager(strDir);
            DialUpStation station = new DialUpStation();
            station.Name = "Reference Bern";
            station.PhoneNumber = "+41311234567";
            station.UserID = "rover";
            station.Password = "secret";
            // Unlike profiles, stations are written only by the manager's Save after AddStation.
            manager.AddStation(station);
            manager.Save();

            DialUpStationManager loaded = new DialUpStationManager(strDir);
            loaded.Load();

            Assert.Equal(1, loaded.Count);
            // Stations are looked up by the ID generated for the original station, so the ID must
            // survive the save and load.
            DialUpStation copy = loaded.QueryStation(station.ID);
            Assert.Equal("Reference Bern", copy.Name);
            Assert.Equal("+41311234567", copy.PhoneNumber);
            Assert.Equal("secret", copy.Password);
            // The loaded name counts as taken, so this returns false for it.
            Assert.False(loaded.IsStationNameUnique("Reference Bern"));
        }
    }
}
