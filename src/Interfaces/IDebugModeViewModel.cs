using Alvario.Infrastructure.Interfaces;

namespace Alvario.Modules.DebugMode.Interfaces
{
    internal interface IDebugModeViewModel : IViewModel
    {
        /// <summary>
        /// Hiển thị DebugModeView
        /// </summary>
        void Show();
        /// <summary>
        /// Tải cài đặt của DebugMode
        /// </summary>
        void LoadDebugModeSettings();
    }
}
