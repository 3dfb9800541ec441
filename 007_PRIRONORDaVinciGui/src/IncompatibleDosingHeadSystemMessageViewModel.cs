using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The system message view model for the incompatible dosing head system message.
    /// </summary>
    public class IncompatibleDosingHeadSystemMessageViewModel : SystemMessageViewModel
    {
        /// <summary>
        /// Each message type has its own descriptor, which is passed to the base class in the
        /// constructor.
        /// </summary>
        private static readonly ITypeDescriptor<IncompatibleDosingHeadSystemMessageViewModel> TypeDescriptor = GetTypeDescriptor<IncompatibleDosingHeadSystemMessageViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="IncompatibleDosingHeadSystemMessageViewModel"/> class.
        /// </summary>
        /// <param name="message">The system message.</param>
        /// <param name="showDetailAction">The action to show a detail message view.</param>
        /// <param name="dispatcher">The dispatcher to queue actions for the GUI thread.</param>
        public IncompatibleDosingHeadSystemMessageViewModel(SystemMessage message, System.Action<SystemMessage> showDetailAction, Dispatcher dispatcher)
            : base(TypeDescriptor, message, showDetailAction, dispatcher)
        {
        }

        /// <summary>
        /// Method that is called after a property has changed in the system message. The properties need to be updated handled manually.
        /// </summary>
        /// <param name="updatedPropertyName">The name of the updated property or null/empty to update all properties.</param>
        protected override void Update(string updatedPropertyName)
        {
            // Title and icon are refreshed on every notification, whatever the property name. Null
            // or empty names and unrelated names all lead to the same full refresh of these two
            // values.
            UpdateTitle();
            UpdateIcon();
        }
    }
}
