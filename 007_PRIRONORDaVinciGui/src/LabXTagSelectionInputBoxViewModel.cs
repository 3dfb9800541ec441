namespace PRIRONOR.DaVinci.Gui
{
    #region Directives
    
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.XamlBridge.Framework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    #endregion
    
    /// <summary>
    /// Refers  to a <see cref="LabXTagSelectionInputBoxViewModel" />
    /// </summary>
    public class LabXTagSelectionInputBoxViewModel : LabXCheckInputBoxViewModel
    {
        #region Constants and Fields

        private static readonly ITypeDescriptor<LabXTagSelectionInputBoxViewModel> TypeDescriptor;

        /// <summary>
        /// Transparent until the first update, so no tag colour shows before a request has been
        /// applied.
        /// </summary>
        private Color _tagColor;

        #endregion

        #region Constructors and Destructors

        static LabXTagSelectionInputBoxViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXTagSelectionInputBoxViewModel>();

            // Register minimal custom mappings that are required for this infrastructure step.
            RegisterCheckInputBoxPropertyMapping(TypeDescriptor);
            // The getter is read-only, so the colour only flows from the model to the view.
            TypeDescriptor.MapProperty<Color>("TagColor", model => model.TagColor);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXTagSelectionInputBoxViewModel"/> class.
        /// </summary>
        /// <param name="index">
        /// The index of the <see cref="LabXTagSelectionInputBoxViewModel"/> in the input field.
        /// </param>
        public LabXTagSelectionInputBoxViewModel(int index) : base(TypeDescriptor, index)
        {
            this._tagColor = Color.Transparent;
        }

        #endregion

        #region Properties

        // Colour indicating the tag
        public Color TagColor
        {
            get
            {
                return _tagColor;
            }

            set
            {
                // Raises a change only when the colour actually differs, so repeated identical
                // updates do not redraw the view.
                if (_tagColor != value)
                {
                    _tagColor = value;
                    this.OnPropertyChanged("TagColor");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Implementation of button update for the
        /// <see cref="LabXTagSelectionInputBoxViewModel"/> button type.
        /// </summary>
        /// <param name="request">
        /// The <see cref="LabXButtonBase"/> request.
        /// </param>
        /// <param name="width">
        /// The width of the button.
        /// </param>
        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            // Call base implementation.
            base.InternalUpdate(request, width);

            // This model is only given tag-selection requests; the cast result is used without a
            // null check.
            LabXTagSelectionInputBox labXTagSelectionInputBoxRequest = request as LabXTagSelectionInputBox;

            // Runs after the base update, so the check state is applied before the tag colour.
            TagColor = labXTagSelectionInputBoxRequest.TagColor.ConvertToColor();
        }

        #endregion
    }
}
