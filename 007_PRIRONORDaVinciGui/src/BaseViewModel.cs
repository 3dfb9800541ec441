/*
 * Base view model that raises property-change notifications only while not disposed, either at
 * once or queued on the application dispatcher, and hides a shown validation message when an edit
 * is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	public class BaseViewModel : NotifyPropertyChangedBase
	{
		#region constructor

		protected BaseViewModel( ITypeDescriptor typeDescriptor ) : base( typeDescriptor )
		{}

		#endregion constructor

		#region Overwrites

		#region CancelEdit

		public override void OnCancelEdit()
		{
			base.OnCancelEdit();

			// hide the validaiton message being displayed
			GuiValidationHelper.HideValidationMessageIfShown();
		}
		#endregion CancelEdit

		#endregion Overwrites

		#region protected methods

		[SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
		protected void SetPropertyValue< T >( ref T originalValue, T newValue, string propertyName )
		{
			// The default comparer decides equality, so assigning an equal value (for example,
			// both null) leaves the field as it is and raises no notification.
			if ( !EqualityComparer< T >.Default.Equals( originalValue, newValue ) )
			{
				originalValue = newValue;
				OnPropertyChanged( propertyName );
			}
		}

		protected void DispatchOnPropertyChanged( string propertyName )
		{
			if ( IsDisposed )
				return;

			// BeginInvoke queues the call without waiting. The lambda goes through this class's
			// OnPropertyChanged, so disposal is checked again when it runs.
			Application.Current.Dispatcher.BeginInvoke( new Action( () => { OnPropertyChanged( propertyName );} ) );
		}

		protected void DispatchEventHandling( Action action )
		{
			if ( IsDisposed )
				return;

			// Disposal is checked only when queuing, not when the queued action runs.
			Application.Current.Dispatcher.BeginInvoke( action );
		}

		protected void OnPropertyChanged( string propertyName )
		{
			if ( IsDisposed )
				return;

			base.OnPropertyChanged( propertyName );
		}

		#endregion protected methods
	}
}
