/*
 * Round-trips the four filter template kinds through XML, then checks that Validate reports broken
 * settings. Each template writes its own element with Save, and these elements go under a root
 * element named by FilterTemplate.TEMPLATES_XML_ELEMENT_NAME. The document is turned into text and
 * parsed again, so loading sees only what was written. FilterTemplate.CreateFromXml then returns a
 * subclass for each element. The second test gives each kind one bad setting and looks at the step
 * results, warnings and failure flag that Validate returns.
 */
using System.Linq;
using System.Xml;
using GARRALIA.Project.Selection;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.Projects
{
    public class FilterTemplateTests
    {
        [Fact]
        public void Templates_SavedToXml_LoadBack()
        {
            var aoi = new AoiFilterTemplate { FilterPlaceholderName = "AREA", InitialAoi = new Envelope { XMin = -105.5, XMax = -105.25, YMin = 40.25, YMax = 40.75 } };
            aoi.DisplayStoreDropDownValues.Add(new StringKeyValuePair("Lake", new Envelope { XMin = 1, XMax = 2, YMin = 3, YMax = 4 }.ToString()));
            var crew = new StaticDropdownFilterTemplate { FilterPlaceholderName = "CREW", Prompt = "Crew:" };
            crew.DisplayStoreDropDownValues.Add(new StringKeyValuePair("North crew", "N"));
            var templates = new FilterTemplate[]
            {
                aoi,
                new DateTimeFilterTemplate { FilterPlaceholderName = "SINCE", Prompt = "Since:", DateTimeFormatString = "yyyy-MM-dd" },
                new RegExFilterTemplate { FilterPlaceholderName = "FIPS", Prompt = "FIPS:", RegEx = @"^\d{5}$", ValidationErrorMessage = "Five digits" },
                crew,
            };
            var doc = new XmlDocument();
            // The root element has to be appended before the loop, because each template element
            // is appended to DocumentElement.
            doc.AppendChild(doc.CreateElement(FilterTemplate.TEMPLATES_XML_ELEMENT_NAME));
            foreach (var template in templates)
                doc.DocumentElement.AppendChild(template.Save(doc));

            var reread = new XmlDocument();
            // Reparsing from OuterXml checks that the text alone carries the data, not node
            // objects shared with the first document.
            reread.LoadXml(doc.OuterXml);
            // Cast<XmlElement> expects every child to be an element; the document built above
            // contains no whitespace or comment nodes.
            var loaded = reread.DocumentElement.ChildNodes.Cast<XmlElement>().Select(FilterTemplate.CreateFromXml).ToList();

            var loadedAoi = Assert.IsType<AoiFilterTemplate>(loaded[0]);
            // The loaded list starts with a "Fort Collins" entry that the test never added,
            // followed by the saved "Lake" entry.
            Assert.Equal(new[] { "Fort Collins", "Lake" }, loadedAoi.AoiList.Select(a => a.Key));
            Assert.Equal(4, loadedAoi.AoiList[1].Value.YMax);
            Assert.True(aoi.InitialAoi.Equals(loadedAoi.InitialAoi));
            Assert.Equal("yyyy-MM-dd", Assert.IsType<DateTimeFilterTemplate>(loaded[1]).DateTimeFormatString);
            var regex = Assert.IsType<RegExFilterTemplate>(loaded[2]);
            Assert.Equal(@"^\d{5}$", regex.RegEx);
            Assert.Equal("Five digits", regex.ValidationErrorMessage);
            var dropdown = Assert.IsType<StaticDropdownFilterTemplate>(loaded[3]);
            // The dropdown's example value is the stored value of its one entry, "N", not its
            // display text.
            Assert.Equal("N", dropdown.GetExampleValue());
            Assert.Equal("Crew:", dropdown.Prompt);
            // None of the round-tripped templates, including the AOI with its extra entry, should
            // fail validation.
            Assert.All(loaded, t => Assert.False(t.Validate().ValidationFailed));
        }

        [Fact]
        public void InvalidTemplates_AreReported()
        {
            // The pattern opens a group it never closes, so it cannot be compiled.
            var regex = new RegExFilterTemplate { FilterPlaceholderName = "FIPS", Prompt = "FIPS:", RegEx = "([0-9]" };
            var regexResult = regex.Validate();
            Assert.True(regexResult.ValidationFailed);
            Assert.Contains(regexResult.ValidationStepResults, s => s.PropertyName == PropertyStrings.REGULAR_EXPRESSION);
            // The bad pattern is counted as one warning, and ValidationFailed is still true.
            Assert.Equal(1, regexResult.NumWarnings);

            var aoi = new AoiFilterTemplate();
            // XMin is 2 and XMax is 1, so the envelope text parses but describes an inverted box;
            // the second entry is not envelope text at all.
            aoi.DisplayStoreDropDownValues.Add(new StringKeyValuePair("Inverted", new Envelope { XMin = 2, XMax = 1, YMin = 0, YMax = 1 }.ToString()));
            aoi.DisplayStoreDropDownValues.Add(new StringKeyValuePair("Broken", "not json"));
            var aoiResult = aoi.Validate();
            Assert.Contains(aoiResult.ValidationStepResults, s => s.Message.StartsWith("Invalid AOI: Inverted"));
            Assert.Contains(aoiResult.ValidationStepResults, s => s.Message.StartsWith("Error parsing JSON string:Broken"));

            // A dropdown template with no entries fails validation.
            Assert.True(new StaticDropdownFilterTemplate { FilterPlaceholderName = "CREW" }.Validate().ValidationFailed);
            // In .NET a lone "%" is not a usable custom date format, because "%" has to be
            // followed by a format specifier.
            Assert.True(new DateTimeFilterTemplate { FilterPlaceholderName = "SINCE", DateTimeFormatString = "%" }.Validate().ValidationFailed);
        }
    }
}
