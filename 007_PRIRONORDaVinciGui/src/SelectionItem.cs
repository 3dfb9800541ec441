namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Selection item for <see cref="IFrameworkDxu.ShowSelection"/>
    /// </summary>
    public class SelectionItem
    {
        /// <summary>
        /// The label
        /// </summary>
        private readonly string _label;

        /// <summary>
        /// The DoLocalize
        /// </summary>
        private readonly bool _doLocalize;

        /// <summary>
        /// The IsLocked
        /// </summary>
        private readonly bool _isLocked = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItem"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="index">The index.</param>
        /// <exception cref="System.ArgumentNullException">label</exception>
        public SelectionItem(string label, int index)
            : this(label, index, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItem"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="index">The index.</param>
        /// <param name="isSelected">if set to <c>true</c> item will be pre-selected. Else not.</param>
        public SelectionItem(string label, int index, bool isSelected)
            : this(false, label, isSelected, false)
        {
            // Index is set only by these index constructors; every other constructor leaves it at
            // 0.
            Index = index;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItem"/> class.
        /// </summary>
        /// <param name="isLocked">if set to <c>true</c> item is locked. Else not.</param>
        /// <param name="label">The label.</param>
        public SelectionItem(bool isLocked, string label)
            : this(isLocked, label, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItem"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="isSelected">if set to <c>true</c> item will be pre-selected. Else not.</param>
        /// <param name="doLocalize">if set to <c>true</c> the label is localized. Else not.</param>
        public SelectionItem(string label, bool isSelected, bool doLocalize)
         : this(false, label, isSelected, doLocalize)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItem"/> class.
        /// </summary>
        /// <param name="isLocked">if set to <c>true</c> item is locked. Else not.</param>
        /// <param name="label">The label.</param>
        /// <param name="isSelected">if set to <c>true</c> item will be pre-selected. Else not.</param>
        public SelectionItem(bool isLocked, string label, bool isSelected)
            : this(isLocked, label, isSelected, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItem"/> class.
        /// </summary>
        /// <param name="isLocked">if set to <c>true</c> item is locked. Else not.</param>
        /// <param name="label">The label.</param>
        /// <param name="isSelected">if set to <c>true</c> item will be pre-selected. Else not.</param>
        /// <param name="doLocalize">if set to <c>true</c> the label is localized. Else not.</param>
        public SelectionItem(bool isLocked, string label, bool isSelected, bool doLocalize)
        {
            // All constructors chain here, so a null or empty label is rejected whichever overload
            // is used.
            ParameterHelper.ThrowIfNullOrEmpty(label, "label");
            _isLocked = isLocked;
            _label = label;

            _doLocalize = doLocalize;
            // IsSelected is the only mutable state; the view model writes the operator's choice
            // back into it.
            IsSelected = isSelected;
        }

        /// <summary>
        /// Gets a value indicating whether label should be localized. Else not.
        /// </summary>
        /// <value>
        /// <c>true</c> if label should be localized. Else <c>false</c>.
        /// </value>
        public bool DoLocalize
        {
            get
            {
                return _doLocalize;
            }
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
        {
            get
            {
                return _label;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is on lock or not
        /// </summary>
        /// <value>
        ///     This instance is on lock.
        /// </value>
        public bool IsLocked
        {
            get { return _isLocked; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is the selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is the selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets the index of the item.
        /// </summary>
        public int Index { get; private set; }
    }
}
