/*
 * Backs a debug settings window. Each setting lives in a bound field, in a working DebugSettings
 * copy that its setter updates, and in a snapshot of the last loaded or saved values. Setters then
 * call ExectuteState, which compares the copy with the snapshot to choose a ModeState that
 * relabels the buttons. Confirm writes the copy to a binary file, refreshes the snapshot, pushes
 * the values to the debug-mode operation and may restart the app; cancel restores from the
 * snapshot. Tutorial flags bypass this and go straight to the registry, and some commands launch
 * helper executables.
 */
using Alvario.Infrastructure.Base;
using Alvario.Common;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.WindowsHelper;
using Alvario.Modules.DebugMode.Interfaces;
using Alvario.Modules.DebugMode.View;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Unity;

namespace Alvario.Modules.DebugMode.ViewModel {
    internal class DebugModeViewModel : ViewModelBase, IDebugModeViewModel {
        /// <summary>
        /// Relative file name shared by LoadDebugModeSettings and SaveDebugModeSettings for the
        /// serialized DebugSettings.
        /// </summary>
        string FileName = "DebugModeState.txt";
        private readonly IUnityContainer _container;
        /// <summary>
        /// Receives every value at load and again after each successful save; setters never push to
        /// it, so unsaved edits stay inside this view model.
        /// </summary>
        private IDebugModeOperation _debugModeOperation;
        private bool _isInitialize = false;
        private readonly IUserSettings userSettings;
        /// <summary>
        /// Registry value names: Initialize reads each one, and the matching tutorial setter writes
        /// it back immediately.
        /// </summary>
        private string _uninstallTutorialName = "UninstallTutorial";
        private string _cleanupUninstallTutorialName = "CleanupUninstallTutorial";
        private string _extensionTutorialName = "ExtensionTutorial";
        private string _privacyGuardTutorialName = "PrivacyGuardTutorial";
        private string _autorunTutorialName = "AutorunTutorial";

        private string _gaCode;

        public string GaCode {
            get { return _gaCode; }
            // Like the other DebugSettings-backed setters, this copies the new value into the
            // working copy before ExectuteState runs, so the comparison sees it; calling
            // ExectuteState first would judge the state on the previous value.
            set {
                _gaCode = value;
                RaisePropertyChanged("GaCode");
                _debugSettings.GaCode = GaCode;

                ExectuteState();
            }
        }

        private bool _isUseGaCode;

        public bool IsUseGaCode {
            get { return _isUseGaCode; }
            set {
                // A change to this flag is in the restart tier of ExectuteState, and the flag also
                // decides whether a GaCode edit needs a restart or only a save.
                _isUseGaCode = value;
                RaisePropertyChanged("IsUseGaCode");
                _debugSettings.IsUseGaCode = IsUseGaCode;

                ExectuteState();
            }
        }

        private string _mixpanelCode;

        public string MixpanelCode {
            get { return _mixpanelCode; }
            set {
                _mixpanelCode = value;
                RaisePropertyChanged("MixpanelCode");
                _debugSettings.MixpanelCode = MixpanelCode;

                ExectuteState();
            }
        }

        private bool _isUseMixpanelCode;

        public bool IsUseMixpanelCode {
            get { return _isUseMixpanelCode; }
            set {
                // Mirrors IsUseGaCode for Mixpanel: flipping it asks for a restart, and while it
                // is on a MixpanelCode edit does too.
                _isUseMixpanelCode = value;
                RaisePropertyChanged("IsUseMixpanelCode");
                _debugSettings.IsUseMixpanelCode = IsUseMixpanelCode;

                ExectuteState();
            }
        }

        private bool _isEnableGaLog;

        public bool IsEnableGaLog {
            get { return _isEnableGaLog; }
            set {
                _isEnableGaLog = value;
                RaisePropertyChanged("IsEnableGaLog");
                _debugSettings.IsEnableGaLog = IsEnableGaLog;

                ExectuteState();
            }
        }

        private bool _isCrashMe;

        public bool IsCrashMe {
            get { return _isCrashMe; }
            set {
                _isCrashMe = value;
                RaisePropertyChanged("IsCrashMe");
                _debugSettings.IsCrashMe = IsCrashMe;

                ExectuteState();
            }
        }

        private bool _isEnableDataHubLog;

        public bool IsEnableDataHubLog {
            get { return _isEnableDataHubLog; }
            set {
                _isEnableDataHubLog = value;
                RaisePropertyChanged("IsEnableDataHubLog");
                _debugSettings.IsEnableDataHubLog = IsEnableDataHubLog;

                ExectuteState();
            }
        }

        private bool _isEnableMixpanelLog;

        public bool IsEnableMixpanelLog {
            get { return _isEnableMixpanelLog; }
            set {
                _isEnableMixpanelLog = value;
                RaisePropertyChanged("IsEnableMixpanelLog");
                _debugSettings.IsEnableMixpanelLog = IsEnableMixpanelLog;

                ExectuteState();
            }
        }

        private bool _isTestUpdate;

        public bool IsTestUpdate {
            get { return _isTestUpdate; }
            set {
                _isTestUpdate = value;
                RaisePropertyChanged("IsTestUpdate");
                _debugSettings.IsTestUpdate = IsTestUpdate;

                ExectuteState();
            }
        }

        private bool _isShowHideDebugMode;

        /// <summary>
        /// Not part of DebugSettings and not checked by ExectuteState, so toggling it never enables
        /// Save; Show turns it on when IHideDebugModeOperation resolves, and nothing shown here
        /// turns it off.
        /// </summary>
        public bool IsShowHideDebugMode {
            get { return _isShowHideDebugMode; }
            set {
                _isShowHideDebugMode = value;
                RaisePropertyChanged("IsShowHideDebugMode");
            }
        }


