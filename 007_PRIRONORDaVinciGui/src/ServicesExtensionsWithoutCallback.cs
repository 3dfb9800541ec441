using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The standalone message boxes of <see cref="ServicesExtensions"/> for callers that do not
    /// need the answer (no result callback).
    /// </summary>
    public static class ServicesExtensionsWithoutCallback
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IMessageBoxGuiService instead")]
        public static void ShowSmallMessageBoxStandalone(this NavigatableViewModel navigatableViewModel, string title,
            MessageBoxIcon icon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content)
        {
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowSmallMessageBox(title, icon, primaryWorkaction, workactions, content, workaction => { });
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IMessageBoxGuiService instead")]
        public static void ShowExtraSmallMessageBoxStandalone(this NavigatableViewModel navigatableViewModel, string title,
            MessageBoxIcon icon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, string content)
        {
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(title, icon, primaryWorkaction, workactions, content, workaction => { });
        }
    }
}
