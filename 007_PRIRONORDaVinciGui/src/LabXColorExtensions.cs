using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Maps the LabX protocol colors to the GUI colors of <see cref="LabXSpectraColor" />.
    /// A screen color without a LabX GUI color (Default, Orange, Gray) gives the caller's default.
    /// </summary>
    public static class LabXColorExtensions
    {
        public static Color ConvertToForegroundColor(this ScreenColor screenColor, Color defaultColor)
        {
            switch (screenColor)
            {
                case ScreenColor.Yellow:
                    return LabXSpectraColor.Foreground.Yellow;
                case ScreenColor.Red:
                    return LabXSpectraColor.Foreground.Red;
                case ScreenColor.Green:
                    return LabXSpectraColor.Foreground.Green;
                case ScreenColor.Blue:
                    return LabXSpectraColor.Foreground.Blue;
                case ScreenColor.White:
                    return LabXSpectraColor.Foreground.White;
                case ScreenColor.Black:
                    return LabXSpectraColor.Foreground.Black;
                default:
                    return defaultColor;
            }
        }

        public static Color ConvertToBackgroundColor(this ScreenColor screenColor, Color defaultColor)
        {
            switch (screenColor)
            {
                case ScreenColor.Yellow:
                    return LabXSpectraColor.Background.Yellow;
                case ScreenColor.Red:
                    return LabXSpectraColor.Background.Red;
                case ScreenColor.Green:
                    return LabXSpectraColor.Background.Green;
                case ScreenColor.Blue:
                    return LabXSpectraColor.Background.Blue;
                case ScreenColor.White:
                    return LabXSpectraColor.Background.White;
                case ScreenColor.Black:
                    return LabXSpectraColor.Background.Black;
                default:
                    return defaultColor;
            }
        }

        public static Color ConvertToColor(this RpcColor rpcColor)
        {
            return rpcColor == null
                ? Color.Transparent
                : new Color(rpcColor.AValue, rpcColor.RValue, rpcColor.GValue, rpcColor.BValue);
        }
    }
}