        private bool _isFakeClean;

        public bool IsFakeClean {
            get { return _isFakeClean; }
            set {
                _isFakeClean = value;
                RaisePropertyChanged("IsFakeClean");
                // A change here is in the restart tier, so the confirm button becomes Save &
                // Restart rather than Save.
                _debugSettings.IsFakeClean = IsFakeClean;

                ExectuteState();
            }
        }

        private bool _isChangeUseGaCode;
        private bool _isChangeGaCode;
        private bool _isChangeEnableGaLog;
        private DebugModeState _modeState;

        /// <summary>
        /// SetModeState relabels the buttons before the field changes; no change notification is
        /// raised for ModeState itself, so the view learns of a new state only through the button
        /// properties.
        /// </summary>
        public DebugModeState ModeState {
            get { return _modeState; }
            set {
                SetModeState(value);
                _modeState = value;
            }
        }


        private string _buttonConfirm;
        private bool _buttonConfirmVisibility;

        /// <summary>
        /// False only in the Normal state; SetModeState sets it together with the confirm label.
        /// </summary>
        public bool ButtonConfirmVisibility {
            get { return _buttonConfirmVisibility; }
            set {
                _buttonConfirmVisibility = value;
                RaisePropertyChanged("ButtonConfirmVisibility");
            }
        }

        private bool _buttonCacelVisibility;

        public bool ButtonCacelVisibility {
            get { return _buttonCacelVisibility; }
            set {
                _buttonCacelVisibility = value;
                RaisePropertyChanged("ButtonCacelVisibility");
            }
        }


        public string ButtonConfirm {
            get { return _buttonConfirm; }
            set {
                _buttonConfirm = value;
                RaisePropertyChanged("ButtonConfirm");
            }
        }

        private string _buttonCacel;

        public string ButtonCacel {
            get { return _buttonCacel; }
            set {
                _buttonCacel = value;
                RaisePropertyChanged("ButtonCacel");
            }
        }

        private bool _isRegistryTutorial;

        public bool IsRegistryTutorial {
            get { return _isRegistryTutorial; }
            // Unlike the DebugSettings-backed flags, the new value is written to the registry at
            // once, so Save and Cancel neither keep nor undo it and it never changes ModeState.
            set {
                _isRegistryTutorial = value;
                RaisePropertyChanged("IsRegistryTutorial");
                RegistryHelper.SetDataValue(_uninstallTutorialName, value);
            }
        }

        private bool _isCompleteUninstallTutorial;

        public bool IsCompleteUninstallTutorial {
            get => _isCompleteUninstallTutorial;
            set {
                _isCompleteUninstallTutorial = value;
                RaisePropertyChanged("IsCompleteUninstallTutorial");
                RegistryHelper.SetDataValue(_cleanupUninstallTutorialName, value);
            }
        }

        private bool _isExtensionTutorial;

        public bool IsExtensionTutorial {
            get => _isExtensionTutorial;
            set {
                _isExtensionTutorial = value;
                RaisePropertyChanged("IsExtensionTutorial");
                RegistryHelper.SetDataValue(_extensionTutorialName, value);
            }
        }

        private bool _isPrivacyGuardTutorial;

        public bool IsPrivacyGuardTutorial {
            get => _isPrivacyGuardTutorial;
            set {
                _isPrivacyGuardTutorial = value;
                RaisePropertyChanged("IsPrivacyGuardTutorial");
                RegistryHelper.SetDataValue(_privacyGuardTutorialName, value);
            }
        }

        private bool _isAutorunTutorial;

        public bool IsAutorunTutorial {
            get => _isAutorunTutorial;
            set {
                _isAutorunTutorial = value;
                RaisePropertyChanged("IsAutorunTutorial");
                RegistryHelper.SetDataValue(_autorunTutorialName, value);
            }
        }

        private bool _isDebugRemoteConfiguration;

        public bool IsDebugRemoteConfiguration {
            get { return _isDebugRemoteConfiguration; }
            set {
                _isDebugRemoteConfiguration = value;
                RaisePropertyChanged("IsDebugRemoteConfiguration");
                // Another restart-tier flag: ExectuteState moves to SaveChangeAndRestart whenever
                // it differs from the snapshot.
                _debugSettings.IsDebugRemoteConfiguration = IsDebugRemoteConfiguration;

                ExectuteState();
            }
        }

        /// <summary>
        /// Starts at 1, meaning no shrink, until LoadDebugModeSettings computes a fit for the
        /// current work area.
        /// </summary>
        private double _scalingNumber = 1;

        public double ScalingNumber {
            get { return _scalingNumber; }
            set {
                _scalingNumber = value;
                RaisePropertyChanged("ScalingNumber");
            }
        }

        private long totalCleaned;

        /// <summary>
        /// TotalCleaned is not in DebugSettings: ExectuteState compares it with
        /// userSettings.TotalCleaned (0 when settings are missing), and SaveDebugModeSettings
        /// writes it back there.
        /// </summary>
        public long TotalCleaned {
            get => totalCleaned;
            set {
                totalCleaned = value;
                RaisePropertyChanged("TotalCleaned");
                ExectuteState();
            }
        }

        private bool isUseFakeMyComputerResults;

        public bool IsUseFakeMyComputerResults {
            get => isUseFakeMyComputerResults;
            set {
                isUseFakeMyComputerResults = value;
                _debugSettings.IsUseFakeMyComputerResults = isUseFakeMyComputerResults;
                RaisePropertyChanged("IsUseFakeMyComputerResults");
                ExectuteState();
            }
        }

