/*
 * Holds one changed field with its old and new value as strings that are set once and then only
 * read, mapped for binding in the static constructor.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class AuditTrailParameterViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<AuditTrailParameterViewModel> TypeDescriptor;

        static AuditTrailParameterViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<AuditTrailParameterViewModel>();
            TypeDescriptor.MapProperty("FieldName", vm => vm.FieldName);
            TypeDescriptor.MapProperty("OldValue", vm => vm.OldValue);
            TypeDescriptor.MapProperty("NewValue", vm => vm.NewValue);
        }

        /// <summary>
        /// The old and new values get the not-available check, but the field name is stored as
        /// given. No property ever changes after construction, so no change notices are raised.
        /// </summary>
        public AuditTrailParameterViewModel(string fieldName, string oldValue, string newValue)
            : base(TypeDescriptor)
        {
            FieldName = fieldName;
            OldValue = GlobalStrings.GetNotAvailableCheckedString(oldValue);
            NewValue = GlobalStrings.GetNotAvailableCheckedString(newValue);
        }

        public string FieldName { get; private set; }

        public string OldValue { get; private set; }

        public string NewValue { get; private set; }
    }
}
