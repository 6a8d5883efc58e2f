using System.Collections.Generic;
using System.Configuration.Install;

namespace GARRALIA.FieldServer.Service {
  [System.ComponentModel.RunInstaller(true)]
  public class ServiceInstaller : Installer {

    private System.ServiceProcess.ServiceProcessInstaller _midaLiaServerServiceProcessInstaller;
    private System.ServiceProcess.ServiceInstaller _midaLiaServerServiceInstaller;
    private System.ComponentModel.IContainer components;

    public ServiceInstaller() {

      InitializeComponent();

      _midaLiaServerServiceInstaller = new System.ServiceProcess.ServiceInstaller();
      _midaLiaServerServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();

      _midaLiaServerServiceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
      _midaLiaServerServiceProcessInstaller.Password = null;
      _midaLiaServerServiceProcessInstaller.Username = null;

      _midaLiaServerServiceInstaller.Description = "MidaLia Server Service";
      _midaLiaServerServiceInstaller.DisplayName = "Midalia Server";
      _midaLiaServerServiceInstaller.ServiceName = "MidaLiaServer";
      _midaLiaServerServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;

      _midaLiaServerServiceInstaller.AfterInstall +=
        new System.Configuration.Install.InstallEventHandler(_midaLiaServerServiceInstaller_AfterInstall);

      this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this._midaLiaServerServiceProcessInstaller,
            this._midaLiaServerServiceInstaller});
    }

    private void _midaLiaServerServiceInstaller_AfterInstall(object sender,
            System.Configuration.Install.InstallEventArgs e) {

      System.ServiceProcess.ServiceController controller = new
        System.ServiceProcess.ServiceController("MidaLiaServer");

      if(controller.Status == System.ServiceProcess.ServiceControllerStatus.Stopped) {
        controller.Start();
      }
    }

    protected override void Dispose(bool disposing) {
      if(disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      components = new System.ComponentModel.Container();
    }
  }
}
