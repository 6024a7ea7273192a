// Stand-in for the host's agent program: shows the argument it was started with.
using System;
using System.Windows;

namespace Alvario.DNC.Windows
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			MessageBox.Show("Agent window " + string.Join(" ", args), "Alvario.DNC.Windows");
		}
	}
}
