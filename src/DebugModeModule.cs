/*
 * Registers the debug mode types with the Unity container. The controller is a single shared
 * instance behind IDebugModeOperation, and the view model is a new instance for each resolve.
 */
using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.DebugMode.Interfaces;
using Alvario.Modules.DebugMode.ViewModel;
using Unity;
using Unity.Lifetime;

namespace Alvario.Modules.DebugMode
{
	public class DebugModeModule : IModule
	{
		public void Register(IUnityContainer container)
		{
			container.RegisterType<IDebugModeOperation, DebugModeController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IDebugModeViewModel, DebugModeViewModel>();
		}
	}
}
