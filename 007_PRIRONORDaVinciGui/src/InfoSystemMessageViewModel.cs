using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The system message view model for the info system message.
    /// </summary>
    public class InfoSystemMessageViewModel : SystemMessageViewModel
    {
        private static readonly ITypeDescriptor<InfoSystemMessageViewModel> TypeDescriptor = GetTypeDescriptor<InfoSystemMessageViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoSystemMessageViewModel"/> class.
        /// </summary>
        /// <param name="message">The system message.</param>
        /// <param name="showDetailAction">The action to show a detail message view.</param>
        /// <param name="dispatcher">The dispatcher to queue actions for the GUI thread.</param>
        public InfoSystemMessageViewModel(SystemMessage message, System.Action<SystemMessage> showDetailAction, Dispatcher dispatcher)
            : base(TypeDescriptor, message, showDetailAction, dispatcher)
        {
        }

        /// <summary>
        /// Method that is called after a property has changed in the system message. The properties need to be updated handled manually.
        /// </summary>
        /// <param name="updatedPropertyName">The name of the updated property or null/empty to update all properties.</param>
        protected override void Update(string updatedPropertyName)
        {
             // No updated needed for the info system message, because the title and the icon will not be changed after creation.
        }
    }
}
