/*
 * Wraps a UserSettings instance, created on construction, for a settings form.
 */
namespace GARRALIA.FieldServer.Web.Areas.Administration.Models
{
  public class UserDefinedSettingsViewModel
  {
    public UserDefinedSettingsViewModel()
    {
      userSettings = new UserSettings();
    }

    public UserSettings userSettings { get; set; }
  }
}
