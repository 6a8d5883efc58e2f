/*
 * Round-trips object graphs through XmlFormatter: each test writes one value under a named tag
 * inside a Root element, reads the bytes back with a list of types, and checks the values that
 * came back. The sample classes cover public fields, private fields behind read-only properties,
 * an enum, a Guid, a nested object, and lists typed by an interface or holding strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ALRINOR.Zeno.Utilities;
using Xunit;

namespace GARRALIA.Tests.Gnss
{
    public interface IStationItem
    {
        string Name { get; }
    }

    /// <summary>
    /// Its fields are private and have getters only, yet the round-trip test expects Height and Day
    /// restored, so the formatter must fill these fields without setters.
    /// </summary>
    public class StationItem : IStationItem
    {
        private string m_strName;
        private double m_dHeight;
        private DayOfWeek m_eDay;
        public string Name { get { return m_strName; } }
        public double Height { get { return m_dHeight; } }
        public DayOfWeek Day { get { return m_eDay; } }
        public StationItem() { }
        public StationItem(string strName, double dHeight, DayOfWeek eDay) { m_strName = strName; m_dHeight = dHeight; m_eDay = eDay; }
    }

    public class StationSet
    {
        public Guid Id;
        public string Caster;
        public int Port;
        public bool Enabled;
        public StationItem Favourite;
        public List<IStationItem> Items = new List<IStationItem>();
    }

    public class CasterList
    {
        public List<string> Mountpoints = new List<string>();
    }

    public class XmlFormatterTests
    {
        /// <summary>Writes the value under the tag, then reads it back with the given types.</summary>
        private static object RoundTrip(string strTag, object value, params Type[] types)
        {
            MemoryStream stm = new MemoryStream();
            using (XmlFormatter fmt = new XmlFormatter(XmlFormatter.CreateWriter(stm)))
            {
                // The Root element wraps the tag so that the document has a single top-level
                // element.
                fmt.Writer.WriteStartElement("Root");
                fmt.Serialize(strTag, value);
                fmt.Writer.WriteEndElement();
                fmt.Writer.Flush();
                // Copies the bytes into a fresh stream positioned at 0 before the formatter is
                // disposed, so reading starts at the beginning and does not depend on what
                // disposal does to the first stream.
                stm = new MemoryStream(stm.ToArray());
            }
            using (XmlFormatter fmt = new XmlFormatter(XmlFormatter.CreateReader(stm)))
                return fmt.Deserialize(strTag, types);
        }

        [Fact]
        public void WritesAndReadsBackAnObjectGraph()
        {
            StationSet set = new StationSet();
            // A random Guid, so equality shows that Id was written and read back, not left at its
            // default.
            set.Id = Guid.NewGuid();
            set.Caster = "caster.example:2101";
            set.Port = 2101;
            set.Enabled = true;
            set.Favourite = new StationItem("BASE1", 412.25, DayOfWeek.Friday);
            // The favourite is also the first list entry, so one object is written twice; the test
            // checks neither that identity nor the first entry's contents.
            set.Items.Add(set.Favourite);
            set.Items.Add(new StationItem("BASE2", -3.5, DayOfWeek.Monday));

            StationSet copy = (StationSet)RoundTrip("Stations", set, typeof(StationSet), typeof(StationItem), typeof(List<IStationItem>));

            Assert.Equal(set.Id, copy.Id);
            Assert.Equal("caster.example:2101", copy.Caster);
            Assert.Equal(2101, copy.Port);
            Assert.True(copy.Enabled);
            Assert.Equal(412.25, copy.Favourite.Height);
            Assert.Equal(2, copy.Items.Count);
            // The element comes back as the concrete StationItem even though the list is declared
            // over IStationItem.
            StationItem second = (StationItem)copy.Items[1];
            Assert.Equal("BASE2", second.Name);
            Assert.Equal(-3.5, second.Height);
            Assert.Equal(DayOfWeek.Monday, second.Day);
        }

        [Fact]
        public void WritesAndReadsBackAListOfStrings()
        {
            CasterList list = new CasterList();
            list.Mountpoints.Add("RTCM3");
            list.Mountpoints.Add("VRS_32");

            CasterList copy = (CasterList)RoundTrip("Casters", list, typeof(CasterList), typeof(List<string>));

            // The comparison also requires the strings to come back in their original order.
            Assert.Equal(new[] { "RTCM3", "VRS_32" }, copy.Mountpoints);
        }
    }
}
