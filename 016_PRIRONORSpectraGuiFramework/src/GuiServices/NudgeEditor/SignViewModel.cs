using System;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// Class for implementing a sign element in the number.
    /// </summary>
    /// <remarks>
    /// It's not meant to be clickable in the GUI.
    /// </remarks>
    public class SignViewModel : NumberElementViewModel
    {
        private static readonly ITypeDescriptor<SignViewModel> TypeDescriptor = GetTypeDescriptor<SignViewModel>();
        private readonly IQuickEditNumberViewModel _number;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the SignViewModel class.
        /// </summary>
        public SignViewModel(IQuickEditNumberViewModel number)
            : this(TypeDescriptor, number)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SignViewModel class.
        /// </summary>
        public SignViewModel(ITypeDescriptor typeDescriptor, IQuickEditNumberViewModel number)
            : base(typeDescriptor)
        {
            _number = number;
            // The subscription is removed in Dispose; the owning view model disposes its elements
            // so this link does not outlive it.
            _number.ValueChanged += OnValueChanged;
        }

        /// <summary>
        /// Gets the string representation of the sign.
        /// </summary>
        public string SignString
        {
            // Zero is shown as "+". The sign only reflects the value; it is not an editable
            // element.
            get { return _number.Value >= 0 ? "+" : "-"; }
        }

        private void OnValueChanged(object sender, EventArgs args)
        {
            // The sign string is recomputed whenever the number value changes.
            OnPropertyChanged("SignString");
        }

        /// <summary>
        /// Cleansup the managed and unmanaged state held by the class.
        /// </summary>
        /// <param name="disposing">Indication from the finalizer or Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _number.ValueChanged -= OnValueChanged;
            }

            base.Dispose(disposing);
            _disposed = true;
        }
    }
}
