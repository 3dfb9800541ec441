/*
 * Defines view models for the two kinds of fly-in selection buttons on a container screen, list
 * buttons and tabs, and both are created with ButtonGroup.ScreenButton. Each class builds one
 * static type descriptor in its static constructor, adds the shared button-base mappings first and
 * then its own properties, and hands that descriptor to the base constructor. The list button
 * copies its state from a LabXContainerScreenListButton request in InternalUpdate. There it turns
 * each label appearance into Bright, Coachmark and Dimmed flags, of which at most one is set, and
 * then raises one notification for all properties. The tab button only looks up its icon from a
 * LabXContainerScreenTabButton request.
 */
using System;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Base class for tabs and list-buttons.
    /// </summary>
    public abstract class LabXFlyInSelectionButtonViewModel : LabXButtonBaseViewModel
    {
        /// <inheritdoc />
        protected LabXFlyInSelectionButtonViewModel(ITypeDescriptor typeDescriptor, int index, ButtonGroup buttonGroup)
            : base(typeDescriptor, index, buttonGroup)
        {
        }
    }

    /// <summary>
    /// This is the ViewModel for a list-button.
    /// </summary>
    public class LabXContainerScreenListButtonViewModel : LabXFlyInSelectionButtonViewModel
    {
        /// <summary>
        /// Shared by every instance; the static constructor fills it before any instance can be
        /// created, so the base constructor receives the complete mapping.
        /// </summary>
        private static readonly ITypeDescriptor<LabXContainerScreenListButtonViewModel> TypeDescriptor;

        /// <summary>
        /// Written directly by InternalUpdate, so an update raises no separate StateAppearance
        /// notification; the final notification covers it.
        /// </summary>
        private Color _stateAppearance;

        private string _label2;
        private bool _isLabelCoachmark;
        private bool _isLabel2Coachmark;
        /// <summary>
        /// Derived from Label2 on each update and true only for non-null, non-empty text.
        /// </summary>
        private bool _isLabel2Available;
        /// <summary>
        /// For each label, InternalUpdate sets at most one of its Bright, Coachmark and Dimmed
        /// flags; all three stay false for any other appearance value.
        /// </summary>
        private bool _isLabelBright;
        private bool _isLabelDimmed;
        private bool _isLabel2Bright;
        private bool _isLabel2Dimmed;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static LabXContainerScreenListButtonViewModel()
        {

            // Fetched once per closed type, so everything mapped below is shared by all list
            // buttons.
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<LabXContainerScreenListButtonViewModel>();
            // The base-button mappings go first, so this descriptor also carries the properties
            // common to all buttons.
            RegisterButtonBasePropertyMapping(TypeDescriptor);

            // Each name mapped here is the same string that the matching setter passes to
            // OnPropertyChanged.
            TypeDescriptor.MapProperty<Color>("StateAppearance", model => model.StateAppearance);

            TypeDescriptor.MapProperty<string>("Label2", model => model.Label2);
            TypeDescriptor.MapProperty<bool>("IsLabelCoachmark", model => model.IsLabelCoachmark);
            TypeDescriptor.MapProperty<bool>("IsLabelBright", model => model.IsLabelBright);
            TypeDescriptor.MapProperty<bool>("IsLabelDimmed", model => model.IsLabelDimmed);
            TypeDescriptor.MapProperty<bool>("IsLabel2Coachmark", model => model.IsLabel2Coachmark);
            TypeDescriptor.MapProperty<bool>("IsLabel2Bright", model => model.IsLabel2Bright);
            TypeDescriptor.MapProperty<bool>("IsLabel2Dimmed", model => model.IsLabel2Dimmed);
            TypeDescriptor.MapProperty<bool>("IsLabel2Available", model => model.IsLabel2Available);
        }

        public bool IsLabelBright
        {
            get
            {
                return _isLabelBright;
            }

            set
            {
                // Setters return early on an equal value, so bindings are notified only on a real
                // change; the other properties follow the same pattern.
                if (_isLabelBright == value)
                {
                    return;
                }

                _isLabelBright = value;
                OnPropertyChanged("IsLabelBright");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the label for this button should be drawn as coachmark.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Coachmark")]
        public bool IsLabelCoachmark
        {
            get
            {
                return _isLabelCoachmark;
            }

            set
            {
                if (_isLabelCoachmark == value)
                {
                    return;
                }

                _isLabelCoachmark = value;
                OnPropertyChanged("IsLabelCoachmark");
            }
        }

        public string Label2
        {
            get
            {
                return _label2;
            }

            set
            {
                // Ordinal string comparison: setting the same text again raises nothing, while
                // null and empty count as different values.
                if (_label2 == value)
                {
                    return;
                }

                _label2 = value;
                OnPropertyChanged("Label2");
            }
        }

        public bool IsLabel2Available
        {
            get
            {
                return _isLabel2Available;
            }

            set
            {
                if (_isLabel2Available == value)
                {
                    return;
                }

                _isLabel2Available = value;
                OnPropertyChanged("IsLabel2Available");
            }
        }

        public bool IsLabel2Dimmed
        {
            get
            {
                return _isLabel2Dimmed;
            }

            set
            {
                if (_isLabel2Dimmed == value)
                {
                    return;
                }

                _isLabel2Dimmed = value;
                OnPropertyChanged("IsLabel2Dimmed");
            }
        }

        public bool IsLabel2Bright
        {
            get
            {
                return _isLabel2Bright;
            }

            set
            {
                if (_isLabel2Bright == value)
                {
                    return;
                }

                _isLabel2Bright = value;
                OnPropertyChanged("IsLabel2Bright");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the label2 for this button should be drawn as coachmark.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Coachmark")]
        public bool IsLabel2Coachmark
        {
            get
            {
                return _isLabel2Coachmark;
            }

            set
            {
                if (_isLabel2Coachmark == value)
                {
                    return;
                }

                _isLabel2Coachmark = value;
                OnPropertyChanged("IsLabel2Coachmark");
            }
        }

        public bool IsLabelDimmed
        {
            get
            {
                return _isLabelDimmed; 
            }

            set
            {
                if (_isLabelDimmed == value)
                {
                    return;
                }

                _isLabelDimmed = value;
                OnPropertyChanged("IsLabelDimmed");
            }
        }

        /// <summary>
        /// Gets the fill symbol color.
        /// </summary>
        public Color StateAppearance
        {
            get
            {
                return _stateAppearance;
            }

            set
            {
                // Uses Color's equality operator before notifying.
                if (_stateAppearance == value)
                {
                    return;
                }

                _stateAppearance = value;
                OnPropertyChanged("StateAppearance");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXContainerScreenListButtonViewModel" /> class.
        /// </summary>
        /// <param name="index">The index assigned to the button.</param>
        public LabXContainerScreenListButtonViewModel(int index)
            : base(TypeDescriptor, index, ButtonGroup.ScreenButton)
        {
        }

        /// <inheritdoc />
        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            // The base part of the request is applied before this class's own fields.
            base.InternalUpdate(request, width);

            // All six flags are cleared first so that no flag from the previous request survives;
            // a label that was Bright and is now Coachmark ends with only IsLabelCoachmark set.
            _isLabelBright = false;
            _isLabelCoachmark = false;
            _isLabelDimmed = false;
            _isLabel2Bright = false;
            _isLabel2Coachmark = false;
            _isLabel2Dimmed = false;

            // Direct cast, so a request of any other type throws InvalidCastException here.
            var requestButton = (LabXContainerScreenListButton)request;
            _label2 = requestButton.Label2;
            // Reads Label2 through the getter, which already returns the new text: null or ""
            // gives false, "A" gives true.
            _isLabel2Available = !string.IsNullOrEmpty(Label2);

            // The request's StateAppearance becomes a Color through ConvertToForegroundColor, with
            // Color.Transparent as its argument.
            _stateAppearance = requestButton.StateAppearance.ConvertToForegroundColor(Color.Transparent);

            // Only Bright, Coachmark and Dimmed set a flag; any other LabelApearance value falls
            // through and leaves all three label flags false.
            switch (requestButton.LabelAppearance)
            {
            case LabelApearance.Bright:
                _isLabelBright = true;
                break;
            case LabelApearance.Coachmark:
                _isLabelCoachmark = true;
                break;
            case LabelApearance.Dimmed:
                _isLabelDimmed = true;
                break;
            }

            // Same mapping for the second label, independent of the first.
            switch (requestButton.Label2Appearance)
            {
            case LabelApearance.Bright:
                _isLabel2Bright = true;
                break;
            case LabelApearance.Coachmark:
                _isLabel2Coachmark = true;
                break;
            case LabelApearance.Dimmed:
                _isLabel2Dimmed = true;
                break;
            }

            // The fields above were written directly, bypassing the setters, so one notification
            // with an empty name follows; by the INotifyPropertyChanged convention this tells
            // bindings that all properties may have changed.
            OnPropertyChanged(string.Empty);
        }
    }

    /// <summary>
    /// This is the ViewModel for a tab.
    /// </summary>
    public class LabXContainerScreenTabButtonViewModel : LabXFlyInSelectionButtonViewModel
    {
        private static readonly ITypeDescriptor<LabXContainerScreenTabButtonViewModel> TypeDescriptor;

        static LabXContainerScreenTabButtonViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<LabXContainerScreenTabButtonViewModel>();
            // The tab maps no properties of its own beyond the shared button-base set.
            RegisterButtonBasePropertyMapping(TypeDescriptor);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXContainerScreenTabButtonViewModel" /> class.
        /// </summary>
        /// <param name="index">The index assigned to the button.</param>
        public LabXContainerScreenTabButtonViewModel(int index)
            : base(TypeDescriptor, index, ButtonGroup.ScreenButton)
        {
        }

        /// <inheritdoc/>
        protected override string GetIconName(LabXButtonBase request)
        {
            // Casting a null request yields null, which the check below turns into an
            // ArgumentException; a request of another type fails at the cast itself.
            var requestButton = (LabXContainerScreenTabButton)request;
            if (requestButton == null)
            {
                throw new ArgumentException("GetIconName called with request type other than LabXContainerScreenTabButton.");
            }

            // The icon name comes from the base class's standard lookup applied to the tab's Icon.
            return GetStandardIconName(requestButton.Icon);
        }
    }
}