        private long fakeMyComputerResultsSize;

        /// <summary>
        /// The size and IsUseFakeMyComputerResults are judged together by
        /// ChangedFakeMyComputerResults, so editing either one asks only for Save, never for a
        /// restart.
        /// </summary>
        public long FakeMyComputerResultsSize {
            get => fakeMyComputerResultsSize;
            set {
                fakeMyComputerResultsSize = value;
                _debugSettings.FakeMyComputerResultsSize = fakeMyComputerResultsSize;
                RaisePropertyChanged("FakeMyComputerResultsSize");
                ExectuteState();
            }
        }

        private bool isDetailedOutputOnMyComputerClean;

        public bool IsDetailedOutputOnMyComputerClean {
            get => isDetailedOutputOnMyComputerClean;
            set {
                isDetailedOutputOnMyComputerClean = value;
                _debugSettings.IsDetailedOutputOnMyComputerClean = isDetailedOutputOnMyComputerClean;
                RaisePropertyChanged("IsDetailedOutputOnMyComputerClean");
                ExectuteState();
            }
        }

        #region Command

        /// <summary>
        /// Each command field is assigned once in the constructor and has no public setter, so
        /// bindings always see the same instances.
        /// </summary>
        private ICommand _buttonConfirmCommand;

        public ICommand ButtonConfirmCommand {
            get {
                return _buttonConfirmCommand;
            }
        }

        private ICommand _buttonCacelCommand;

        public ICommand ButtonCacelCommand {
            get {
                return _buttonCacelCommand;
            }
        }

        private ICommand _buttonCrashMeCommand;

        public ICommand ButtonCrashMeCommand {
            get {
                return _buttonCrashMeCommand;
            }
        }

        /// <summary>
        /// Each wraps one of the private handlers below in a CommandModel; the handlers ignore
        /// their object argument.
        /// </summary>
        private ICommand _buttonShowDialogWindowsCommand;
        private ICommand _buttonShowReminderWindowsCommand;
        private ICommand _buttonShowAgentWindowsCommand;
        private ICommand _buttonShowCleanWindowsCommand;
        private ICommand _buttonShowWindowsCommand;
        private ICommand _buttonResetStoreValueCommand;

        public ICommand ButtonShowCleanWindowsCommand {
            get { return _buttonShowCleanWindowsCommand; }
        }

        public ICommand ButtonShowReminderWindowsCommand {
            get { return _buttonShowReminderWindowsCommand; }
        }

        public ICommand ButtonShowDialogWindowsCommand {
            get { return _buttonShowDialogWindowsCommand; }
        }

        public ICommand ButtonShowAgentWindowsCommand {
            get { return _buttonShowAgentWindowsCommand; }
        }

        public ICommand ButtonResetStoreValueCommand {
            get { return _buttonResetStoreValueCommand; }
        }


        #endregion

        /// <summary>
        /// Kept while visible so repeated Show calls bring the same window forward; Show replaces
        /// it after it stops being visible.
        /// </summary>
        private DebugModeView _window;

        public IUserSettings CurrentSettings => userSettings;

        /// <summary>
        /// Working copy: setters write into it, SaveDebugModeSettings serializes it, and
        /// ExectuteState compares it with the snapshot below.
        /// </summary>
        private DebugSettings _debugSettings;
        /// <summary>
        /// Snapshot of the last loaded or saved values; Cancel copies it back, and the Change
        /// methods treat any difference from it as a pending edit.
        /// </summary>
        private DebugSettings _debugSettingsTemp;

        /// <summary>
        /// Builds both DebugSettings instances and every command before anything can call
        /// ExectuteState; setting ModeState last gives the buttons their Normal labels.
        /// </summary>
        public DebugModeViewModel(IUnityContainer container, IDebugModeOperation debugModeOperation) {
            _container = container;
            _debugModeOperation = debugModeOperation;
            _debugSettings = new DebugSettings();
            _debugSettingsTemp = new DebugSettings();

            _buttonConfirmCommand = new CommandModel(ConfirmCommand);
            _buttonCacelCommand = new CommandModel(CacelCommand);
            _buttonCrashMeCommand = new CommandModel(CrashMeCommand);
            _buttonShowDialogWindowsCommand = new CommandModel(ShowDialogWindows);
            _buttonShowReminderWindowsCommand = new CommandModel(ShowReminderWindows);
            _buttonShowAgentWindowsCommand = new CommandModel(ShowAgentWindows);
            _buttonShowCleanWindowsCommand = new CommandModel(ShowCleanWindows);
            _buttonResetStoreValueCommand = new CommandModel(ResetStoreValue);

            try {
                // If the settings service can't be resolved or fails, the exception is swallowed
                // and userSettings stays null; every later use goes through a null check, with
                // TotalCleaned falling back to 0.
                userSettings = container.Resolve<ISettingsService>().GetUserSettings();
            }
            catch {
            }

            ModeState = DebugModeState.Normal;
        }

        /// <summary>
        /// Leaves the container, the operation and both DebugSettings instances null; only the
        /// other constructor prepares them.
        /// </summary>
        public DebugModeViewModel() {

        }

