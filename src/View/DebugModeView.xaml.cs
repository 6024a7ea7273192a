/*
 * Code-behind for the debug mode window, which only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Alvario.Infrastructure.Base;

namespace Alvario.Modules.DebugMode.View
{
	public partial class DebugModeView : CleanMyPcWindowBase
	{
		public DebugModeView()
		{
			InitializeComponent();
		}
	}
}
