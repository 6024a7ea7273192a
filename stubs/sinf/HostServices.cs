// Stand-ins for two services of the host program that the module resolves: the settings service,
// whose user settings keep TotalCleaned in a file, and the module that resets the stored values.
using System.IO;
using System.Windows;
using Alvario.Common;
using Alvario.Infrastructure.Interfaces;

namespace Alvario.Infrastructure.Services
{
	public class SettingsService : ISettingsService
	{
		private readonly UserSettings _userSettings = new UserSettings();

		public IUserSettings GetUserSettings()
		{
			return _userSettings;
		}
	}

	public class UserSettings : IUserSettings
	{
		private const string FileName = "UserSettings.dat";

		public UserSettings()
		{
			try
			{
				TotalCleaned = BinaryFile.Instance.ReadFromBinaryFile<long>(FileName);
			}
			catch (FileNotFoundException)
			{
			}
		}

		public long TotalCleaned { get; set; }

		public void Save(bool isNotify)
		{
			BinaryFile.Instance.WriteToBinaryFile(FileName, TotalCleaned);
		}
	}

	public class HideDebugModeOperation : IHideDebugModeOperation
	{
		public void ResetStoreValue()
		{
			MessageBox.Show("The stored values were reset.", "Reset store value");
		}
	}
}
