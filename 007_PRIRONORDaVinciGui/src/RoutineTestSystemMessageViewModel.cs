/*
 * Shows a system message about a routine test, passing its own type descriptor and the message,
 * detail action and dispatcher straight to the shared system-message base, and narrowing which
 * parts of the display are refreshed when a message property changes.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestSystemMessageViewModel : SystemMessageViewModel
    {
        private static readonly ITypeDescriptor<RoutineTestSystemMessageViewModel> TypeDescriptor =
            GetTypeDescriptor<RoutineTestSystemMessageViewModel>();

        public RoutineTestSystemMessageViewModel(SystemMessage                                       message,
                                                 Action<SystemMessage>                               showDetailAction,
                                                 Spectra.XamlBridge.Framework.View.Dispatcher dispatcher)
        : base(TypeDescriptor, message, showDetailAction, dispatcher) {}

        /// <summary>
        /// Maps a changed property name to the least refresh: due-date changes redraw only the
        /// title, a severity change redraws only the icon, and any other name, including one not
        /// listed, redraws both.
        /// </summary>
        protected override void Update(string updatedPropertyName)
        {
            switch (updatedPropertyName)
            {
                case "TestDueDateDifference":
                case "IsTestDue":
                    UpdateTitle();
                    break;
                case "Severity":
                    UpdateIcon();
                    break;
                default:
                    UpdateTitle();
                    UpdateIcon();
                    break;
            }
        }
    }
}
