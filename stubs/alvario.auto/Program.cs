// Stand-in for the host's launcher: starts the example host from this folder again and passes
// its arguments on.
using System;
using System.Diagnostics;
using System.IO;

namespace Alvario.Auto
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			Process.Start(new ProcessStartInfo(Path.Combine(folder, "Alvario.DebugMode.Example.exe"), string.Join(" ", args)) { WorkingDirectory = folder });
		}
	}
}
