using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// UI class for changing parts of the messagebox visually but independent how to lay them out.
    /// </summary>
    public class TextAreaViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared descriptor that the static constructor fills with the bound property mappings.
        /// </summary>
        private static readonly ITypeDescriptor<TextAreaViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<TextAreaViewModel>();

        private TextArea _textArea;
        private string _icon;

        /// <summary>
        /// Maps the bound properties of the <see cref="TextAreaViewModel"/> class. 
        /// </summary>
        static TextAreaViewModel()
        {
            TypeDescriptor.MapProperty(nameof(TextAreaViewModel.CenterText), (model) => model.CenterText);
            TypeDescriptor.MapProperty(nameof(TextAreaViewModel.IsCenterStyleNormal), (model) => model.IsCenterStyleNormal);
            TypeDescriptor.MapProperty(nameof(TextAreaViewModel.IsCenterStyleEmphasize), (model) => model.IsCenterStyleEmphasize);
            TypeDescriptor.MapProperty(nameof(TextAreaViewModel.IsCenterStyleDestructive), (model) => model.IsCenterStyleDestructive);
            TypeDescriptor.MapProperty(nameof(TextAreaViewModel.BottomText), (model) => model.BottomText);
            TypeDescriptor.MapProperty(nameof(TextAreaViewModel.IsBottomStyleNormal), (model) => model.IsBottomStyleNormal);
            TypeDescriptor.MapProperty(nameof(TextAreaViewModel.IsBottomStyleEmphasize), (model) => model.IsBottomStyleEmphasize);
            TypeDescriptor.MapProperty(nameof(TextAreaViewModel.IsBottomStyleDestructive), (model) => model.IsBottomStyleDestructive);
            TypeDescriptor.MapProperty(nameof(TextAreaViewModel.Height), (model) => model.Height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextAreaViewModel"/> class. 
        /// </summary>
        /// <param name="textArea">TextArea.</param>
        public TextAreaViewModel(TextArea textArea)
            : base(TypeDescriptor)
        {
            ParameterHelper.ThrowIfNull(textArea, "textArea");
            _textArea = textArea;
            // The icon path is resolved once at construction, so later changes to the text area's
            // icon are not reflected.
            _icon = PathProvider.GetIconPath(_textArea.Icon);
        }

        /// <summary>
        /// Gets TextArea.
        /// </summary>
        public TextArea TextArea
        {
            get
            {
                return _textArea;
            }
        }

        /// <summary>
        /// Gets center text content.
        /// </summary>
        public string CenterText
        {
            get
            {
                // CenterElement is assumed non-null here and in the centre style getters; only
                // BottomElement is null-checked.
                return _textArea.CenterElement.Text;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a text are should show
        /// normal formated text.
        /// /// </summary>
        public bool IsCenterStyleNormal
        {
            get
            {
                // At most one of the three centre style flags is true, letting the view switch
                // styles by binding each flag separately.
                return _textArea.CenterElement.Style == TextStyle.Normal;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a text are should show
        /// formated text with emphasize content.
        /// </summary>
        public bool IsCenterStyleEmphasize
        {
            get
            {
                return _textArea.CenterElement.Style == TextStyle.Emphasize;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a text are should show
        /// formated text with destructive content.
        /// </summary>
        public bool IsCenterStyleDestructive
        {
            get
            {
                return _textArea.CenterElement.Style == TextStyle.Destructive;
            }
        }

        /// <summary>
        /// Gets bottom text content.
        /// </summary>
        public string BottomText
        {
            get
            {
                // A missing bottom element shows as empty text, and all three bottom style flags
                // are false.
                if (_textArea.BottomElement == null)
                {
                    return string.Empty;
                }

                return _textArea.BottomElement.Text;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a text are should show
        /// normal formated text.
        /// /// </summary>
        public bool IsBottomStyleNormal
        {
            get
            {
                return _textArea.BottomElement != null && _textArea.BottomElement.Style == TextStyle.Normal;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a text are should show
        /// formated text with emphasize content.
        /// </summary>
        public bool IsBottomStyleEmphasize
        {
            get
            {
                return _textArea.BottomElement != null && _textArea.BottomElement.Style == TextStyle.Emphasize;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a text are should show
        /// formated text with destructive content.
        /// </summary>
        public bool IsBottomStyleDestructive
        {
            get
            {
                return _textArea.BottomElement != null && _textArea.BottomElement.Style == TextStyle.Destructive;
            }
        }

        /// <summary>
        /// Gets the height depending on how many lines the centerText is supposed to have
        /// </summary>
        public int Height
        {
            get
            {
                // Each centre line is given 26 units of height, so 3 lines give 78. The ushort is
                // promoted to int, so even 65535 lines (1,703,910) cannot overflow.
                return checked(_textArea.CenterElement.Lines * 26);
            }
        }

        /// <summary>
        /// Gets the icon path of the textarea
        /// </summary>
        public string TextIcon
        {
            get
            {
                return _icon;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is an icon, used for bindings
        /// </summary>
        public bool HasTextIcon
        {
            get
            {
                // Both null and empty paths count as no icon.
                return !string.IsNullOrEmpty(_icon);
            }
        }
    }
}
