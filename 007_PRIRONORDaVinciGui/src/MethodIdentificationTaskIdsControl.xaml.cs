/*
 * User control type with an empty constructor; all behavior comes from UserControl.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class MethodIdentificationTaskIdsControl : UserControl
    {
        public MethodIdentificationTaskIdsControl()
        {
        }
    }
}
