// Stand-in for the host's shared library (sinf): the host opens its own dialog and clean windows
// here; this stand-in only names the windows the host would open.
using System.Windows;

namespace Alvario.Infrastructure.WindowsHelper
{
	public class FakeCallWindows
	{
		public static FakeCallWindows Current { get; } = new FakeCallWindows();

		public void ShowCleanWindows(object parameter)
		{
			MessageBox.Show("The host would open each of its clean windows here.", "Show clean windows");
		}

		public void ShowDialogWindows(object parameter)
		{
			MessageBox.Show("The host would open each of its dialog windows here.", "Show dialog windows");
		}
	}
}
