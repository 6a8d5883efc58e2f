/*
 * Pins down the shared utility helpers with separate xUnit facts. They cover ISO date text and how
 * bad input is handled, database type aliases and their identifier casing, validation failure
 * text, reflection-based copying between nested types, and JSON turned into XML. Each fact builds
 * its own inputs and shares no state with the others.
 */
using System;
using System.Linq;
using GARRALIA.Util;
using GARRALIA.Util.Validation;
using Xunit;

namespace GARRALIA.Tests.Util
{
    public class RuleTests
    {
        [Fact]
        public void IsoDate_RoundTrips_AndBadTextIsNullOrThrows()
        {
            var date = new DateTime(2014, 2, 25, 13, 5, 9);
            string text = GARRALIAConvert.SystemDateTimeToMidaLiaXMLISODate(date);

            // The expected text has no fractional seconds and no zone suffix, so the source date
            // uses whole seconds to make the round trip compare equal.
            Assert.Equal("2014-02-25T13:05:09", text);
            Assert.Equal(date, GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime(text, false));
            Assert.Equal(DateTime.MinValue, GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime(GARRALIAConvert.SystemDateTimeToMidaLiaXMLISODate(DateTime.MinValue), true));
            // The boolean argument chooses the outcome for unparsable text: true returns null,
            // while false throws FormatException, as the next line checks.
            Assert.Null(GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime("not a date", true));
            Assert.Throws<FormatException>(() => GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime("not a date", false));
            // Empty text converts to null rather than to the type's default of 0.
            Assert.Null(GARRALIAConvert.ConvertType("", typeof(int)));
            Assert.False(GARRALIAConvert.CanConvert("yes", typeof(bool)));
        }

        [Fact]
        public void DatabaseTypeNames_MeanTheSameDatabase_AndConventionFoldsCase()
        {
            // Both names stand for one enum value, so either spelling selects the same database.
            Assert.Equal(DatabaseType.SqlServer, DatabaseType.Mssql);
            Assert.Equal(DatabaseType.Npgsql, (DatabaseType)Enum.Parse(typeof(DatabaseType), "PostgreSQL"));
            // Each database folds case its own way: "CP_USER" becomes "cp_user" here, Oracle
            // uppercases "cp_User" to "CP_USER", and MSSQL keeps "Cp_User" as given.
            Assert.Equal("cp_user", DatabaseType.Postgres.ApplyConvention("CP_USER"));
            Assert.Equal("CP_USER", DatabaseType.DbTypeOracle.ApplyConvention("cp_User"));
            Assert.Equal("Cp_User", DatabaseType.MSSQL.ApplyConvention("Cp_User"));
        }

        [Fact]
        public void ValidationStepText_NamesTheObject()
        {
            var result = new ValidationResult();
            result.AddFailedMessage("No values", "Dropdown Values", "AOI template");

            Assert.True(result.ValidationFailed);
            Assert.Contains("Error No values | Object: AOI template | Property: Dropdown Values", result.ToString());
        }

        /// <summary>
        /// Both nested types have the short name Member but different properties, so the copy has
        /// to match properties by the full type for Name and Count to come through.
        /// </summary>
        public class Crew { public class Member { public string Name { get; set; } } }
        public class Survey { public class Member { public int Count { get; set; } } }

        [Fact]
        public void CopyPropertiesTo_KeepsTypesOfTheSameShortNameApart()
        {
            var crew = (Crew.Member)new Crew.Member { Name = "Ann" }.CopyPropertiesTo(new Crew.Member());
            var survey = (Survey.Member)new Survey.Member { Count = 3 }.CopyPropertiesTo(new Survey.Member());

            Assert.Equal("Ann", crew.Name);
            Assert.Equal(3, survey.Count);
        }

        public class Station
        {
            /// <summary>
            /// A const field cannot be assigned at run time, so the copy has to get past it and
            /// still set Name.
            /// </summary>
            public const string Kind = "Station";
            public string Name;
        }

        [Fact]
        public void MemberwiseCopy_CopiesFields_OfATypeWithAConstField()
        {
            var target = new Station();
            new Station { Name = "North" }.MemberwiseCopy(target);

            Assert.Equal("North", target.Name);
        }

        [Fact]
        public void JsonToXml_ArrayItemsBecomeItemElements()
        {
            // Array items become elements named Item under their property's element, both at the
            // top level and inside nested objects.
            var xml = JsonToXmlConverter.ConvertToXmlElement("{\"name\":\"A\",\"tags\":[\"x\",\"y\"],\"site\":{\"points\":[{\"id\":1},{\"id\":2}]}}");

            Assert.Equal("A", (string)xml.Element("name"));
            Assert.Equal(new[] { "x", "y" }, xml.Element("tags").Elements("Item").Select(e => e.Value));
            Assert.Equal(new[] { "1", "2" }, xml.Element("site").Element("points").Elements("Item").Select(e => (string)e.Element("id")));
        }
    }
}
