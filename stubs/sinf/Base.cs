// Stand-in for the host's shared library (sinf): the base of its windows and its command type.
using System;
using System.Windows;
using System.Windows.Input;

namespace Alvario.Infrastructure.Base
{
	public class CleanMyPcWindowBase : Window
	{
	}

	public class CommandModel : ICommand
	{
		private readonly Action<object> _execute;

		public CommandModel(Action<object> execute)
		{
			_execute = execute;
		}

		public event EventHandler CanExecuteChanged
		{
			add { }
			remove { }
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			_execute(parameter);
		}
	}
}
