/*
 * Controls a pump device over RPC: it finds the device at start, creates a proxy for outgoing
 * calls and a callback stub for incoming state updates, and tracks asynchronous build and release
 * pressure requests. BuildPressure and ReleasePressure first cancel any pending request, then
 * start a new one through an executor whose proxy call stores the request id returned by the
 * device. OnPumpStateUpdate receives device updates, settles the pending request when a final
 * state arrives with the matching id, and raises PumpStatusUpdate for every supported state. The
 * proxy and stub are only set after OnStarting succeeds, and ReleaseResources clears them again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Pump.Generated;
using PRIRONOR.DaVinci.Devices.RpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Pump
{
    /// <summary>
    /// Event data carrying a pump state and its trigger exactly as they were passed to
    /// OnPumpStateUpdate.
    /// </summary>
    public class PumpStatusUpdateEventArgs : EventArgs
    {
        public PumpStatusUpdateEventArgs( State status, Trigger trigger )
        {
            PumpStatus = status;
            Trigger = trigger;
        }

        public State PumpStatus { get; private set; }

        public Trigger Trigger { get; private set; }
    }

    public class PumpDeviceService : RpcDeviceServiceBase, IPumpCallbackServer, IPumpDeviceService
    {
        private const int DefaultCallTimeout = 2500;
        /// <summary>
        /// Evaluates to 6,000,000 and is the timeout passed to Execute for every build and release
        /// request.
        /// </summary>
        private const int PressureChangeTimeout = 100 * 60 * 1000;
        private const Int16 PumpDeviceType = 89;

        private readonly ProxyFactory<IPumpProxy> _pumpProxyFactory;
        private readonly StubFactory<IPumpCallbackServer, IPumpCallbackStub> _pumpCallbackStubFactory;
        private readonly IRpcDispatcher _dispatcher;

        /// <summary>
        /// Each executor tracks one pending request of its kind and reports completion,
        /// cancellation or failure to the caller's callback.
        /// </summary>
        private readonly AsyncRpcRequestExecutor<IPumpProxy, float, State> _buildPressureRequestExecutor;
        private readonly AsyncRpcRequestExecutor<IPumpProxy, object, State> _releasePressureRequestExecutor;

        /// <summary>
        /// Guards _ongoingRequestId, which proxy calls write and device callbacks read on other
        /// threads.
        /// </summary>
        private readonly object _syncLock = new object();
        /// <summary>
        /// Id the device returned for the latest build or release call, or null when there is none;
        /// only updates carrying this id may settle a request.
        /// </summary>
        private UInt16? _ongoingRequestId;

        public event EventHandler<PumpStatusUpdateEventArgs> PumpStatusUpdate;

        private readonly ThreadSafeReference<IPumpProxy> _proxy = new ThreadSafeReference<IPumpProxy>();

        private readonly ThreadSafeReference<IPumpCallbackStub> _callbackStub = new ThreadSafeReference<IPumpCallbackStub>();

        public PumpDeviceService( ProxyFactory<IPumpProxy> pumpProxyFactory, StubFactory<IPumpCallbackServer, IPumpCallbackStub> pumpCallbackStubFactory,
            IRpcDispatcher dispatcher, ITimerFactory timerFactory, IWorker backgroundWorker )
        {
            _pumpProxyFactory = ParameterHelper.ThrowIfNull( pumpProxyFactory, "pumpProxyFactory" );
            _pumpCallbackStubFactory = ParameterHelper.ThrowIfNull( pumpCallbackStubFactory, "pumpCallbackStubFactory" );
            _dispatcher = ParameterHelper.ThrowIfNull( dispatcher, "dispatcher" );

            RpcCallExecutor<IPumpProxy> rpcCallExecutor = new RpcCallExecutor<IPumpProxy>( this, _proxy );
            _buildPressureRequestExecutor =
                new AsyncRpcRequestExecutor<IPumpProxy, float, State>( Logger, rpcCallExecutor, timerFactory, backgroundWorker,
                    new DelegatingAsyncRequestDefinition<IPumpProxy, float>( "BuildPressure",
                        ( proxy, pressureInBar ) =>
                        {
                            // The proxy call runs inside the lock, so a callback checking the id
                            // waits until the returned id has been stored instead of comparing
                            // against a stale value.
                            lock( _syncLock )
                            {
                                _ongoingRequestId = proxy.BuildPressure( pressureInBar, DefaultCallTimeout );
                            }
                        },
                        MapRpcRequestExceptionDelegate ) );

            _releasePressureRequestExecutor =
                new AsyncRpcRequestExecutor<IPumpProxy, object, State>( Logger, rpcCallExecutor, timerFactory, backgroundWorker,
                    new DelegatingAsyncRequestDefinition<IPumpProxy, object>( "ReleasePressure",
                        ( proxy, parameters ) =>
                        {
                            lock( _syncLock )
                            {
                                _ongoingRequestId = proxy.ReleasePressure( DefaultCallTimeout );
                            }
                        },
                        MapRpcRequestExceptionDelegate ) );
        }

        private static RpcExceptionMapping MapRpcRequestExceptionDelegate( RpcException rpcException )
        {
            return null;
        }

        protected override RpcDeviceServiceStartResult OnStarting( IRpcDeviceLookup rpcDeviceLookup )
        {
            SerialRpcDevice.IRpcDevice rpcDevice;
            try
            {
                // Other exception types are not caught and propagate out of OnStarting.
                rpcDevice = rpcDeviceLookup.LookupSingle( PumpDeviceType, 0 );
                if ( rpcDevice == null )
                {
                    return RpcDeviceServiceStartResult.Unavailable;
                }
            }
            catch( System.TimeoutException timeoutException )
            {
                LogExceptionDuringStartup( timeoutException );
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch( System.IO.IOException ioException )
            {
                LogExceptionDuringStartup( ioException );
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch( System.ObjectDisposedException objectDisposedException )
            {
                LogExceptionDuringStartup( objectDisposedException );
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch( SpectraException spectraException )
            {
                LogExceptionDuringStartup( spectraException );
                return RpcDeviceServiceStartResult.InitializationError;
            }

            // The proxy targets the node id of the device that was found, and the stub is created
            // with this object as its server, which is how OnPumpStateUpdate receives callbacks.
            IPumpProxy pumpProxy = _pumpProxyFactory.Invoke( rpcDevice.NodeId, _dispatcher );
            _proxy.Set( pumpProxy );

            IPumpCallbackStub pumpCallbackStub = _pumpCallbackStubFactory.Invoke( this, _dispatcher );
            _callbackStub.Set( pumpCallbackStub );

            return RpcDeviceServiceStartResult.Success;
        }

        private void LogExceptionDuringStartup( Exception exception )
        {
            Logger.Warn( "OnStarting has failed when trying to access pump. The pump was possibly already disconnected again.", exception );
        }

        protected override void OnShuttingDown()
        {
            // Proxy and stub are released before the pending requests fail, so nothing new reaches
            // the device after shutdown begins.
            ReleaseResources();

            _buildPressureRequestExecutor.Fail( "PumpDeviceService Shutdown" );
            _releasePressureRequestExecutor.Fail( "PumpDeviceService Shutdown" );
        }

        protected override void OnDisposing()
        {
            // The base cleanup runs first, then any pending requests are failed with a reason
            // before the executors are disposed.
            base.OnDisposing();

            _buildPressureRequestExecutor.Fail( "PumpDeviceService Disposal" );
            _releasePressureRequestExecutor.Fail( "PumpDeviceService Disposal" );

            _buildPressureRequestExecutor.Dispose();
            _releasePressureRequestExecutor.Dispose();
        }

        public void BuildPressure( decimal pressure, AsyncCallback<State> onPressureBuilt )
        {
            // At most one pressure request is pending at a time, and a new one always supersedes
            // the previous one.
            ImplicitChancelOngoingBuildOrReleasePressureRequest();
            // The explicit conversion from decimal to float may lose precision for values with
            // many digits.
            _buildPressureRequestExecutor.Execute( (float) pressure, onPressureBuilt, PressureChangeTimeout );
        }

        public void ReleasePressure( AsyncCallback<State> onPressureReleased )
        {
            ImplicitChancelOngoingBuildOrReleasePressureRequest();
            _releasePressureRequestExecutor.Execute( null, onPressureReleased, PressureChangeTimeout );
        }

        public void SetPressureHoldDuration( Int32 duration )
        {
            // The checked cast throws OverflowException for values outside 0 to 65535, for example
            // -1 or 70000, before anything is sent.
            this.Execute( _proxy, proxy => proxy.SetPressureHoldDuration( checked((UInt16) duration) ), "SetPressureHoldDuration" );
        }

        public void ResetPressureHoldTimeout()
        {
            this.Execute( _proxy, proxy => proxy.ResetPressureHoldTimeout(), "ResetPressureHoldTimeout" );
        }

        public State GetCurrentStatus()
        {
            State currentState = this.Execute( _proxy, proxy => proxy.GetCurrentState(), "GetCurrentState" );
            return currentState;
        }

        [RpcRequestHandler( "BusinessWorker" )]
        public void OnPumpStateUpdate( State state, Trigger trigger, UInt16 requestId )
        {
            // NoPressure, Pressurized and Error are final states that settle a request, while
            // Pumping and ReleasingPressure are progress states that are only forwarded to
            // subscribers.
            switch( state )
            {
                case State.NoPressure:
                case State.Pressurized:
                case State.Error:
                    TerminateOngoingBuildOrReleasePressureRequest( state, requestId );
                    break;

                case State.Pumping:
                case State.ReleasingPressure:
                    break;
                default:
                    // An unknown state throws before the event is raised, so subscribers never see
                    // it.
                    throw new NotSupportedException( StringHelper.Format( "State {0} is not supported.", state ) );
            }

            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if the last subscriber detaches on another thread.
            EventHandler<PumpStatusUpdateEventArgs> handler = PumpStatusUpdate;
            if( handler != null )
            {
                handler( this, new PumpStatusUpdateEventArgs( state, trigger ) );
            }
        }

        [SuppressMessage( "Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Failure requests cannot be disposed." )]
        private void ImplicitChancelOngoingBuildOrReleasePressureRequest()
        {
            // Clearing the id makes later updates for the superseded request fail the id match in
            // TerminateOngoingBuildOrReleasePressureRequest, so they cannot settle the new
            // request.
            lock( _syncLock )
            {
                if( _ongoingRequestId.HasValue )
                {
                    _ongoingRequestId = null;
                }
            }

            if( _releasePressureRequestExecutor.IsRequestOngoing )
            {
                _releasePressureRequestExecutor.HandleResultCanceled();
            }

            if( _buildPressureRequestExecutor.IsRequestOngoing )
            {
                _buildPressureRequestExecutor.HandleResultCanceled();
            }
        }

        [SuppressMessage( "Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Failure requests cannot be disposed." )]
        private void TerminateOngoingBuildOrReleasePressureRequest( State state, UInt16 requestId )
        {
            lock( _syncLock )
            {
                // Comparing a UInt16 with a null UInt16? yields not equal, so with no stored id
                // every update returns here; with id 7 stored, an update carrying 6 is ignored and
                // one carrying 7 proceeds.
                if( requestId != _ongoingRequestId )
                {
                    return;
                }

                // The id is cleared under the lock, so a repeated update carrying the same id
                // cannot settle the request twice.
                _ongoingRequestId = null;
            }

            // The final state, including Error, becomes the result of whichever executor still has
            // a pending request.
            if( _buildPressureRequestExecutor.IsRequestOngoing )
            {
                _buildPressureRequestExecutor.HandleResult( state );
            }

            if( _releasePressureRequestExecutor.IsRequestOngoing )
            {
                _releasePressureRequestExecutor.HandleResult( state );
            }
        }

        protected override void ReleaseResources()
        {
            // The callback stub is released before the proxy, which stops incoming updates first.
            _callbackStub.Release();
            _proxy.Release();
        }
    }
}
