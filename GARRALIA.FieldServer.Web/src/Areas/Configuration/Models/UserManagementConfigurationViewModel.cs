/*
 * View models for the Configuration area. The user management model copies a
 * UserManagementConfiguration into itself, adds provider choices for a dropdown, and copies back
 * out into a fresh configuration through GetConfiguration. The remaining classes carry project
 * selection, support package output paths and service status text.
 */
using GARRALIA.Project;
using GARRALIA.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace GARRALIA.FieldServer.Web.Areas.Configuration.Models
{
    using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;
    public class UserManagementConfigurationViewModel : UserManagementConfiguration
        , IValidatableObject
    {
        #region Construction

        public UserManagementConfigurationViewModel()
        {
        }

        public UserManagementConfigurationViewModel(UserManagementConfiguration configuration, IEnumerable<String> availableAuthenticationProviders)
        {
            // The nested attributes get a separate copy step into this instance's own attribute
            // object, and that step is skipped when the source has none.
            configuration.CopyPropertiesTo(this);
            if (configuration.ConfigurationAttributes != null)
            {
                configuration.ConfigurationAttributes.CopyPropertiesTo(ConfigurationAttributes);
            }

            // The Select is deferred, so Selected is compared case-sensitively against
            // AuthenticationProviderName each time the list is enumerated. For providers A and B
            // with provider name B, only B is selected.
            AvailableAuthenticationProviders = availableAuthenticationProviders.Select(f => new SelectListItem
            {
                Text = f,
                Value = f,
                Selected = f == AuthenticationProviderName
            });
        }

        #endregion

        #region Public properties

        public IEnumerable<SelectListItem> AvailableAuthenticationProviders { get; set; }

        #endregion

        #region IValidatableObject

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Adds no checks of its own, so the empty list reports the object as valid.
            var errors = new List<ValidationResult>();
            return errors;
        }

        [Display(Name = "Configuration errors")]
        public UserManagementConfiguration GetConfiguration()
        {
            // Mirrors the constructor: a new configuration gets this object's properties, then its
            // attributes when present.
            var config = new UserManagementConfiguration();
            this.CopyPropertiesTo(config);
            if (ConfigurationAttributes != null)
            {
                ConfigurationAttributes.CopyPropertiesTo(config.ConfigurationAttributes);
            }
            return config;
        }

        public String Errors { get; set; }

        #endregion
    }

    public class SelectedProjectViewModel
    {
        public Guid ProjectId { get; set; }
        public ProjectModel Project { get; set; }
        public Boolean Include { get; set; }
    }

    public class GenerateSupportPackageViewModel
    {
        #region Public properties

        [Display(Name = "Projects id's to Include")]
        public string ProjectsIdsToInclude { get; set; }

        public string OutputPath { get; set; }

        public string PhysicalOutputPath
        {
            // Resolved on each read and needs a current HTTP context, so it cannot be used outside
            // a request.
            get { return System.Web.HttpContext.Current.Server.MapPath(OutputPath); }
        }
        #endregion
    }

    public class ServiceStatusModel
    {
        [DisplayName("Service Status")]
        public ServiceStatus ServiceStatus { get; set; }
        [DisplayName("Is Responding?")]
        public bool isServerResponding { get; set; }
        public string GetServiceStatus(ServiceStatus status)
        {
            // Maps the passed value, not the ServiceStatus property. Any value other than the
            // three actions reads as Unknown.
            switch (status)
            {
                case ServiceStatus.StartService:
                    return "Started";
                case ServiceStatus.StopService:
                    return "Stopped";
                case ServiceStatus.RestartService:
                    return "Restarting";
                default:
                    return "Unknown";
            }
        }
    }
}
