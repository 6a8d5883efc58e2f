using System.Configuration;

namespace GARRALIA.FieldServer.Service.Properties {
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
  internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

    private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

    public static Settings Default {
      get {
        return defaultInstance;
      }
    }

    [global::System.Configuration.ApplicationScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("net.tcp://localhost:808")]
    public string ServiceUrl {
      get {
        return ((string)(this["ServiceUrl"]));
      }
    }

    [global::System.Configuration.ApplicationScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("Data Source=dbserver.example;Initial Catalog=DEV_CP;User ID=<user>;Password=<password>")]
    [SpecialSetting(SpecialSetting.ConnectionString)]
    public string DEV_CPConnectionString {
      get {
        return ((string)(this["DEV_CPConnectionString"]));
      }
    }
  }
}
