/*
 * Models one column of a selection keyboard with up to three rows of text, each paired with a
 * selected flag. Row texts and width are fixed in the constructor. The third row is collapsed when
 * its text is null. When a flag changes from false to true, its setter raises a change event and
 * then passes that row's text to the callback. The static type descriptor maps the texts, the
 * row-two visibility and the width as read-only. The flags are also mapped with setters, so writes
 * made by name go through the same setters.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    public class SelectionKeyboardColumnViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<SelectionKeyboardColumnViewModel> TypeDescriptor;
        /// <summary>
        /// Checked for null in the constructor. It is invoked each time any row flag turns from
        /// false to true.
        /// </summary>
        private readonly Action<string> _selectionCallback;
        private bool _row0Selected;
        private bool _row1Selected;
        private bool _row2Selected;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SelectionKeyboardColumnViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<SelectionKeyboardColumnViewModel>();

            TypeDescriptor.MapProperty("Row0Text", model => model.Row0Text);
            // This setter lambda routes writes made by name through IsRow0Selected. That way they
            // raise the change event and fire the callback just like a direct assignment.
            TypeDescriptor.MapProperty("IsRow0Selected", model => model.IsRow0Selected, (model, b) => model.IsRow0Selected = b);

            TypeDescriptor.MapProperty("Row1Text", model => model.Row1Text);
            TypeDescriptor.MapProperty("IsRow1Selected", model => model.IsRow1Selected, (model, b) => model.IsRow1Selected = b);

            TypeDescriptor.MapProperty("Row2Text", model => model.Row2Text);
            TypeDescriptor.MapProperty("IsRow2Selected", model => model.IsRow2Selected, (model, b) => model.IsRow2Selected = b);
            TypeDescriptor.MapProperty("Row2Visibility", model => model.Row2Visibility);

            TypeDescriptor.MapProperty("Width", model => model.Width);
        }

        public SelectionKeyboardColumnViewModel(int width, string row0Text, string row1Text, string row2Text, Action<string> selectionCallback)
            : base(TypeDescriptor)
        {
            // Throws before any property is assigned.
            ParameterHelper.ThrowIfNull(selectionCallback, "selectionCallback");

            Row0Text = row0Text;
            Row1Text = row1Text;
            Row2Text = row2Text;
            // Only null hides the third row. Any non-null text leaves it Visible.
            Row2Visibility = (row2Text != null) ? Visibility.Visible : Visibility.Collapsed;
            Width = width;
            _selectionCallback = selectionCallback;
        }

        public string Row0Text
        {
            get;
            private set;
        }

        public bool IsRow0Selected
        {
            get
            {
                return _row0Selected;
            }

            set
            {
                // Setting true twice calls the callback once. Setting false raises the change
                // event but makes no callback.
                if (_row0Selected != value)
                {
                    _row0Selected = value;
                    OnPropertyChanged("IsRow0Selected");

                    if (_row0Selected)
                    {
                        // Called after OnPropertyChanged, so listeners already see the new flag.
                        // Selecting this row does not clear the other rows here.
                        _selectionCallback(Row0Text);
                    }
                }
            }
        }

        public string Row1Text
        {
            get;
            private set;
        }

        public bool IsRow1Selected
        {
            get
            {
                return _row1Selected;
            }

            set
            {
                // Works the same way as row 0. The rows are independent, so several can be true at
                // once.
                if (_row1Selected != value)
                {
                    _row1Selected = value;
                    OnPropertyChanged("IsRow1Selected");

                    if (_row1Selected)
                    {
                        _selectionCallback(Row1Text);
                    }
                }
            }
        }

        public string Row2Text
        {
            get;
            private set;
        }

        public Visibility Row2Visibility
        {
            get;
            private set;
        }

        public bool IsRow2Selected
        {
            get
            {
                return _row2Selected;
            }

            set
            {
                if (_row2Selected != value)
                {
                    _row2Selected = value;
                    OnPropertyChanged("IsRow2Selected");

                    if (_row2Selected)
                    {
                        // If the row was built with null text, the callback receives null when
                        // this flag is set.
                        _selectionCallback(Row2Text);
                    }
                }
            }
        }

        /// <summary>
        /// Set only in the constructor, so no change event is ever raised for it.
        /// </summary>
        public int Width
        {
            get;
            private set;
        }
    }
}
