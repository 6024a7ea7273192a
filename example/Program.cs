// Example host: does the host program's part in loading the debug module, and no more.
using System;
using System.Windows;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Services;
using Alvario.Modules.DebugMode;
using Alvario.Modules.DebugMode.Interfaces;
using Unity;
using Unity.Lifetime;

namespace Alvario.DebugMode.Example
{
	/// <summary>
	/// Registration order matters only in that the module is added after the host's own services.
	/// ISettingsService uses a container-controlled lifetime, so the module and its view models
	/// share one settings instance.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			var application = new Application();
			IUnityContainer container = new UnityContainer();
			container.RegisterType<ISettingsService, SettingsService>(new ContainerControlledLifetimeManager());
			container.RegisterType<IHideDebugModeOperation, HideDebugModeOperation>();
			// The module adds its own registrations to the container. The IDebugModeOperation
			// resolved next comes from them.
			new DebugModeModule().Register(container);

			// Initialize has to run before IsDebugModeVisible is read, because the branch below
			// uses the start-up state it reads.
			var debugModeOperation = container.Resolve<IDebugModeOperation>();
			((IController)debugModeOperation).Initialize();
			if (debugModeOperation.IsDebugModeVisible)
			{
				debugModeOperation.ShowDebugModeWindow();
				// Run keeps the WPF message loop going while the debug window is open. Without it,
				// Main would return at once. The else branch starts no loop: it shows the message
				// box and returns.
				application.Run();
			}
			else
			{
				MessageBox.Show("Debug mode is off. To turn it on, set the string value DebugMode to 1 (shown) or 2 (on, hidden) under HKEY_LOCAL_MACHINE\\${CrossCutting2},$CrossCutting2_Local_Key and start again.", "Debug mode");
			}
		}
	}
}
