using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    using System.Diagnostics.CodeAnalysis;


    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    public abstract class NavigatableView : UserControl, INavigatableView
    {
        #region Fields
        

        private bool _disposed;


        #endregion Fields


        #region Constructors and Destructors


        /// <summary>
        /// Initializes a new instance of the <see cref="NavigatableView"/> class.
        /// </summary>
        protected NavigatableView()
        {
            // Every view starts with a non-null description whose sub-frame key list is empty, so
            // Dispose can enumerate it without a null check.
            this.Description = new NavigatableViewDescription(string.Empty, InstanceLifetime.PerVisibility, string.Empty, new string[0], null);
        }


        #endregion Constructors and Destructors


        #region Public Properties


        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public NavigatableViewDescription Description { get; set; }


        #endregion Public Properties


        #region Public Methods


        /// <summary>
        /// Sets a viewModel.
        /// </summary>
        /// <param name="viewModel">
        /// The view model.
        /// </param>
        public virtual void SetViewModel(NotifyPropertyChangedBase viewModel)
        {
            // The default binds the view model directly as the data context; derived views may
            // override this to do more.
            this.DataContext = viewModel;
        }


        /// <summary>
        /// Occurs when the view becomes visible.
        /// </summary>
        public virtual void OnShow()
        {
        }


        /// <summary>
        /// Occurs when the view ceases to be visible.
        /// </summary>
        public virtual void OnHide()
        {
        }


        #endregion Public Methods


        #region Methods


        /// <summary>
        /// Releases the unmanaged resources used by the object and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Dispose can be called more than once; the flag makes every call after the first
            // return at once, so sub-frames and the base class are released only once.
            if (this._disposed)
            {
                return;
            }

            if (disposing)
            {
                // Each key in Description.SubFrameKeys names a frame loaded through
                // Frame.LoadFrame and disposed along with this view; with the default description
                // the list is empty and nothing is disposed here.
                foreach (var subFrameKey in this.Description.SubFrameKeys)
                {
                    var frame = Frame.LoadFrame(subFrameKey);
                    // A key for which LoadFrame returns null is skipped rather than failing the
                    // whole dispose.
                    frame?.Dispose();
                }
            }

            // The base class is disposed after the sub-frames, and the flag is set only once that
            // call returns, so if it throws, a later call runs the whole sequence again.
            base.Dispose(disposing);

            this._disposed = true;
        }


        #endregion Methods
    }
}
