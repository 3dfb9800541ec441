/*
 * Shows a system message using only the base view model's behaviour.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class CalibrationSystemMessageViewModel : SystemMessageViewModel
    {
        private static readonly ITypeDescriptor<CalibrationSystemMessageViewModel> TypeDescriptor = GetTypeDescriptor<CalibrationSystemMessageViewModel>();

        public CalibrationSystemMessageViewModel( SystemMessage message, Action<SystemMessage> showDetailAction, Dispatcher dispatcher )
            : base( TypeDescriptor, message, showDetailAction, dispatcher )
        {
        }

        /// <summary>
        /// Left empty, so the description keeps the text copied in the base constructor. Only the
        /// base class's UpdateIcon call reacts to message changes.
        /// </summary>
        protected override void Update( String updatedPropertyName )
        {
        }
    }
}
