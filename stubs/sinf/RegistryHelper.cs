// Stand-in for the host's shared library (sinf): flags kept as DWORD values under one key of
// HKEY_CURRENT_USER.
using System;
using Microsoft.Win32;

namespace Alvario.Common.RegistryUtilities
{
	public static class RegistryHelper
	{
		private const string KeyName = @"Software\Alvario";

		public static bool SetDataValue(string name, bool value)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
				{
					key.SetValue(name, value ? 1 : 0, RegistryValueKind.DWord);
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool CheckTutorialBoolValue(string name)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
			{
				return Convert.ToInt32(key?.GetValue(name, 0)) == 1;
			}
		}
	}
}
