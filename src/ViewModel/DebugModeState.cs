namespace Alvario.Modules.DebugMode.ViewModel
{
    public enum DebugModeState
    {
        /// <summary>
        /// Trạng thái bình thường
        /// </summary>
        Normal,
        /// <summary>
        /// Lưu thay đổi (thường là save setting)
        /// </summary>
        SaveChange,
        /// <summary>
        /// Lưu thay đổi và khởi động lại ứng dụng
        /// </summary>
        SaveChangeAndRestart,
    }
}
