/*
 * Gives test-weight system messages their own view-model type: it passes the message, the detail
 * action and the dispatcher to the base class together with its own type descriptor.
 */
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System;

namespace PRIRONOR.DaVinci.Gui
{
    public class TestWeightSystemMessageViewModel : SystemMessageViewModel
    {
        public TestWeightSystemMessageViewModel(SystemMessage message, Action<SystemMessage> showDetailAction, Dispatcher dispatcher)
            : base(TypeDescriptor, message, showDetailAction, dispatcher)
        {
        }

        /// <summary>
        /// The override is empty, so property updates reported to this view-model change no state
        /// here.
        /// </summary>
        protected override void Update(string updatedPropertyName)
        {
        }

        private static readonly ITypeDescriptor<TestWeightSystemMessageViewModel> TypeDescriptor = GetTypeDescriptor<TestWeightSystemMessageViewModel>();
    }
}
