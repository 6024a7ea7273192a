// Stand-in for the host's reminder program: shows which reminder window it was asked for.
using System;
using System.Windows;

namespace Alvario.ReminderWindow
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			string window = "", origin = "";
			foreach (string arg in args)
			{
				if (arg.StartsWith("--reminderwindow:"))
					window = arg.Substring("--reminderwindow:".Length);
				else if (arg.StartsWith("--origin:"))
					origin = arg.Substring("--origin:".Length);
			}
			MessageBox.Show("Reminder window " + window + ", origin " + origin, "Alvario.ReminderWindow");
		}
	}
}
