/*
 * Plain serializable container of debug switches, log toggles and analytics codes; it has no
 * logic, and every member starts as false, zero or null.
 */
using System;
using System.ComponentModel;
namespace Alvario.Modules.DebugMode.ViewModel
{
    [Serializable]
    public class DebugSettings
    {
        public DebugSettings()
        {
        }

        /// <summary>
        /// DefaultValue is only metadata and assigns nothing, so GaCode starts as null until set;
        /// the same holds for MixpanelCode below.
        /// </summary>
        [DefaultValue("YOUR_GA_TRACKING_ID")]
        public string GaCode { get; set; }
        public bool IsUseGaCode { get; set; }

        public bool IsEnableMixpanelLog { get; set; }
        public bool IsEnableGaLog { get; set; }
        public bool IsEnableDataHubLog { get; set; }

        [DefaultValue("YOUR_MIXPANEL_TOKEN")]
        public string MixpanelCode { get; set; }
        public bool IsUseMixpanelCode { get; set; }

        public bool IsCrashMe { get; set; }
        public bool IsTestUpdate { get; set; }
        public bool IsFakeClean { get; set; }
        public bool IsUseFakeMyComputerResults { get; set; }
        public long FakeMyComputerResultsSize { get; set; }
        public bool IsDebugRemoteConfiguration;

        public bool IsDetailedOutputOnMyComputerClean { get; set; }
    }


}
