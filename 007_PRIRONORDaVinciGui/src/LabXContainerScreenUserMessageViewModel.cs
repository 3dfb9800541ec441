/*
 * Holds the text of a user message on a container screen and reports the single vertical scroll
 * area it occupies. Update takes the message text and falls back to the caption, and Clear empties
 * it. Setting Message notifies bindings only on a change.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// ViewModel for a user message and possibly several buttons.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Container screens are not expected to be disposed.")]
    public class LabXContainerScreenUserMessageViewModel : NotifyPropertyChangedBase, IScrollAreasProvider
    {
        private static readonly ITypeDescriptor<LabXContainerScreenUserMessageViewModel> TypeDescriptor;

        private string _message;

        static LabXContainerScreenUserMessageViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXContainerScreenUserMessageViewModel>();

            TypeDescriptor.MapProperty<string>("Message", model => model.Message);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXContainerScreenUserMessageViewModel" /> class.
        /// </summary>
        /// <param name="scrollAreaName">The name of the user message.</param>
        public LabXContainerScreenUserMessageViewModel(string scrollAreaName)
            : base(TypeDescriptor)
        {
            // Adds the Message and ScrollAreaName mappings to the shared static descriptor each
            // time an instance is created.
            TypeDescriptor.MapProperty<string>("Message", model => model.Message);
            TypeDescriptor.MapProperty<string>("ScrollAreaName", model => model.ScrollAreaName);

            // Set only here; ScrollAreas reports this same name.
            ScrollAreaName = scrollAreaName;
        }

        public void Update(LabXUserMessage message)
        {
            // Caption is used only when Message is null, and an empty Message is kept as it is;
            // Message null with Caption "Info" gives "Info".
            Message = message.Message ?? message.Caption;
        }

        public void Clear()
        {
            // Stores an empty string, not null, so a later Update where both Message and Caption
            // are null still raises a change.
            Message = string.Empty;
        }

        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
        }


        /// <inheritdoc />
        public string ScrollAreaName { get; private set; }

        /// <inheritdoc />
        public IEnumerable<ScrollAreaInfo> ScrollAreas
        {
            get
            {
                // Yields exactly one vertical area, named after this view model, each time the
                // sequence is enumerated.
                yield return new ScrollAreaInfo(ScrollAreaName, Orientation.Vertical);
            }
        }


    }
}
