/*
 * Checks how the base station list decides which stations automatic selection may use, under the
 * exclude and include list types. A provider manager that is also its own provider set answers
 * FindByName from a fixed array of names and does nothing for the rest of its interface. Settings
 * are loaded through it from a file that does not exist, so the list starts empty and acts as an
 * exclude list.
 */
using System;
using System.Collections;
using DiffCorr;
using GARRALIA.PostProcessing.Automation;
using Xunit;

namespace GARRALIA.Tests.PostProcessing
{
    public class BaseStationListTests
    {
        /// <summary>
        /// The providers the correction engine knows. The engine is not on these machines (SSFPostProcessing.Init
        /// leaves its manager null), so the test hands the list this fixed set of names.
        /// </summary>
        class KnownProviders : BaseProviderManager, BaseProviderSet
        {
            readonly string[] _names;
            public KnownProviders(params string[] names) { _names = names; }
            /// <summary>
            /// Returns itself, so the manager and its set are one object; the setter discards any
            /// value.
            /// </summary>
            public BaseProviderSet BaseProviderSet { get { return this; } set { } }
            /// <summary>
            /// An exact, case-sensitive match against the names. A hit returns this object, not a
            /// single provider.
            /// </summary>
            public BaseProviderSet FindByName(string Name) { return Array.IndexOf(_names, Name) >= 0 ? this : null; }
            public int Count { get { return _names.Length; } }
            /// <summary>
            /// Indexing throws, so any path that reaches providers by index fails the test;
            /// enumeration yields the plain name strings.
            /// </summary>
            public BaseProvider this[int Index] { get { throw new NotSupportedException(); } }
            public IEnumerator GetEnumerator() { return _names.GetEnumerator(); }
            public void SortByName() { }
            public void SortByDistance(double WGS84Latitude, double WGS84Longitude) { }
            public void SortByIntegrityIndex(double WGS84Latitude, double WGS84Longitude, tgaCorrectProcessingMethod ProcessingMethod) { }
            public void Add(BaseProvider pIBaseProvider) { }
            public void Delete(int Index) { }
            public void DeleteAll() { }
            public void Load() { }
            public void Save() { }
            public bool Download() { return false; }
            public void CancelDownload() { }
            /// <summary>
            /// Handlers are accepted and dropped, so no progress or log event is ever raised.
            /// </summary>
            public event IBaseProviderManagerEvents_OnProgressEventHandler OnProgress { add { } remove { } }
            public event IBaseProviderManagerEvents_OnLogEventHandler OnLog { add { } remove { } }
        }

        [Fact]
        public void ExcludeAndIncludeLists_DecideWhichKnownStationsAutomaticSelectionMayUse()
        {
            var settings = BaseStationSettings.LoadFromFile(new KnownProviders("Austin CORS", "Boulder CORS"), "no-such-file.xml");
            BaseStationSettings.BaseStationList list = settings.BaseStations;
            // An empty list lets every station through but offline or retired ones.
            Assert.True(list.IsValidBaseStation("Unknown"));
            // Names marked offline or OLD are refused even while the list is empty.
            Assert.False(list.IsValidBaseStation("Austin CORS (offline)"));
            Assert.False(list.IsValidBaseStation("Austin (OLD)"));

            // The entry is added in lower case yet blocks "Austin CORS", so list entries match
            // without regard to case.
            list.Add("austin cors");
            Assert.False(list.IsValidBaseStation("Austin CORS"));
            Assert.True(list.IsValidBaseStation("Boulder CORS"));
            // Once the list has an entry, a name the providers do not know is refused too.
            Assert.False(list.IsValidBaseStation("Unknown"));

            // Switching to Include makes the same entry the only station allowed; the list object
            // sees the change through its settings.
            settings.ListType = ListType.Include;
            Assert.True(list.IsValidBaseStation("Austin CORS"));
            Assert.False(list.IsValidBaseStation("Boulder CORS"));
        }
    }
}
