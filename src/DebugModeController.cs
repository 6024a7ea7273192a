/*
 * Decides at startup whether debug mode is on by reading an integer from a machine-wide registry
 * value, then exposes that result and a set of load-time settings to other modules. Initialize
 * must run before ShowDebugModeWindow, because it resolves the view model from the container. It
 * then classifies the registry value, and only when debug mode is on does it ask the view model to
 * load its saved settings. IsDebugMode and IsDebugModeVisible raise change notifications, while
 * the Load* properties are plain storage. SetGaLog just forwards a flag to GALogStatusChange
 * subscribers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Win32;
using Alvario.Common;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.DebugMode.Interfaces;
using Unity;

namespace Alvario.Modules.DebugMode
{
	internal class DebugModeController : ViewModelBase, IDebugModeOperation, IController
	{
		private readonly IUnityContainer container;

		/// <summary>
		/// Null until Initialize resolves it, so calling ShowDebugModeWindow earlier throws
		/// NullReferenceException.
		/// </summary>
		private IDebugModeViewModel _debugModeViewModel;

		private bool _isDebugMode;

		private bool _loadIsUseGaCode;

		private string _loadGaCode;

		private bool _loadIsUseMixPanelCode;

		private string _loadMixPanelCode;

		private bool _loadIsEnableMixpanelLog;

		private bool _loadIsEnableDataHubLog;

		private bool _loadIsEnableGaLog;

		private bool _loadIsCrashMe;

		private bool _loadIsTestUpdate;

		private bool _loadIsFakeClean;

		/// <summary>
		/// Holds the last status read from the registry; only DebugModeInitialize reads it.
		/// </summary>
		private DebugModeStatus debugModeStatus;

		private bool isDebugModeVisible;

		private bool _loadIsDebugRemoteConfiguration;

		public bool IsDebugMode
		{
			get
			{
				return _isDebugMode;
			}
			private set
			{
				_isDebugMode = value;
				// Bindings see this change through the notification, but the Load* setters raise
				// none, so views bound to them won't refresh when they change.
				RaisePropertyChanged("IsDebugMode");
			}
		}

		public bool IsDebugModeVisible
		{
			get
			{
				return isDebugModeVisible;
			}
			private set
			{
				isDebugModeVisible = value;
				RaisePropertyChanged("IsDebugModeVisible");
			}
		}

		public bool LoadIsUseGaCode
		{
			get
			{
				return _loadIsUseGaCode;
			}
			set
			{
				_loadIsUseGaCode = value;
			}
		}

		public string LoadGaCode
		{
			get
			{
				return _loadGaCode;
			}
			set
			{
				_loadGaCode = value;
			}
		}

		public bool LoadIsEnableGaLog
		{
			get
			{
				return _loadIsEnableGaLog;
			}
			set
			{
				_loadIsEnableGaLog = value;
			}
		}

		public bool LoadIsEnableMixpanelLog
		{
			get
			{
				return _loadIsEnableMixpanelLog;
			}
			set
			{
				_loadIsEnableMixpanelLog = value;
			}
		}

		public bool LoadIsEnableDataHubLog
		{
			get
			{
				return _loadIsEnableDataHubLog;
			}
			set
			{
				_loadIsEnableDataHubLog = value;
			}
		}

		public bool LoadIsCrashMe
		{
			get
			{
				return _loadIsCrashMe;
			}
			set
			{
				_loadIsCrashMe = value;
			}
		}

		public bool LoadIsTestUpdate
		{
			get
			{
				return _loadIsTestUpdate;
			}
			set
			{
				_loadIsTestUpdate = value;
			}
		}

		public bool LoadIsFakeClean
		{
			get
			{
				return _loadIsFakeClean;
			}
			set
			{
				_loadIsFakeClean = value;
			}
		}

		public bool LoadIsUseMixPanelCode
		{
			get
			{
				return _loadIsUseMixPanelCode;
			}
			set
			{
				_loadIsUseMixPanelCode = value;
			}
		}

		public string LoadMixPanelCode
		{
			get
			{
				return _loadMixPanelCode;
			}
			set
			{
				_loadMixPanelCode = value;
			}
		}

		public bool LoadIsDebugRemoteConfiguration
		{
			get
			{
				return _loadIsDebugRemoteConfiguration;
			}
			set
			{
				_loadIsDebugRemoteConfiguration = value;
			}
		}

		public bool LoadIsUseFakeMyComputerResults { get; set; }

		public long LoadFakeMyComputerResultsSize { get; set; }

		/// <summary>
		/// Starts with an empty delegate so SetGaLog can raise the event without a null check when
		/// nobody has subscribed.
		/// </summary>
		public event EventHandler<GALogEventArgs> GALogStatusChange = delegate
		{
		};

		/// <summary>
		/// Only stores the container; nothing is resolved until Initialize.
		/// </summary>
		public DebugModeController(IUnityContainer container)
		{
			this.container = container;
		}

		public void ShowDebugModeWindow()
		{
			_debugModeViewModel.Show();
		}

		public void Initialize()
		{
			// The module registers the view model as transient, so this resolve creates a new
			// instance, and the controller keeps that one.
			_debugModeViewModel= container.Resolve<IDebugModeViewModel>();
			DebugModeInitialize();
		}

		public void Run()
		{
		}

		public bool LoadIsDetailedOutputOnMyComputerClean { get;  set; }

		/// <summary>
		/// Returns true only when the delegate found by that id is a Func&lt;int&gt; returning 1. A
		/// missing delegate, one of another type, or any exception thrown inside the try gives
		/// false. The check call above sits outside the try, so its exceptions reach the caller.
		/// </summary>
		public bool CheckActivation()
		{
			DevMateCmpc.Current.CheckDevMate();
			try
			{
				if (DevMateKit.DMActivation.API.ActivationFramework.Current.FindDelegate(14027587) is Func<int> func)
				{
					return func() == 1;
				}

			}
			catch
			{
				return false;
			}
			return false;
		}

		public void SetGaLog(bool value)
		{
			GALogStatusChange(this, new GALogEventArgs(value));
		}

		private void DebugModeInitialize()
		{
			debugModeStatus = GetDebugModeStatus();
			// For example, a registry value of "2" gives EnableHidden, so IsDebugMode is true and
			// IsDebugModeVisible is false.
			IsDebugMode = debugModeStatus == DebugModeStatus.EnableVisible || debugModeStatus == DebugModeStatus.EnableHidden;
			IsDebugModeVisible = debugModeStatus == DebugModeStatus.EnableVisible;
			if (IsDebugMode)
			{
				_debugModeViewModel.LoadDebugModeSettings();
			}
		}

		/// <summary>
		/// Maps "1" to EnableVisible and "2" to EnableHidden. Any other integer, a missing key,
		/// text that isn't numeric or any exception maps to Disable.
		/// </summary>
		private DebugModeStatus GetDebugModeStatus()
		{
			RegistryKey registryKey = null;
			try
			{
				registryKey = Registry.LocalMachine.OpenSubKey("${CrossCutting2},$CrossCutting2_Local_Key");
				// When the value is absent, GetValue returns the boxed int 0, and so does a DWORD
				// value. Casting that to string throws InvalidCastException, and the catch turns
				// it into Disable.
				if (registryKey != null && int.TryParse((string)registryKey.GetValue("DebugMode", 0), out var result))
				{
					switch (result)
					{
					case 1:
						return DebugModeStatus.EnableVisible;
					case 2:
						return DebugModeStatus.EnableHidden;
					default:
						return DebugModeStatus.Disable;
					}
				}
			}
			catch
			{
				return DebugModeStatus.Disable;
			}
			finally
			{
				// Runs on every path, including the returns inside the switch, so the key is
				// always closed once it was opened.
				registryKey?.Close();
			}
			return DebugModeStatus.Disable;
		}
	}
}