        public void Show() {
            try {
                // Resolving an unregistered interface throws in Unity; that case is caught and
                // written to the console, leaving IsShowHideDebugMode unchanged.
                var hideDebugModeOperation = _container.Resolve<IHideDebugModeOperation>();
                if (hideDebugModeOperation != null) {
                    IsShowHideDebugMode = true;
                }
            }
            catch (Exception exception) {
                Console.WriteLine(exception);
            }

            // Runs before any new window binds, so it reads fresh registry values; it also pushes
            // TotalCleaned through its setter, which re-evaluates ModeState.
            Initialize();

            // A closed WPF window can't be shown again and reports IsVisible false, so any window
            // that isn't visible is replaced by a new one bound to this view model.
            if (_window == null) {
                _window = new DebugModeView();
                _window.DataContext = this;
            }
            else if (_window.IsVisible == false) {
                _window = new DebugModeView();
                _window.DataContext = this;
            }

            // Turning Topmost on and back off brings the window in front of others without keeping
            // it pinned above them.
            _window.Topmost = true;

            _window.Show();

            _window.Topmost = false;
        }



        /// <summary>
        /// Reads the saved DebugSettings and copies each value into the bound fields, the
        /// debug-mode operation, the working copy and the snapshot, so all four start equal and
        /// ExectuteState would report Normal.
        /// </summary>
        public void LoadDebugModeSettings() {

            try {
                DebugSettings debugSettings = null;
                try {
                    debugSettings = BinaryFile.Instance.ReadFromBinaryFile<DebugSettings>(FileName);
                }
                catch (FileNotFoundException) {
                    DebugSettings settings = new DebugSettings();
                    settings.GaCode = "GA_CODE_PLACEHOLDER";
                    settings.MixpanelCode = "MIXPANEL_TOKEN_PLACEHOLDER";
                    BinaryFile.Instance.WriteToBinaryFile(FileName, settings);

                    debugSettings = BinaryFile.Instance.ReadFromBinaryFile<DebugSettings>(FileName);
                }

                if (debugSettings != null) {
                    // Null codes are replaced in memory only; the file keeps its null until a save
                    // writes the working copy over it.
                    if (debugSettings.GaCode == null)
                        debugSettings.GaCode = "GA_CODE_PLACEHOLDER";

                    if (debugSettings.MixpanelCode == null)
                        debugSettings.MixpanelCode = "MIXPANEL_TOKEN_PLACEHOLDER";

                    // Backing fields are set directly instead of through setters: a setter would
                    // update the working copy and call ExectuteState while the snapshot still
                    // holds old values, switching ModeState mid-load. No change notification is
                    // raised for these fields here.
                    _isUseGaCode = debugSettings.IsUseGaCode;
                    _gaCode = debugSettings.GaCode;
                    _isUseMixpanelCode = debugSettings.IsUseMixpanelCode;
                    _mixpanelCode = debugSettings.MixpanelCode;
                    _isEnableGaLog = debugSettings.IsEnableGaLog;
                    _isEnableMixpanelLog = debugSettings.IsEnableMixpanelLog;
                    _isEnableDataHubLog = debugSettings.IsEnableDataHubLog;
                    _isCrashMe = debugSettings.IsCrashMe;
                    _isTestUpdate = debugSettings.IsTestUpdate;
                    _isFakeClean = debugSettings.IsFakeClean;
                    _isDebugRemoteConfiguration = debugSettings.IsDebugRemoteConfiguration;
                    isUseFakeMyComputerResults = debugSettings.IsUseFakeMyComputerResults;
                    fakeMyComputerResultsSize = debugSettings.FakeMyComputerResultsSize;
                    isDetailedOutputOnMyComputerClean = debugSettings.IsDetailedOutputOnMyComputerClean;

                    // The operation gets the stored values now; after this it changes only when
                    // SaveDebugModeSettings succeeds.
                    _debugModeOperation.LoadIsUseGaCode = debugSettings.IsUseGaCode;
                    _debugModeOperation.LoadGaCode = debugSettings.GaCode;
                    _debugModeOperation.LoadIsUseMixPanelCode = debugSettings.IsUseMixpanelCode;
                    _debugModeOperation.LoadMixPanelCode = debugSettings.MixpanelCode;
                    _debugModeOperation.LoadIsEnableGaLog = debugSettings.IsEnableGaLog;
                    _debugModeOperation.LoadIsEnableDataHubLog = debugSettings.IsEnableDataHubLog;
                    _debugModeOperation.LoadIsEnableMixpanelLog = debugSettings.IsEnableMixpanelLog;
                    _debugModeOperation.LoadIsCrashMe = debugSettings.IsCrashMe;
                    _debugModeOperation.LoadIsTestUpdate = debugSettings.IsTestUpdate;
                    _debugModeOperation.LoadIsFakeClean = debugSettings.IsFakeClean;
                    _debugModeOperation.LoadIsDebugRemoteConfiguration = debugSettings.IsDebugRemoteConfiguration;
                    _debugModeOperation.LoadIsUseFakeMyComputerResults = debugSettings.IsUseFakeMyComputerResults;
                    _debugModeOperation.LoadFakeMyComputerResultsSize = debugSettings.FakeMyComputerResultsSize;
                    _debugModeOperation.LoadIsDetailedOutputOnMyComputerClean =
                        debugSettings.IsDetailedOutputOnMyComputerClean;

                    _debugSettings.IsUseGaCode = debugSettings.IsUseGaCode;
                    _debugSettings.GaCode = debugSettings.GaCode;
                    _debugSettings.IsUseMixpanelCode = debugSettings.IsUseMixpanelCode;
                    _debugSettings.MixpanelCode = debugSettings.MixpanelCode;
                    _debugSettings.IsEnableGaLog = debugSettings.IsEnableGaLog;
                    _debugSettings.IsEnableDataHubLog = debugSettings.IsEnableDataHubLog;
                    _debugSettings.IsEnableMixpanelLog = debugSettings.IsEnableMixpanelLog;
                    _debugSettings.IsCrashMe = debugSettings.IsCrashMe;
                    _debugSettings.IsTestUpdate = debugSettings.IsTestUpdate;
                    _debugSettings.IsFakeClean = debugSettings.IsFakeClean;
                    _debugSettings.IsDebugRemoteConfiguration = debugSettings.IsDebugRemoteConfiguration;
                    _debugSettings.IsUseFakeMyComputerResults = debugSettings.IsUseFakeMyComputerResults;
                    _debugSettings.FakeMyComputerResultsSize = debugSettings.FakeMyComputerResultsSize;
                    _debugSettings.IsDetailedOutputOnMyComputerClean = debugSettings.IsDetailedOutputOnMyComputerClean;

                    // After this the snapshot equals the working copy, so every Change check
                    // returns false until an edit arrives.
                    _debugSettingsTemp.IsUseGaCode = debugSettings.IsUseGaCode;
                    _debugSettingsTemp.GaCode = debugSettings.GaCode;
                    _debugSettingsTemp.IsUseMixpanelCode = debugSettings.IsUseMixpanelCode;
                    _debugSettingsTemp.MixpanelCode = debugSettings.MixpanelCode;
                    _debugSettingsTemp.IsEnableGaLog = debugSettings.IsEnableGaLog;
                    _debugSettingsTemp.IsEnableDataHubLog = debugSettings.IsEnableDataHubLog;
                    _debugSettingsTemp.IsEnableMixpanelLog = debugSettings.IsEnableMixpanelLog;
                    _debugSettingsTemp.IsCrashMe = debugSettings.IsCrashMe;
                    _debugSettingsTemp.IsTestUpdate = debugSettings.IsTestUpdate;
                    _debugSettingsTemp.IsFakeClean = debugSettings.IsFakeClean;
                    _debugSettingsTemp.IsDebugRemoteConfiguration = debugSettings.IsDebugRemoteConfiguration;
                    _debugSettingsTemp.IsUseFakeMyComputerResults = debugSettings.IsUseFakeMyComputerResults;
                    _debugSettingsTemp.FakeMyComputerResultsSize = debugSettings.FakeMyComputerResultsSize;
                    _debugSettingsTemp.IsDetailedOutputOnMyComputerClean =
                        debugSettings.IsDetailedOutputOnMyComputerClean;
                }
            }
            catch (Exception) {
            }

            // Kept in its own try so a failure while reading settings doesn't stop the scale from
            // being set; an exception here leaves ScalingNumber at its previous value.
            try {
                ScalingNumber = GetScalingNumber();
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// _isInitialize only records that a call happened; the refresh below runs on every call.
        /// </summary>
        public void Initialize() {
            if (!_isInitialize) {
                _isInitialize = true;
            }

            // Going through the setter re-runs ExectuteState; since the value equals
            // userSettings.TotalCleaned, it adds no pending change by itself.
            TotalCleaned = userSettings?.TotalCleaned ?? 0;
            // Tutorial flags go into backing fields so that reading them doesn't write back to the
            // registry; no change notification is raised, so the values are picked up when a view
            // binds.
            _isRegistryTutorial = RegistryHelper.CheckTutorialBoolValue(_uninstallTutorialName);
            _isCompleteUninstallTutorial = RegistryHelper.CheckTutorialBoolValue(_cleanupUninstallTutorialName);
            _isExtensionTutorial = RegistryHelper.CheckTutorialBoolValue(_extensionTutorialName);
            _isPrivacyGuardTutorial = RegistryHelper.CheckTutorialBoolValue(_privacyGuardTutorialName);
            _isAutorunTutorial = RegistryHelper.CheckTutorialBoolValue(_autorunTutorialName);
        }

        /// <summary>
        /// Returns the bound value, which can be an unsaved edit rather than what the file holds.
        /// </summary>
        public string GetGaCode() {
            return GaCode;
        }

        #region 화면 배율 조정

        /// <summary>
        /// Finds the largest 4:3 area, at most 95% of the work area height and shrinking by one
        /// percent per try, that fits inside the work area, then measures it against a 1080 by 720
        /// default and caps the result at 1.
        /// </summary>
        private double GetScalingNumber() {
            double scalingNumber = 1;

            double workPxHeight = 0;
            double workPxWidth = 0;

            double defaultHeight = 720;
            double defaultWidth = 1080;
            double bufferHeight = 1;
            double bufferWidth = 1;

            double startPercentage = 95;

            // startPercentage is used before it is decremented, so the first try is 95%. For
            // positive sizes the height check can't fail, because the height is always a fraction
            // of the work area; only the width keeps the loop going. Example: a 1280 by 1024 area
            // gives widths 1297.07 at 95% and 1283.41 at 94%, both too wide, then 1269.76 at 93%,
            // which fits with a height of 952.32.
            while (true) {
                workPxHeight = SystemParameters.WorkArea.Height;

                workPxHeight = (workPxHeight / 100) * startPercentage;
                workPxWidth = (workPxHeight / 3) * 4;

                startPercentage--;

                if (workPxHeight > SystemParameters.WorkArea.Height) {
                    continue;
                }

                if (workPxWidth > SystemParameters.WorkArea.Width) {
                    continue;
                }

                break;
            }

            // Both lines reduce to workPxHeight / 720 and workPxWidth / 1080, which is the fitted
            // area as a fraction of the default size. Example: a 1000 wide by 700 high work area
            // gives 665 x 886.67 at 95%, so 665 / 720 = 0.924 and 886.67 / 1080 = 0.821.
            bufferHeight = scalingNumber - ((defaultHeight - workPxHeight) / (defaultHeight / 100) / 100);
            bufferWidth = scalingNumber - ((defaultWidth - workPxWidth) / (defaultWidth / 100) / 100);

            // The smaller ratio wins so both dimensions fit. For the 1280 by 1024 case, 952.32 /
            // 720 = 1.323 and 1269.76 / 1080 = 1.176, so 1.176 is chosen and then capped to 1
            // below.
            if (bufferHeight != 1 || bufferWidth != 1) {
                if (bufferHeight < bufferWidth) {
                    scalingNumber = bufferHeight;
                }
                else {
                    scalingNumber = bufferWidth;
                }
            }

            // With this cap the window is only ever shrunk, never enlarged, on work areas larger
            // than the default size.
            if (scalingNumber > 1) {
                scalingNumber = 1;
            }

            return scalingNumber;
        }

        #endregion

        /// <summary>
        /// Normal hides the confirm button and labels cancel CLOSE; both save states show the
        /// confirm button with a label saying whether a restart follows. Any other value leaves the
        /// labels as they were.
        /// </summary>
        private void SetModeState(DebugModeState debugModeState) {
            switch (debugModeState) {
                case DebugModeState.Normal:
                    ButtonConfirm = "";
                    ButtonConfirmVisibility = false;
                    ButtonCacel = "CLOSE";
                    break;
                case DebugModeState.SaveChange:
                    ButtonConfirm = "Save";
                    ButtonConfirmVisibility = true;
                    ButtonCacel = "Cancel";
                    break;
                case DebugModeState.SaveChangeAndRestart:
                    ButtonConfirm = "Save & Restart";
                    ButtonConfirmVisibility = true;
                    ButtonCacel = "Cancel";
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Persists TotalCleaned and the working copy, then makes the snapshot and the operation
        /// match it. The whole body sits in one try whose exceptions are swallowed, so a failing
        /// step skips every step after it.
        /// </summary>
        private void SaveDebugModeSettings(bool isRestart = false) {
            try {
                if (userSettings != null) {
                    userSettings.TotalCleaned = TotalCleaned;
                    userSettings.Save(true);
                }

                BinaryFile.Instance.WriteToBinaryFile<DebugSettings>(FileName, _debugSettings);

                // Refreshing the snapshot makes every DebugSettings comparison equal, so after the
                // ExectuteState call below only a TotalCleaned mismatch can keep a save state.
                _debugSettingsTemp.IsUseGaCode = _debugSettings.IsUseGaCode;
                _debugSettingsTemp.GaCode = _debugSettings.GaCode;
                _debugSettingsTemp.IsUseMixpanelCode = _debugSettings.IsUseMixpanelCode;
                _debugSettingsTemp.MixpanelCode = _debugSettings.MixpanelCode;
                _debugSettingsTemp.IsEnableGaLog = _debugSettings.IsEnableGaLog;
                _debugSettingsTemp.IsEnableDataHubLog = _debugSettings.IsEnableDataHubLog;
                _debugSettingsTemp.IsEnableMixpanelLog = _debugSettings.IsEnableMixpanelLog;
                _debugSettingsTemp.IsCrashMe = _debugSettings.IsCrashMe;
                _debugSettingsTemp.IsTestUpdate = _debugSettings.IsTestUpdate;
                _debugSettingsTemp.IsFakeClean = _debugSettings.IsFakeClean;
                _debugSettingsTemp.IsDebugRemoteConfiguration = _debugSettings.IsDebugRemoteConfiguration;
                _debugSettingsTemp.IsUseFakeMyComputerResults = _debugSettings.IsUseFakeMyComputerResults;
                _debugSettingsTemp.FakeMyComputerResultsSize = _debugSettings.FakeMyComputerResultsSize;
                _debugSettingsTemp.IsDetailedOutputOnMyComputerClean = _debugSettings.IsDetailedOutputOnMyComputerClean;

                _debugModeOperation.LoadIsUseGaCode = _debugSettings.IsUseGaCode;
                _debugModeOperation.LoadGaCode = _debugSettings.GaCode;
                _debugModeOperation.LoadIsUseMixPanelCode = _debugSettings.IsUseMixpanelCode;
                _debugModeOperation.LoadMixPanelCode = _debugSettings.MixpanelCode;
                _debugModeOperation.LoadIsEnableGaLog = _debugSettings.IsEnableGaLog;
                _debugModeOperation.LoadIsEnableDataHubLog = _debugSettings.IsEnableDataHubLog;
                _debugModeOperation.LoadIsEnableMixpanelLog = _debugSettings.IsEnableMixpanelLog;
                _debugModeOperation.LoadIsCrashMe = _debugSettings.IsCrashMe;
                _debugModeOperation.LoadIsTestUpdate = _debugSettings.IsTestUpdate;
                _debugModeOperation.LoadIsFakeClean = _debugSettings.IsFakeClean;
                _debugModeOperation.LoadIsDebugRemoteConfiguration = _debugSettings.IsDebugRemoteConfiguration;
                _debugModeOperation.LoadIsUseFakeMyComputerResults = _debugSettings.IsUseFakeMyComputerResults;
                _debugModeOperation.LoadFakeMyComputerResultsSize = _debugSettings.FakeMyComputerResultsSize;
                _debugModeOperation.LoadIsDetailedOutputOnMyComputerClean =
                    _debugSettings.IsDetailedOutputOnMyComputerClean;

                ExectuteState();

                // Restart is reached only after the file, the snapshot and the operation are all
                // updated; if any of those throws, there is no restart.
                if (isRestart) {
                    Restart();
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Goes through the public setters so each restored value raises its change notification
        /// and re-runs ExectuteState. Intermediate calls can show a save state, but once every
        /// value matches the snapshot again the state ends at Normal. Registry tutorial flags
        /// aren't restored.
        /// </summary>
        private void CancelebugModeSettings() {
            IsUseGaCode = _debugSettingsTemp.IsUseGaCode;
            GaCode = _debugSettingsTemp.GaCode;
            IsUseMixpanelCode = _debugSettingsTemp.IsUseMixpanelCode;
            MixpanelCode = _debugSettingsTemp.MixpanelCode;
            IsEnableGaLog = _debugSettingsTemp.IsEnableGaLog;
            IsEnableMixpanelLog = _debugSettingsTemp.IsEnableMixpanelLog;
            IsEnableDataHubLog = _debugSettingsTemp.IsEnableDataHubLog;
            IsCrashMe = _debugSettingsTemp.IsCrashMe;
            IsTestUpdate = _debugSettingsTemp.IsTestUpdate;
            IsFakeClean = _debugSettingsTemp.IsFakeClean;
            IsDebugRemoteConfiguration = _debugSettingsTemp.IsDebugRemoteConfiguration;
            IsUseFakeMyComputerResults = _debugSettingsTemp.IsUseFakeMyComputerResults;
            FakeMyComputerResultsSize = _debugSettingsTemp.FakeMyComputerResultsSize;
            IsDetailedOutputOnMyComputerClean = _debugSettingsTemp.IsDetailedOutputOnMyComputerClean;
            TotalCleaned = userSettings?.TotalCleaned ?? 0;
        }

        /// <summary>
        /// In Normal this button reads CLOSE and closes the window; in either save state it only
        /// reverts edits and keeps the window open.
        /// </summary>
        private void CacelCommand(object obj) {
            switch (ModeState) {
                case DebugModeState.Normal:
                    _window?.Close();
                    break;
                case DebugModeState.SaveChange:
                    CancelebugModeSettings();
                    break;
                case DebugModeState.SaveChangeAndRestart:
                    CancelebugModeSettings();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Constructing a StreamReader throws when the path can't be opened, and nothing here
        /// catches it, so the exception leaves the command. The dispose warning is suppressed
        /// because the reader is never used.
        /// </summary>
        private void CrashMeCommand(object obj) {
#pragma warning disable CA2000 // Dispose objects before losing scope
            StreamReader stream = new StreamReader(@"Z:\oiaho#ikg$av#ifnlsrfv");
#pragma warning restore CA2000 // Dispose objects before losing scope
        }

        private void ShowCleanWindows(object obj) {
            FakeCallWindows.Current.ShowCleanWindows(null);
        }

        /// <summary>
        /// Forces SaveChangeAndRestart directly rather than through ExectuteState, because the
        /// reset leaves no DebugSettings difference to detect. The next setter that calls
        /// ExectuteState recomputes the state and can drop it back to Normal. If resolving the
        /// operation throws, the state is left unchanged.
        /// </summary>
        private void ResetStoreValue(object obj) {
            try {
                var hideDebugModeOperation = _container.Resolve<IHideDebugModeOperation>();

                if (hideDebugModeOperation != null) {
                    hideDebugModeOperation.ResetStoreValue();
                }

                ModeState = DebugModeState.SaveChangeAndRestart;
            }
            catch (Exception exception) {
                Console.WriteLine(exception);
            }
        }

        private void ShowAgentWindows(object obj) {
            string arg = "1007";
            RunSecureEraseDropAgent(arg);
        }

        /// <summary>
        /// Launches the reminder executable six times, once for each window number from 5 through
        /// 10, all with origin 0; none of the launches waits for the program it started.
        /// </summary>
        private void ShowReminderWindows(object obj) {
            string arg = "--reminderwindow:5 --origin:0";
            RunReminderSystem(arg);

            arg = "--reminderwindow:6 --origin:0";
            RunReminderSystem(arg);

            arg = "--reminderwindow:7 --origin:0";
            RunReminderSystem(arg);

            arg = "--reminderwindow:8 --origin:0";
            RunReminderSystem(arg);

            arg = "--reminderwindow:9 --origin:0";
            RunReminderSystem(arg);

            arg = "--reminderwindow:10 --origin:0";
            RunReminderSystem(arg);
        }

        /// <summary>
        /// The executable is looked up next to this assembly, not in the current directory; Dispose
        /// only releases the Process object and leaves the started program running.
        /// </summary>
        private void RunReminderSystem(string arg) {
            var assemblyLocation = Assembly.GetExecutingAssembly().Location;

            Process proc = new Process { StartInfo = { FileName = Path.GetDirectoryName(assemblyLocation) + @"/Alvario.ReminderWindow.exe", WorkingDirectory = Path.GetDirectoryName(assemblyLocation), Arguments = arg } };
            proc.Start();
            proc.Dispose();
        }

        /// <summary>
        /// Same launch pattern as RunReminderSystem, for a different executable in this assembly's
        /// folder.
        /// </summary>
        private void RunSecureEraseDropAgent(string arg) {
            var assemblyLocation = Assembly.GetExecutingAssembly().Location;

            Process proc = new Process { StartInfo = { FileName = Path.GetDirectoryName(assemblyLocation) + @"/Alvario.DNC.Windows.exe", WorkingDirectory = Path.GetDirectoryName(assemblyLocation), Arguments = arg } };
            proc.Start();
            proc.Dispose();
        }

        private void ShowDialogWindows(object obj) {

            FakeCallWindows.Current.ShowDialogWindows(null);
        }

        /// <summary>
        /// Saving keeps the window open. In Normal, where the confirm button is hidden, the command
        /// just closes the window.
        /// </summary>
        private void ConfirmCommand(object obj) {
            switch (ModeState) {
                case DebugModeState.Normal:
                    _window?.Close();
                    break;
                case DebugModeState.SaveChange:
                    SaveDebugModeSettings();
                    break;
                case DebugModeState.SaveChangeAndRestart:
                    SaveDebugModeSettings(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each Change method compares the working copy with the snapshot, so setting a value back
        /// to its saved value clears that pending change again.
        /// </summary>
        private bool ChangeUseGaCode() {
            return _debugSettings.IsUseGaCode != _debugSettingsTemp.IsUseGaCode;
        }

        /// <summary>
        /// String inequality compares contents, so two equal strings, or two nulls, count as
        /// unchanged.
        /// </summary>
        private bool ChangeGaCode() {
            return _debugSettings.GaCode != _debugSettingsTemp.GaCode;
        }

        private bool ChangeEnableGaLog() {
            return _debugSettings.IsEnableGaLog != _debugSettingsTemp.IsEnableGaLog;
        }

        private bool ChangeIsCrashMe() {
            return _debugSettings.IsCrashMe != _debugSettingsTemp.IsCrashMe;
        }

        private bool ChangeIsTestUpdate() {
            return _debugSettings.IsTestUpdate != _debugSettingsTemp.IsTestUpdate;
        }

        private bool ChangeIsDebugRemoteConfiguration() {
            return _debugSettings.IsDebugRemoteConfiguration != _debugSettingsTemp.IsDebugRemoteConfiguration;
        }

        private bool ChangeIsFakeClean() {
            return _debugSettings.IsFakeClean != _debugSettingsTemp.IsFakeClean;
        }

        private bool ChangeIsUseMixpanelCode() {
            return _debugSettings.IsUseMixpanelCode != _debugSettingsTemp.IsUseMixpanelCode;
        }

        private bool ChangeMixpanelCode() {
            return _debugSettings.MixpanelCode != _debugSettingsTemp.MixpanelCode;
        }

        private bool ChangeIsEnableMixpanelLog() {
            return _debugSettings.IsEnableMixpanelLog != _debugSettingsTemp.IsEnableMixpanelLog;
        }

        private bool ChangeIsEnableDataHubLog() {
            return _debugSettings.IsEnableDataHubLog != _debugSettingsTemp.IsEnableDataHubLog;
        }

        /// <summary>
        /// Compared with the stored user setting instead of the snapshot, because TotalCleaned
        /// isn't part of DebugSettings.
        /// </summary>
        private bool ChangeTotalCleaned() {
            return TotalCleaned != (userSettings?.TotalCleaned ?? 0);
        }

        /// <summary>
        /// Either the size or the flag differing counts as one change.
        /// </summary>
        private bool ChangedFakeMyComputerResults() {
            return _debugSettings.FakeMyComputerResultsSize != _debugSettingsTemp.FakeMyComputerResultsSize ||
                   _debugSettings.IsUseFakeMyComputerResults != _debugSettingsTemp.IsUseFakeMyComputerResults;
        }

        private bool ChangedIsDetailedOutputOnMyComputerClean() {
            return _debugSettings.IsDetailedOutputOnMyComputerClean !=
                   _debugSettingsTemp.IsDetailedOutputOnMyComputerClean;
        }

        /// <summary>
        /// Two tiers: the first set asks only for Save, and the second overrides it with Save &amp;
        /// Restart. A GaCode or MixpanelCode edit needs a restart only while its use flag is on.
        /// Example: changing only IsEnableGaLog gives SaveChange; changing GaCode while IsUseGaCode
        /// is false gives SaveChange, and with it true gives SaveChangeAndRestart; with no
        /// differences the state is Normal.
        /// </summary>
        private void ExectuteState() {
            var debugModeState = DebugModeState.Normal;

            if (ChangeGaCode() || ChangeEnableGaLog() || ChangeIsCrashMe() || ChangeIsTestUpdate() ||
                ChangeIsEnableMixpanelLog() || ChangeIsEnableDataHubLog() || ChangeMixpanelCode() ||
                ChangeTotalCleaned() || ChangedFakeMyComputerResults() ||
                ChangedIsDetailedOutputOnMyComputerClean()) {
                debugModeState = DebugModeState.SaveChange;
            }

            if (ChangeUseGaCode() || (IsUseGaCode == true && ChangeGaCode()) || ChangeIsUseMixpanelCode() ||
                ChangeIsFakeClean() || ChangeIsDebugRemoteConfiguration() ||
                (IsUseMixpanelCode == true && ChangeMixpanelCode())) {
                debugModeState = DebugModeState.SaveChangeAndRestart;
            }

            ModeState = debugModeState;
        }

        /// <summary>
        /// Looks in the current working directory, not this assembly's folder. When the executable
        /// is missing, nothing happens and the app keeps running with the settings already saved.
        /// </summary>
        private void Restart() {
            string url = Directory.GetCurrentDirectory() + @"/alvario.auto.exe";

            if (File.Exists(url)) {
                Process proc = new Process
                {
                    StartInfo =
                    {
                        FileName = url,
                        WorkingDirectory = Directory.GetCurrentDirectory(),
                        Arguments = "-debug"
                    }
                };

                proc.Start();

                // Shutdown comes only after the new process has started; if Start throws, the
                // shutdown is skipped and SaveDebugModeSettings catches the exception.
                System.Windows.Application.Current.Shutdown();
            }
        }
    }
}
