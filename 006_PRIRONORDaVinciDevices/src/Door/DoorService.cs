/*
 * Wraps a door device obtained from a provider delegate, logging and passing open, close,
 * push-pull and status calls through to it, and re-raising its status and command events with this
 * service as sender. Activate must run before any other member: it fetches the device, copies its
 * available and suspended door lists, subscribes to its events and then initializes it.
 * Deactivate, also reached through Dispose, unsubscribes and clears the device and both lists, so
 * members that use them fail with a null reference until Activate runs again. GetAllDoorStatus
 * collects a status per door and tolerates per-door device failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.ServiceModel.Interfaces;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Api.LowLevel;

namespace PRIRONOR.DaVinci.Devices.Door
	{
    public sealed class DoorService : IDoorService
		{
			private static readonly ILog Logger = LogManager.GetLogger( typeof(DoorService) );

			#region fields

			/// <summary>
			/// Called only in Activate, so each activation asks the provider for a device;
			/// construction never touches it.
			/// </summary>
			private readonly Func<IDoor> _doorProvider;
	    /// <summary>
	    /// Device and door-list copies, all null until Activate and set back to null by Deactivate.
	    /// </summary>
	    private IDoor _door;
	    private IList<DoorIdentifier> _availableDoors;
	    /// <summary>
	    /// Filled from ISuspendedDoor when the device implements it, otherwise an empty list, so
	    /// GetAllDoorStatus can always append it.
	    /// </summary>
	    private IList<DoorIdentifier> _suspendedDoors;

			/// <summary>
			/// Doors that count as linear for HasLinearDoor.
			/// </summary>
			private readonly List<DoorIdentifier> _linearDoors = new List<DoorIdentifier>
				{
					DoorIdentifier.LeftOuter,
					DoorIdentifier.LeftInner,
					DoorIdentifier.RightInner,
					DoorIdentifier.RightOuter,
					DoorIdentifier.Top
				};
		
			#endregion

			public DoorService( Func<IDoor> doorProvider )
			{
				// Only checks the delegate for null; it is not invoked here.
				_doorProvider = doorProvider.ThrowIfNull( "doorProvider" );
			}

			private void OnDoorCommandStarted( object sender, DoorCommandEventArgs e )
			{
				FireDoorCommandStarted( e.DoorIdentifier, e.DoorCommandType );
			}

			private void OnDoorCommandFinished( object sender, DoorCommandEventArgs e )
			{	
				FireDoorCommandFinished( e.DoorIdentifier, e.DoorCommandType );
			}

			private void OnDoorStatusChanged( object sender, DoorStatusChangedEventArgs doorStatusChangedEventArgs )
			{
				// Forwards the device's own event args unchanged, replacing only the sender.
				DoorStatusChanged.Raise( this, doorStatusChangedEventArgs );
			}

			public bool HasLinearDoor
			{
				get
				{
					// Reads the device's AvailableDoors rather than the list copied in Activate;
					// for example a device offering only Top gives true, since Top is in the
					// linear list.
					bool result = _door.AvailableDoors
										.Any( id => _linearDoors.Contains( id ) );
					return result;
				}
			}

		    public bool HasInnerDoors
		    {
		        get
		        {
		            // A device offering only LeftOuter and RightOuter gives false.
		            bool result = _door.AvailableDoors
                                .Any( identifier => identifier == DoorIdentifier.LeftInner ||
		                                                    identifier == DoorIdentifier.RightInner );
		            return result;
		        }
		    }

		    public void UpdateDoorStateCache()
		    {
		        _door.UpdateDoorStateCache();
		    }

		    public void Open( IDictionary<DoorIdentifier, int> doorsToBeOpened )
			{
				// Logs one line per entry, door and requested aperture, then sends the whole
				// dictionary to the device in a single Open call.
				doorsToBeOpened.DoForEach( d => Logger.DebugFormat( "Open door: {0} to aperture {1}.", d.Key, d.Value ) );
				_door.Open( doorsToBeOpened );
			}

			public void Open( IDictionary<DoorIdentifier, int> doorsToBeOpened, AsyncCallback<bool> onOpenFinished )
			{
				doorsToBeOpened.DoForEach( d => Logger.DebugFormat( "Open door: {0} to aperture {1}.", d.Key, d.Value ) );
				// The callback goes straight to the device; this service never reads its result.
				_door.Open( doorsToBeOpened, onOpenFinished );
			}

            public void Close( IEnumerable<DoorIdentifier> doorsToBeClosed )
			{
					// Logs each requested door, then hands the whole sequence to the device in one
					// Close call.
					doorsToBeClosed.DoForEach( d => Logger.DebugFormat( "Close linear door: {0}.", d ) );
					_door.Close( doorsToBeClosed );
			}

            public void Close( IEnumerable<DoorIdentifier> doorsToBeClosed, AsyncCallback<bool> onCloseFinished )
			{
					doorsToBeClosed.DoForEach( d => Logger.DebugFormat( "Close linear door: {0}.", d ) );
					_door.Close( doorsToBeClosed, onCloseFinished );	
			}

			public void SetPushPullOpeningWith( DoorIdentifier doorIdentifier, int openingWidth )
			{
					_door.SetPushPullOpeningWith( doorIdentifier, openingWidth );
			}

			public void SetPushPullActivation( DoorIdentifier doorIdentifier, bool enablePushPull )
			{
					_door.SetPushPullActivation( doorIdentifier, enablePushPull );
			}

			public Status GetDoorStatus( DoorIdentifier doorIdentifier )
			{
				return _door.GetDoorStatus( doorIdentifier );
			}

			public IDictionary<DoorIdentifier, Status> GetAllDoorStatus( bool includeSuspendedDoors )
			{
				Logger.DebugFormat( "Get all door status (includeSuspendedDoors == {0}.", includeSuspendedDoors );
				var result = new Dictionary<DoorIdentifier, Status>();
                // ToList makes a copy, so appending suspended doors leaves _availableDoors
                // unchanged.
                List<DoorIdentifier> doorIdentifiers = _availableDoors.ToList();
				if ( includeSuspendedDoors )
				{
					// A door present in both lists would make the Add below throw on the duplicate
					// key.
					doorIdentifiers.AddRange( _suspendedDoors );
				}
				foreach ( var doorIdentifier in doorIdentifiers )
				{				
					// Error is the fallback kept when the device throws a SpectraException; any
					// other exception type leaves this method.
					Status status = Generated.Status.Error;
					try
					{
						 status = _door.GetDoorStatus( doorIdentifier );
					}
					catch ( SpectraException ex )
					{
						Logger.Warn( "GetAllDoorStatus() GetDoorStatus for {} threw an exception", ex );
					}
					result.Add( doorIdentifier, status );
				}

				return result;
			}

			public ServiceStatus DoorDeviceServiceStatus
			{
				get { return _door.ServiceStatus; }
			}

			public IEnumerable<DoorIdentifier> AvailableDoors
			{
				// Returns the list copied in Activate, which is null before Activate and after
				// Deactivate.
				get { return _availableDoors; }
			}

			public int GetOpeningWidth( DoorIdentifier doorIdentifier )
			{
				return _door.GetOpeningWidth( doorIdentifier );
			}

			public event EventHandler<DoorStatusChangedEventArgs> DoorStatusChanged;

			public void OpenRadialLeft()
			{
				Logger.Debug( "Open radial door to the left." );
				// Radial doors are driven by a single device command rather than per-door
				// apertures.
				_door.SendCommand( Generated.Command.OpenLeft );
			}

	        public void OpenRadialLeft( AsyncCallback<bool> onOpenRadialLeftFinished )
			{
				Logger.Debug( "Open radial door to the left." );
				_door.SendCommand( Generated.Command.OpenLeft, onOpenRadialLeftFinished );
			}

			public void OpenRadialRight()
			{
				Logger.Debug( "Open radial door to the right." );
				_door.SendCommand( Generated.Command.OpenRight );
			}

			public void OpenRadialRight( AsyncCallback<bool> onOpenRadialRightFinished )
			{
				Logger.Debug( "Open radial door to the right." );
				_door.SendCommand( Generated.Command.OpenRight, onOpenRadialRightFinished );
			}

			public void Close()
			{
				Logger.Debug( "Close all doors." );
				// Passes no door list, unlike the Close overloads above.
				_door.Close();
			}

			public event EventHandler<DoorCommandEventArgs> DoorCommandFinished;

			private void FireDoorCommandFinished( DoorIdentifier doorIdentifier, DoorCommandType doorCommandType )
			{
				// Wraps the door and command type in fresh event args for this service's
				// subscribers.
				DoorCommandFinished.Raise( this, new DoorCommandEventArgs( doorIdentifier, doorCommandType ) );
			}

			public event EventHandler<DoorCommandEventArgs> DoorCommandStarted;

			private void FireDoorCommandStarted( DoorIdentifier doorIdentifier, DoorCommandType doorCommandType )
			{
				DoorCommandStarted.Raise( this, new DoorCommandEventArgs( doorIdentifier, doorCommandType ) );
			}

			#region IDisposable

			public void Dispose()
			{
				// A second call does nothing, because Deactivate returns early once _door is null.
				Deactivate();
			}

			#endregion

			#region Service methods

			public void Activate()
			{
				_door = _doorProvider().ThrowIfNull( "door" );
				_availableDoors = _door.AvailableDoors.ToList();
				// Copies the suspended list so later device changes do not alter what
				// GetAllDoorStatus reports.
				_suspendedDoors = ( _door as ISuspendedDoor ) != null ? ( ( ISuspendedDoor ) _door ).SuspendedDoors.ToList() : new List<DoorIdentifier>();
				// Handlers are attached before Initialize so events raised during initialization
				// already reach this service's subscribers.
				RegisterEvents();

				_door.Initialize();
			}

			public void Deactivate()
			{
			    // Guard makes Deactivate a no-op when never activated or already deactivated.
			    if ( _door != null )
			    {
			        // Must run before _door is cleared, since unsubscribing needs the device
			        // reference.
			        DeregisterEvents();
			        _door = null;
			        _availableDoors = null;
			        _suspendedDoors = null;
			    }
			}

			private void RegisterEvents()
			{
				_door.DoorStatusChanged += OnDoorStatusChanged;
				_door.DoorCommandStarted += OnDoorCommandStarted;
				_door.DoorCommandFinished += OnDoorCommandFinished;
			}

			private void DeregisterEvents()
			{
				_door.DoorStatusChanged -= OnDoorStatusChanged;
				_door.DoorCommandStarted -= OnDoorCommandStarted;
				_door.DoorCommandFinished -= OnDoorCommandFinished;
			}

			#endregion

		}


	}
