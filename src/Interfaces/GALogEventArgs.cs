/*
 * Carries the new GA log on/off flag to GALogStatusChange handlers.
 */
using System;

namespace Alvario.Modules.DebugMode.Interfaces
{
	public class GALogEventArgs : EventArgs
	{
		public GALogEventArgs(bool isEnableGaLog)
		{
			IsEnableGaLog = isEnableGaLog;
		}

		public bool IsEnableGaLog { get; }
	}
}
