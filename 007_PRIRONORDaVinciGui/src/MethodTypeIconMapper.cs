/*
 * Turns a method type into the path of its content-button icon in two steps. First a switch picks
 * an icon base name for the type. Then PathProvider builds the final path from that name and the
 * requested icon state.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.Gui
{
    public static class MethodTypeIconMapper
    {
        /// <summary>
        /// Static and stateless, so it can be called from any view. Each listed MethodType has its
        /// own name. Any value not listed, including enum values added later, gets the placeholder
        /// icon.
        /// </summary>
        public static string GetIconPath(MethodType methodType, IconState iconState)
        {
            string iconName;
            switch (methodType)
            {
                case MethodType.GeneralWeighing:
                    iconName = "weighing_contentbtn_re";
                    break;
                case MethodType.SimpleFormulation:
                    iconName = "formulation_contentbtn_re";
                    break;
                case MethodType.PieceCounting:
                    iconName = "piececounting_contentbtn_re";
                    break;
                case MethodType.IntervalWeighing:
                    iconName = "interval_weighing_contentbtn_re";
                    break;
                case MethodType.Titration:
                    iconName = "titration_contentbtn_re";
                    break;
                case MethodType.DensityDetermination:
                    iconName = "density_contentbtn_re";
                    break;
                case MethodType.AutomatedDosing:
                    iconName = "dosing_contentbtn_re";
                    break;
                case MethodType.Solution:
                    iconName = "solution_contentbtn_re";
                    break;
                case MethodType.Sqc:
                    iconName = "sqc_contentbtn_re";
                    break;
                default:
                    iconName = "placeholder_contentbtn_re";
                    break;
            }

            // The icon state is used only here. The same base name can resolve to different files,
            // one per state.
            return PathProvider.GetIconPath(iconName, iconState);
        }
    }
}
