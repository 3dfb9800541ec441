/*
 * Input box view model that displays a message. Each update copies the request's message text into
 * ValueString, using an empty string for null. It then rebuilds MessageLines by splitting the same
 * text into line view models and flags the final line. Clear and Dispose both empty the lines
 * before delegating to the base class. Dispose also detaches the collection from the property
 * before disposing it.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// LabXMessageInputBoxViewModel .
    /// </summary>
    public class LabXMessageInputBoxViewModel : LabXInputBoxViewModel
    {
        #region Static Members

        private static readonly ITypeDescriptor<LabXMessageInputBoxViewModel> TypeDescriptor;

        #endregion

        private string _valueString;
        private bool _disposed;

        #region Constructor

        static LabXMessageInputBoxViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXMessageInputBoxViewModel>();
            // Maps the shared input-box properties first, then ValueString as read/write and
            // MessageLines as read-only.
            RegisterInputBoxPropertyMapping(TypeDescriptor);
            TypeDescriptor.MapProperty(
                "ValueString",
                model => model.ValueString,
                (model, s) => model.ValueString = s);
            TypeDescriptor.MapProperty(
                "MessageLines",
                model => model.MessageLines);
        }

        public LabXMessageInputBoxViewModel(int index)
            : base(TypeDescriptor, index, false)
        {
            MessageLines = new ObservableCollection<LabXMessageLineViewModel>();
        }

        #endregion

        public string ValueString
        {
            get
            {
                return _valueString;
            }
            set
            {
                if (value != _valueString)
                {
                    _valueString = value;
                    OnPropertyChanged("ValueString");
                }
            }
        }

        public ObservableCollection<LabXMessageLineViewModel> MessageLines { get; private set; }

        public override void Clear()
        {
            MessageLines.Clear(true);
            base.Clear();
        }

        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            base.InternalUpdate(request, width);
            // The cast assumes the request is a LabXMessageInputBox; any other request type throws
            // InvalidCastException here, after the base update has already run.
            LabXMessageInputBox messageInputBox = (LabXMessageInputBox)request;
            ValueString = messageInputBox.Message ?? string.Empty;
            // Lines from the previous update are removed so they are not mixed with the new ones.
            MessageLines.Clear(true);
            // The raw Message is used rather than ValueString. A null or empty message therefore
            // yields no lines, and lastLine below is null.
            string labXMessage = messageInputBox.Message;
            LabXMessageLineViewModel.CreateFromLabXMessage(labXMessage).DoForEach(
                x => MessageLines.Add(x));
            // Example: "a\r\nb" produces two lines, and only the line for "b" gets IsLastLine set
            // to true.
            LabXMessageLineViewModel lastLine = MessageLines.LastOrDefault();
            if (lastLine != null)
            {
                lastLine.IsLastLine = true;
            }
        }

        #region IDisposable Implementation

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // dispose
                MessageLines.Clear(true);
                // The property is set to null before the collection is disposed, so later reads of
                // MessageLines see null rather than a disposed collection.
                var collection = MessageLines;
                MessageLines = null;
                collection.Dispose();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
