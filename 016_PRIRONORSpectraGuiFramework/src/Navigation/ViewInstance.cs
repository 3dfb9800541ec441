/*
 * Wraps one navigatable view that lives in a named frame. It creates the view on demand through
 * the navigation root, gives it its view model, and asks the frame adapter to show or hide it.
 * Show and Hide never set IsVisible themselves. Instead, the adapter's ViewAdded and ViewRemoved
 * events do, and the instance listens to them from Show until its view is removed. On removal the
 * view is either disposed or only released, depending on its lifetime and the root's caching
 * setting.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using log4net;

using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
	internal class ViewInstance : IDisposable
	{
		#region member data

		private readonly NavigationRoot _navigationRoot;
		private readonly NavigatableViewModel _viewModel;
		private static readonly ILog Logger = LogManager.GetLogger(typeof(ViewInstance));
		internal event EventHandler<ViewNavigationEventArgs> ViewChanged;

		#endregion

		#region constructors and finalizers

		public ViewInstance(NavigationRoot navigationRoot, string viewKey, string frameKey, NavigatableViewModel viewModel)
		{
			_navigationRoot = navigationRoot;
			ViewKey = viewKey;
			FrameKey = frameKey;
			_viewModel = viewModel;
		}

		/// <summary>
		/// When a property name is given, the view receives that property's value from the view
		/// model rather than the view model itself, and it is refreshed whenever the property
		/// changes.
		/// </summary>
		public ViewInstance(NavigationRoot navigationRoot, string viewKey, string frameKey,
		                    NavigatableViewModel viewModel, string viewModelPropertyName)
			: this(navigationRoot, viewKey, frameKey, viewModel)
		{
			ViewModelPropertyName = viewModelPropertyName;
		}

		#endregion

		#region properties

		public string ViewModelPropertyName { get; private set; }

		public string ViewKey { get; private set; }

		public string FrameKey { get; private set; }

		public INavigatableView View { get; private set; }

		public NavigationFrameAdapter FrameAdapter { get; private set; }

		public bool IsVisible { get; private set; }
		#endregion

		#region methods

		public void Show(NavigationRequest<Scope, Context> navigationRequest)
		{
			// ViewChanged is still raised, with the visible flag true, so a caller that waits for
			// the event also gets it when nothing changes.
			if (IsVisible) // already visible, nothing to do.
			{
				RaiseViewChangedEvent(new ViewNavigationEventArgs(ViewKey, navigationRequest, true));
				return;
			}

			CreateViewIfRequired();
			View.OnShow();
			// Handlers are attached before ShowView so that the adapter's ViewAdded reaches
			// OnViewAddedToFrame and sets IsVisible.
			AttachEventHandlers();
			FrameAdapter.ShowView(View as NavigatableView, ViewKey, navigationRequest);
		}

		public void Hide(NavigationRequest<Scope, Context> navigationRequest)
		{
			if (!IsVisible) // already hidden, nothing to do.
			{
				RaiseViewChangedEvent(new ViewNavigationEventArgs(ViewKey, navigationRequest, false));
				return;
			}
			// IsVisible stays true until the adapter raises ViewRemoved for this key.
			FrameAdapter.HideView(navigationRequest);
		}

		public void DisposeView()
		{
			if (View == null)
			{
				return;
			}

			// Hide can lead to OnViewRemovedFromFrame, which may already dispose and clear View,
			// so View is checked again below.
			if (IsVisible) Hide(new NavigationRequest<Scope, Context>(NavigationTicket.InternalTicket) { NavigationType = NavigationType.Internal });

			if (View != null)
				_navigationRoot.DisposeView(View);

			View = null;
			UnregisterViewModelPropertyChanged();
		}

		private void UnregisterViewModelPropertyChanged()
		{
			if (!string.IsNullOrEmpty(ViewModelPropertyName))
			{
				// The handler is only subscribed when a property name is set, so unsubscribing
				// follows the same test.
				_viewModel.PropertyChanged -= ViewModelOnPropertyChanged;
			}
		}

		#endregion

		#region event handlers

		private void AttachEventHandlers()
		{
			FrameAdapter.ViewRemoved += OnViewRemovedFromFrame;
			FrameAdapter.ViewAdded += OnViewAddedToFrame;
		}

		private void RemoveEventHandlers()
		{
			FrameAdapter.ViewRemoved -= OnViewRemovedFromFrame;
			FrameAdapter.ViewAdded -= OnViewAddedToFrame;
		}

		#endregion

		#region private methods

		private void CreateViewIfRequired()
		{
			if (View != null)
			{
				return;
			}

			INavigatableView newView;
			try
			{
				if ((newView = _navigationRoot.GetView(ViewKey)) == null)
					throw new NavigationException(string.Format("The NavigatableView {0} is not registered.", ViewKey));
			}
			catch (TargetInvocationException ex)
			{
				Logger.Error(ex.Message);
				// Reports the deepest of up to two nested inner exceptions, falling back to the
				// wrapper itself when there is none.
				Exception reason = ex.InnerException != null ? (ex.InnerException.InnerException ?? ex.InnerException) : ex;
				throw new NavigationException(string.Format("The NavigatableView {0} can't be created.\nReason: {1}", ViewKey, reason.Message));
			}
			
			
			// Reuses the adapter already registered for FrameKey, or registers one on first use.
			var newFrameAdapter = _navigationRoot.GetFrameAdapter(FrameKey);
			if (newFrameAdapter == null)
			{
				newFrameAdapter = _navigationRoot.RegisterFrameAdapter(FrameKey);
			}

			FrameAdapter = newFrameAdapter;
			View = newView;

			if (string.IsNullOrEmpty(ViewModelPropertyName))
			{
				View.SetViewModel(_viewModel);
			}
			else
			{
				_viewModel.PropertyChanged += ViewModelOnPropertyChanged;
				UpdateViewModel();
			}
			// A new view counts as hidden until the adapter raises ViewAdded.
			IsVisible = false;
		}

		private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName == ViewModelPropertyName)
			{
				UpdateViewModel();
			}
		}

		private void UpdateViewModel()
		{
			var subViewModel = _viewModel.TypeDescriptorObject.GetPropertyValue(_viewModel, ViewModelPropertyName);
			var viewModel = subViewModel as NotifyPropertyChangedBase;

			// A null value clears the view's model. So does a value that is not a
			// NotifyPropertyChangedBase, which is also logged.
			if (viewModel != null || subViewModel == null)
			{
				if (View != null)
				{
					View.SetViewModel(viewModel);
				}
			}
			else
			{
				if (View != null)
				{
					View.SetViewModel(null);
				}

				Logger.DebugFormat(CultureInfo.InvariantCulture, "Cannot set ViewModel; property {0} value does not implement NotifyPropertyChangedBase: {1}", 
					ViewModelPropertyName, subViewModel);
			}
		}

		private void OnViewRemovedFromFrame(object sender, ViewNavigationEventArgs e)
		{
			// Events for other view keys in the same frame are ignored.
			if (e.ViewKey != ViewKey)
				return;

			var instance = View;

			instance.OnHide();
			IsVisible = false;
			RemoveEventHandlers();

			// PerVisibility views, or any view when caching is off, are disposed. Otherwise the
			// view is only dropped here, and the next Show asks the root for it again.
			if (instance.Description.Lifetime == InstanceLifetime.PerVisibility || _navigationRoot.IsViewCachingDisabled)
			{
				DisposeView();
			}
			else
			{
				UnregisterViewModelPropertyChanged();
				View = null;
			}

			RaiseViewChangedEventIfRequired(e);
		}

		private void OnViewAddedToFrame(object sender, ViewNavigationEventArgs e)
		{
			if (e.ViewKey != ViewKey)
				return;

			IsVisible = true;

			RaiseViewChangedEventIfRequired(e);
		}

		private void RaiseViewChangedEventIfRequired(ViewNavigationEventArgs args)
		{
			// Events without a navigation request update state but are not forwarded.
			if (args.NavigationRequest != null)
			{
				RaiseViewChangedEvent(args);
			}
		}

		private void RaiseViewChangedEvent(ViewNavigationEventArgs e)
		{
			// Copied to a local so a handler removed between the check and the call cannot cause a
			// null invocation.
			var lHandler = ViewChanged;
			if (lHandler != null)
				lHandler(this, e);
		}


		private void Dispose(bool disposing)
		{
			// With disposing false nothing is released.
			if (disposing)
			{
				DisposeView();
			}
		}

		#endregion

		#region IDisposable Implementation

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
