/*
 * Provides the view model for a plain button, which adds no properties of its own and only
 * resolves its icon from a LabXButton request. Derived view models can supply their own descriptor
 * through the protected constructor and fill it with RegisterButtonPropertyMapping.
 */
using System;
using System.ComponentModel;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.Gui
{
    public class LabXButtonViewModel : LabXButtonBaseViewModel
    {
        private static readonly ITypeDescriptor<LabXButtonViewModel> TypeDescriptor;

        static LabXButtonViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<LabXButtonViewModel>();
            RegisterButtonPropertyMapping(TypeDescriptor);
        }

        /// <summary>
        /// Meant to be called from static constructors with a descriptor of this type or a derived
        /// one; it adds only the button-base mappings.
        /// </summary>
        protected static void RegisterButtonPropertyMapping<TViewModel>(ITypeDescriptor<TViewModel> descriptor)
            where TViewModel : LabXButtonViewModel
        {
            RegisterButtonBasePropertyMapping(descriptor);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXButtonViewModel" /> class.
        /// </summary>
        /// <param name="index">The index assigned to the button.</param>
        /// <param name="buttonGroup">The button group to which this button is assigned, i.e. a toolbar.</param>
        public LabXButtonViewModel(int index, ButtonGroup buttonGroup)
            : base(TypeDescriptor, index, buttonGroup)
        {
        }

        /// <summary>
        /// Lets a derived class pass its own descriptor instead of the one built for this class.
        /// </summary>
        protected LabXButtonViewModel(ITypeDescriptor typeDescriptor, int index, ButtonGroup buttonGroup)
            : base(typeDescriptor, index, buttonGroup)
        {
        }

        /// <inheritdoc/>
        protected override string GetIconName(LabXButtonBase request)
        {
            // A null request reaches the check below; a request of another type fails at the cast
            // with InvalidCastException.
            var requestButton = (LabXButton)request;
            if (requestButton == null)
            {
                throw new ArgumentException("GetIconName called with request type other than LabXButton.");
            }

            return GetStandardIconName(requestButton.Icon);
        }
    }
}
