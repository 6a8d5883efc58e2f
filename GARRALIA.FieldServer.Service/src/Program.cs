/*
 * Starts the field server as a service. It reads the OEM value from the registry, initializes
 * configuration for this software type, and registers the authentication providers, state machine
 * types and mail sender. It then points the client factory at the configured URL and hands a
 * single service instance to the service runtime.
 */
using System.ServiceProcess;
using GARRALIA.Authentication.Internal;
using GARRALIA.Authentication.Windows;
using GARRALIA.FieldServer.Service.Properties;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main()
		{
			var oem = Configuration.OEM.getOEMValueFromRegistry();
			Configuration.Initialize(SoftwareType.MSFService, oem);
			WindowsAuthenticationProvider.Register();
			InternalAuthenticationProvider.Register();
			AdoStateMachineStorage.RegisterKnownTypes();
			AutomaticTransitionEvaluator.RegisterKnownTypes();
			MailSender.Register();
			
			ClientFactory.ServerUrl = Settings.Default.ServiceUrl; 
			var ManagementStatus = new UserManagementAndFieldServerService();


			var servicesToRun = new ServiceBase[]
			{
				ManagementStatus
            };
			// ServiceBase.Run blocks until the service stops, so all registration must happen
			// above it.
			ServiceBase.Run(servicesToRun);
		}
	}
}
