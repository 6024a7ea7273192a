/*
 * Three debug mode states: enabled and visible, enabled but hidden, or disabled.
 */
namespace Alvario.Modules.DebugMode
{
    public enum DebugModeStatus
    {
        EnableVisible,
        EnableHidden,
        Disable,
    }
}
