/*
 * Base view model that exposes a system message as a description, an icon path and a command that
 * hands the message to a caller-supplied action. Subclasses supply a type descriptor and an Update
 * method. The constructor sets the icon and description once; Activate subscribes to the message
 * and calls Update with an empty name, and Deactivate unsubscribes. Message changes are moved to
 * the dispatcher thread, where the icon is recomputed before the subclass's Update runs. Dispose
 * deactivates and clears the message, after which Activate and Deactivate throw and updates are
 * skipped.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class SystemMessageViewModel : NotifyPropertyChangedBase
    {
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Volatile, so the check in the message handler, which may run on another thread, reads
        /// the latest value written by Dispose.
        /// </summary>
        private volatile Boolean _disposed;
        private readonly Action<SystemMessage> _showDetailAction;
        private String _description;

        /// <summary>
        /// Updates the view model based on the given updated property name. If the property name is <see cref="String.Empty"/> 
        /// then all properties need to be recalculated.
        /// </summary>
        /// <param name="updatedPropertyName">The updated property name. This is the property name that is responsible for the update, not the property name of <see cref="Message"/>. If there's no specific property name to account for the update, then pass <see cref="String.Empty"/>.</param>
        protected abstract void Update( String updatedPropertyName );

        /// <summary>
        /// Add required properties
        /// </summary>
        /// <param name="typeDescriptor"></param>
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
        protected static void MapProperties<TViewModel>( ITypeDescriptor<TViewModel> typeDescriptor ) where TViewModel : SystemMessageViewModel
        {
            // Registers these three view properties on a subclass's descriptor; Message itself is
            // not mapped.
            typeDescriptor.MapProperty( "ShowSystemMessageDetailCommand", ( TViewModel vm ) => vm.ShowSystemMessageDetailCommand );
            typeDescriptor.MapProperty( "Description", ( TViewModel vm ) => vm.Description );
            typeDescriptor.MapProperty( "Icon", ( TViewModel vm ) => vm.Icon );
        }

        protected SystemMessageViewModel( ITypeDescriptor typeDescriptor, SystemMessage message, Action<SystemMessage> showDetailAction, Dispatcher dispatcher )
            : base( typeDescriptor )
        {
            // Validate
            ParameterHelper.ThrowIfNull( message, "message" );
            // showDetailAction is not checked. Null is allowed, and the command then does nothing.
            ParameterHelper.ThrowIfNull( dispatcher, "dispatcher" );

            // Members
            _dispatcher = dispatcher;
            Message = message;
            // Message must be assigned before this call, because UpdateIcon reads its Severity. An
            // unknown severity makes the constructor throw.
            UpdateIcon();
            // Copied once here. Later text changes arrive only through UpdateTitle, called from a
            // subclass's Update.
            _description = message.Description;
            _showDetailAction = showDetailAction;

            // Create commands
            ShowSystemMessageDetailCommand = new RelayCommand( HandleShowSystemMessageDetailCommand );
        }

        public SystemMessage Message { get; private set; }
        public ICommand ShowSystemMessageDetailCommand { get; private set; }

        public String Description
        {
            get
            {
                return _description;
            }

            // An equal value returns early, so no redundant Description notification is raised.
            protected set
            {
                if ( _description == value )
                {
                    return;
                }

                _description = value;
                OnPropertyChanged( "Description" );
            }
        }

        /// <summary>
        /// Assigned only by UpdateIcon; the setter raises no PropertyChanged.
        /// </summary>
        public String Icon { get; private set; }

        /// <summary>
        /// Each call adds another subscription, so calling it twice without Deactivate makes every
        /// change be processed twice.
        /// </summary>
        public void Activate()
        {
            if ( _disposed ) throw new ObjectDisposedException( GetType().Name );

            // Listen for further property changes
            Message.PropertyChanged += SystemMessageOnPropertyChanged;

            // Update to get in sync
            Update( String.Empty );
        }

        public void Deactivate()
        {
            if ( _disposed ) throw new ObjectDisposedException( GetType().Name );

            Message.PropertyChanged -= SystemMessageOnPropertyChanged;
        }

        protected void UpdateIcon()
        {
            // Message is null after Dispose, so this guard also covers calls that arrive late.
            if ( _disposed || Message == null )
            {
                return;
            }

            String iconName;
            // Failure and Critical share one icon. Any severity other than these four throws
            // InvalidOperationException.
            switch ( Message.Severity )
            {
                case SystemMessageSeverity.Information:
                    iconName = "system_information_re_info";
                    break;
                case SystemMessageSeverity.Warning:
                    iconName = "system_warning_re_wa";
                    break;
                case SystemMessageSeverity.Failure:
                case SystemMessageSeverity.Critical:
                    iconName = "system_critical_re_no";
                    break;
                default:
                    throw new InvalidOperationException( "Unknown message severity: " + Message.Severity );
            }

            Icon = PathProvider.GetIconPath( iconName );
        }

        protected void UpdateTitle()
        {
            // Goes through the Description setter, so a notification is raised only when the text
            // actually differs.
            Description = Message.Description;
        }

        private void HandleShowSystemMessageDetailCommand()
        {
            // A null action makes the command a no-op.
            if ( _showDetailAction != null )
            {
                _showDetailAction.Invoke( Message );
            }
        }

        private void SystemMessageOnPropertyChanged( Object sender, PropertyChangedEventArgs args )
        {
            if ( _disposed )
            {
                return;
            }

            // A call from another thread re-queues itself with the same arguments. When the queued
            // call runs, the disposed check at the top is repeated.
            if ( !_dispatcher.CheckAccess() )
            {
                _dispatcher.BeginInvoke( () => SystemMessageOnPropertyChanged( sender, args ) );
                return;
            }

            // The icon is recomputed for every change, before the subclass's Update receives the
            // changed message property name.
            UpdateIcon();
            Update( args.PropertyName );
        }

        protected override void Dispose( Boolean disposing )
        {
            if ( disposing && !_disposed )
            {
                // Deactivate must run before the flag is set, because it throws once _disposed is
                // true. Message is cleared only after the unsubscribe has used it.
                Deactivate();
                Message = null;
                _disposed = true;
            }
            base.Dispose( disposing );
        }
    }
}
