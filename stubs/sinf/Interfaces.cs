// Stand-in for the host's shared library (sinf): the interfaces between the host and its modules.
using Unity;

namespace Alvario.Infrastructure.Interfaces
{
	public interface IModule
	{
		void Register(IUnityContainer container);
	}

	public interface IController
	{
		void Initialize();

		void Run();
	}

	public interface IViewModel
	{
	}

	public interface ISettingsService
	{
		IUserSettings GetUserSettings();
	}

	public interface IUserSettings
	{
		long TotalCleaned { get; set; }

		void Save(bool isNotify);
	}

	public interface IHideDebugModeOperation
	{
		void ResetStoreValue();
	}
}
