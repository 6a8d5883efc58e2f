/*
 * Checks validation in the regex and area-of-interest filter view models, which are built with
 * their template models assigned directly.
 */
using GARRALIA.Project.Selection;
using GARRALIA.Project.UI.ViewModel;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.Projects
{
    /// <summary>
    /// The view-model rules of 042. FactoryRegistration.RegisterTypes and the views need
    /// PresentationFramework, which Mono lacks, so the view models are built here directly.
    /// </summary>
    public class FilterViewModelTests
    {
        [Fact]
        public void RegexFilter_ChecksTheValueAgainstTheTemplate()
        {
            var vm = new RegexFilterViewModel
            {
                Model = new RegExFilterTemplate { FilterPlaceholderName = "'%FIPS%'", RegEx = @"^\d{5}$", ValidationErrorMessage = "Five digits" }
            };
            // Prompt is the placeholder name with its quotes and percent signs removed, so
            // '%FIPS%' gives FIPS.
            Assert.Equal("FIPS", vm.Prompt);
            Assert.False(vm.AllPropertiesValid);
            // With no value, the error is the required-field message, which begins with a space.
            Assert.Equal(" is required.", vm.Error);

            vm.SelectedValue = "12a";
            Assert.False(vm.AllPropertiesValid);
            // A value that fails the template's RegEx reports the template's own message.
            Assert.Equal("Five digits", vm.Error);

            vm.SelectedValue = "08069";
            Assert.True(vm.AllPropertiesValid);
        }

        [Fact]
        public void AoiFilter_TakesThePresetArea_AndRejectsAnInvertedOne()
        {
            var vm = new AoiSelectionViewModel { Model = new AoiFilterTemplate() };
            // After Validate, a new template yields a valid preset area.
            vm.Validate();
            Assert.True(vm.AllPropertiesValid);
            Assert.Equal(-105.137, vm.SelectedAoi.XMin);

            // XMin greater than XMax makes the area invalid.
            vm.SelectedAoi = new Envelope { XMin = 1, XMax = 0, YMin = 0, YMax = 1 };
            Assert.False(vm.AllPropertiesValid);
            Assert.Equal("Invalid AOI", vm.Error);
        }
    }
}
