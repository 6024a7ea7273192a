using System;

namespace Alvario.Modules.DebugMode.Interfaces
{
	/// <summary>
	/// What the host reaches of the debug module: the state read at start-up, the saved settings
	/// and the debug window.
	/// </summary>
	public interface IDebugModeOperation
	{
		bool IsDebugMode { get; }

		bool IsDebugModeVisible { get; }

		bool LoadIsUseGaCode { get; set; }

		string LoadGaCode { get; set; }

		bool LoadIsEnableGaLog { get; set; }

		bool LoadIsEnableMixpanelLog { get; set; }

		bool LoadIsEnableDataHubLog { get; set; }

		bool LoadIsCrashMe { get; set; }

		bool LoadIsTestUpdate { get; set; }

		bool LoadIsFakeClean { get; set; }

		bool LoadIsUseMixPanelCode { get; set; }

		string LoadMixPanelCode { get; set; }

		bool LoadIsDebugRemoteConfiguration { get; set; }

		bool LoadIsUseFakeMyComputerResults { get; set; }

		long LoadFakeMyComputerResultsSize { get; set; }

		bool LoadIsDetailedOutputOnMyComputerClean { get; set; }

		event EventHandler<GALogEventArgs> GALogStatusChange;

		void ShowDebugModeWindow();

		bool CheckActivation();

		void SetGaLog(bool value);
	}
}
