/*
 * Builds the module's container in the constructor and resolves the operation once. The tests then
 * check registration lifetimes and the start-up state without a debug key. They also cover loading
 * and saving the settings file, the mode state and button labels each edit produces, reverting
 * edits, the reset-store, crash and activation commands, and the GA log event. Save and cancel are
 * reached through private view-model methods by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using Alvario.Common;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Services;
using Alvario.Modules.DebugMode;
using Alvario.Modules.DebugMode.Interfaces;
using Alvario.Modules.DebugMode.ViewModel;
using Unity;
using Xunit;

namespace Alvario.Modules.DebugMode.Tests
{
	/// <summary>
	/// Joins the module as the host does. Each test runs in its own working directory, since the
	/// settings file name is relative.
	/// </summary>
	public class DebugModeTests : IDisposable
	{
		/// <summary>
		/// Saved before the constructor changes the working directory, so Dispose can restore it
		/// for later tests.
		/// </summary>
		private readonly string _previousDirectory = Directory.GetCurrentDirectory();
		private readonly string _directory = Directory.CreateTempSubdirectory().FullName;
		private readonly IUnityContainer _container = new UnityContainer();
		private readonly IDebugModeOperation _operation;

		public DebugModeTests()
		{
			Directory.SetCurrentDirectory(_directory);
			// Created after SetCurrentDirectory, so UserSettings reads UserSettings.dat from the
			// empty temp directory and starts with TotalCleaned 0. As a registered instance, every
			// resolve returns this same object, which is what makes the check at 522 meaningful.
			_container.RegisterInstance<ISettingsService>(new SettingsService());
			new DebugModeModule().Register(_container);
			_operation = _container.Resolve<IDebugModeOperation>();
		}

		public void Dispose()
		{
			Directory.SetCurrentDirectory(_previousDirectory);
			Directory.Delete(_directory, true);
		}

		private DebugModeViewModel LoadViewModel()
		{
			// Each call gets a fresh view model, as the first test confirms. Its state therefore
			// comes from the settings file, not from an earlier view model's edits.
			var viewModel = (DebugModeViewModel)_container.Resolve<IDebugModeViewModel>();
			viewModel.LoadDebugModeSettings();
			return viewModel;
		}

		/// <summary>
		/// Confirm and Cancel name the window, which cannot load here, so their save and revert
		/// steps are called directly.
		/// </summary>
		private static void Invoke(DebugModeViewModel viewModel, string method, params object[] arguments)
		{
			// GetMethod returns null for a wrong name, so a misspelt method fails here with a
			// NullReferenceException. Exceptions thrown inside the method arrive wrapped in a
			// TargetInvocationException.
			typeof(DebugModeViewModel).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, arguments);
		}

		private static void AssertMode(DebugModeViewModel viewModel, DebugModeState state, string confirm, string cancel)
		{
			Assert.Equal(state, viewModel.ModeState);
			Assert.Equal(confirm, viewModel.ButtonConfirm);
			// The confirm button is expected to be visible exactly when its label is non-empty. In
			// Normal mode the label is "" and the button is hidden.
			Assert.Equal(confirm != "", viewModel.ButtonConfirmVisibility);
			Assert.Equal(cancel, viewModel.ButtonCacel);
		}

		[Fact]
		public void RegisterAndInitializeWithoutDebugKey()
		{
			Assert.Same(_operation, _container.Resolve<IDebugModeOperation>());
			((IController)_operation).Initialize();
			Assert.False(_operation.IsDebugMode);
			Assert.False(_operation.IsDebugModeVisible);
			Assert.NotSame(_container.Resolve<IDebugModeViewModel>(), _container.Resolve<IDebugModeViewModel>());
		}

		[Fact]
		public void LoadWithoutFileWritesDefaultsAndHandsThemOn()
		{
			var viewModel = LoadViewModel();
			// With no settings file present, loading writes one holding the defaults and passes
			// them to the operation.
			Assert.True(File.Exists("DebugModeState.txt"));
			Assert.Equal("GA_CODE_PLACEHOLDER", _operation.LoadGaCode);
			Assert.Equal("MIXPANEL_TOKEN_PLACEHOLDER", _operation.LoadMixPanelCode);
			AssertMode(viewModel, DebugModeState.Normal, "", "CLOSE");
		}

		[Fact]
		public void SaveWritesSettingsAndTotalCleanedThenNextLoadHandsThemOn()
		{
			var viewModel = LoadViewModel();
			viewModel.IsTestUpdate = true;
			viewModel.FakeMyComputerResultsSize = 2048;
			viewModel.TotalCleaned = 42;
			// Edits that need no restart move the mode to SaveChange, with Save and Cancel labels.
			AssertMode(viewModel, DebugModeState.SaveChange, "Save", "Cancel");
			Invoke(viewModel, "SaveDebugModeSettings", false);

			AssertMode(viewModel, DebugModeState.Normal, "", "CLOSE");
			Assert.Equal(42, _container.Resolve<ISettingsService>().GetUserSettings().TotalCleaned);
			// Clearing this first means the assert at 526 passes only if the reload hands the
			// saved true back.
			_operation.LoadIsTestUpdate = false;
			var reloaded = LoadViewModel();
			Assert.True(reloaded.IsTestUpdate);
			Assert.True(_operation.LoadIsTestUpdate);
			Assert.Equal(2048, _operation.LoadFakeMyComputerResultsSize);
			Assert.Equal(DebugModeState.Normal, reloaded.ModeState);
		}

		[Fact]
		public void ChangeRulesMoveModeAndLabels()
		{
			BinaryFile.Instance.WriteToBinaryFile("DebugModeState.txt", new DebugSettings { IsUseGaCode = true, GaCode = "G", MixpanelCode = "M" });
			var viewModel = LoadViewModel();
			Assert.True(_operation.LoadIsUseGaCode);

			viewModel.MixpanelCode = "M2";
			// Changing only MixpanelCode asks for a plain save. Changing GaCode as well raises the
			// mode to SaveChangeAndRestart. Setting both back to the file's values returns to
			// Normal, so the mode is expected to follow the comparison with the loaded values.
			AssertMode(viewModel, DebugModeState.SaveChange, "Save", "Cancel");
			viewModel.GaCode = "G2";
			AssertMode(viewModel, DebugModeState.SaveChangeAndRestart, "Save & Restart", "Cancel");
			viewModel.GaCode = "G";
			viewModel.MixpanelCode = "M";
			AssertMode(viewModel, DebugModeState.Normal, "", "CLOSE");
		}

		[Fact]
		public void CancelRevertsEveryPendingEdit()
		{
			var viewModel = LoadViewModel();
			viewModel.IsFakeClean = true;
			viewModel.IsUseFakeMyComputerResults = true;
			viewModel.FakeMyComputerResultsSize = 10;
			viewModel.IsDetailedOutputOnMyComputerClean = true;
			viewModel.TotalCleaned = 7;
			// Afterwards every field is expected to be back at the loaded defaults, false or 0.
			Invoke(viewModel, "CancelebugModeSettings");

			Assert.False(viewModel.IsFakeClean);
			Assert.False(viewModel.IsUseFakeMyComputerResults);
			Assert.Equal(0, viewModel.FakeMyComputerResultsSize);
			Assert.False(viewModel.IsDetailedOutputOnMyComputerClean);
			Assert.Equal(0, viewModel.TotalCleaned);
			AssertMode(viewModel, DebugModeState.Normal, "", "CLOSE");
		}

		/// <summary>
		/// Inside this class, this counting type hides the service of the same name.
		/// </summary>
		private class HideDebugModeOperation : IHideDebugModeOperation
		{
			public int ResetCount;

			public void ResetStoreValue()
			{
				ResetCount++;
			}
		}

		[Fact]
		public void ResetStoreValueCallsHostAndAsksForRestart()
		{
			var hideDebugMode = new HideDebugModeOperation();
			// Registered after the constructor but before the view model is resolved, so the view
			// model gets this counting instance.
			_container.RegisterInstance<IHideDebugModeOperation>(hideDebugMode);
			var viewModel = LoadViewModel();
			viewModel.ButtonResetStoreValueCommand.Execute(null);
			Assert.Equal(1, hideDebugMode.ResetCount);
			AssertMode(viewModel, DebugModeState.SaveChangeAndRestart, "Save & Restart", "Cancel");
		}

		[Fact]
		public void CrashMeFails()
		{
			Assert.ThrowsAny<IOException>(() => LoadViewModel().ButtonCrashMeCommand.Execute(null));
		}

		[Fact]
		public void CheckActivationRefuses()
		{
			Assert.False(_operation.CheckActivation());
		}

		[Fact]
		public void SetGaLogRaisesStatusChange()
		{
			// A nullable flag tells "never raised" apart from false. If the second call raised
			// nothing, received would stay true and 607 would fail.
			bool? received = null;
			_operation.GALogStatusChange += (sender, e) => received = e.IsEnableGaLog;
			_operation.SetGaLog(true);
			Assert.True(received);
			_operation.SetGaLog(false);
			Assert.False(received);
		}
	}
}
