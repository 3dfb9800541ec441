/*
 * Builds a flat, ordered list of row view models from a LabXGrid and exposes it to the binding
 * layer together with a single vertical scroll area. Update rebuilds the list from scratch each
 * time. The list holds an optional paging-up row, then one row per grid row, then an optional
 * paging-down row. Offset has a private setter, and within this class only the setter mapped on
 * the type descriptor writes it, which raises a change notification. Dispose clears the rows,
 * disposes the collection and drops the input handler reference.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// LabXGridViewModel .
    /// </summary>
    public class LabXGridViewModel : NotifyPropertyChangedBase, IScrollAreasProvider
    {
        #region Static Members

        /// <summary>
        /// Shared by every instance and passed to the base constructor. Offset is the only property
        /// mapped with a setter, so it is the only one the binding layer can write back.
        /// </summary>
        private static readonly ITypeDescriptor<LabXGridViewModel> TypeDescriptor;

        #endregion

        #region Members

        /// <summary>
        /// Order after Update is: paging-up row if present, the data rows in grid order, then the
        /// paging-down row if present.
        /// </summary>
        private readonly ObservableCollection<LabXGridRowViewModel> _rows;

        /// <summary>
        /// Not readonly because ReleaseResources sets it to null during disposal.
        /// </summary>
        private LabXElementInputHandler _inputHandler;
        private readonly ButtonGroup _buttonGroup;

        private bool _disposed;
        private float _offset;

        #endregion
        #region Constructor

        static LabXGridViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXGridViewModel>();
            TypeDescriptor.MapProperty("Rows", model => model.Rows);
            TypeDescriptor.MapProperty(
                "Offset",
                model => model.Offset,
                (model, d) => model.Offset = d);
            TypeDescriptor.MapProperty("ScrollAreaName", model => model.ScrollAreaName);
        }

        /// <summary>
        /// The rows stay empty until Update is called.
        /// </summary>
        public LabXGridViewModel(LabXElementInputHandler inputHandler,
            ButtonGroup buttonGroup, string scrollAreaName, LabXGridHost host)
            : base(LabXGridViewModel.TypeDescriptor)
        {
            _inputHandler = inputHandler;
            _buttonGroup = buttonGroup;
            _rows = new ObservableCollection<LabXGridRowViewModel>();
            ScrollAreaName = scrollAreaName;
            Host = host;
        }

        #endregion

        public LabXGridHost Host { get; set; }

        public string ScrollAreaName { get; private set; }

        #region Properties

        /// <summary>
        /// Yields exactly one vertical area and builds a new ScrollAreaInfo on each enumeration, so
        /// a later change to ScrollAreaName is picked up.
        /// </summary>
        public IEnumerable<ScrollAreaInfo> ScrollAreas
        {
            get
            {
                yield return new ScrollAreaInfo(ScrollAreaName, Orientation.Vertical);
            }
        }

        /// <summary>
        /// Clears the rows.
        /// </summary>
        public void Clear()
        {
            _rows.Clear(true);
        }

        public void Update(LabXGrid grid)
        {
            // Clearing first makes repeated Update calls replace the rows instead of appending to
            // the previous ones.
            _rows.Clear(true);
            // The checks short-circuit in order: array null, too short, element null, hidden. For
            // example, a PagingButtons array of length 1 can produce the up row, but the second
            // block fails its Length > 1 test, so no down row is added.
            if ((grid.PagingButtons != null) &&
                (grid.PagingButtons.Length > 0) &&
                (grid.PagingButtons[0] != null) &&
                (grid.PagingButtons[0].State != ButtonState.Hidden))
            {
                _rows.Add(new LabXGridPagingUpButtonRowViewModel(_inputHandler, grid.PagingButtons[0].Label, 0));
            }

            // create rows
            if (grid.Rows != null)
            {
                // The index passed is the position within grid.Rows, not within _rows. When the
                // paging-up row is present, grid row 0 sits at _rows position 1.
                for (int i = 0; i < grid.Rows.Length; i++)
                {
                    _rows.Add(new LabXGridRowViewModel(_inputHandler, _buttonGroup, grid, grid.Rows[i], i, Host));
                }
            }
            if ((grid.PagingButtons != null) &&
                (grid.PagingButtons.Length > 1) &&
                (grid.PagingButtons[1] != null) &&
                (grid.PagingButtons[1].State != ButtonState.Hidden))
            {
                _rows.Add(new LabXGridPagingDownButtonRowViewModel(_inputHandler, grid.PagingButtons[1].Label, 1));
            }
        }

        /// <summary>
        /// Gets or sets the vertical offset.
        /// </summary>
        public float Offset
        {
            get
            {
                return _offset;
            }

            private set
            {
                // Comparing first suppresses notifications when the binding writes back the same
                // offset.
                if (_offset != value)
                {
                    _offset = value;
                    this.OnPropertyChanged("Offset");
                }
            }
        }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <value>
        /// The rows.
        /// </value>
        public IEnumerable<LabXGridRowViewModel> Rows
        {
            get
            {
                return _rows;
            }
        }

        #endregion

        #region IDispose Implementation

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing">true if explicit dispose; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // _disposed is set only on the disposing path, so a call with false never runs
            // ReleaseResources and leaves the flag unset. base.Dispose runs in every case.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    ReleaseResources();
                    _disposed = true;
                }
            }
            // Call the parent type
            base.Dispose(disposing);
        }
        #endregion

        #region Helper Methods

        private void ReleaseResources()
        {
            // The rows are emptied before the collection itself is disposed, and the handler is
            // nulled afterwards.
            Clear();
            _rows.Dispose();
            _inputHandler = null;
        }
        #endregion
    }
}
