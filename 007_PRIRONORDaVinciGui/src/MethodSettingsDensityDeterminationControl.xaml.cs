/*
 * Control type with only an empty constructor, inheriting everything from UserControl.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    public class MethodSettingsDensityDeterminationControl : UserControl
    {
        public MethodSettingsDensityDeterminationControl()
        {
        }
    }
}
