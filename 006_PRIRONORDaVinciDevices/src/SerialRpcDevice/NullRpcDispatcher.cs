/*
 * Implements IRpcDispatcher as a dispatcher that does nothing. Registering and unregistering are
 * ignored, and both registration collections are always empty. Attaching a channel or sending a
 * message throws, so no RPC traffic can pass through it.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    public class NullRpcDispatcher : IRpcDispatcher
    {
        public void RegisterProxy(IProxy proxy)
        {
        }

        public void RegisterStub<TTarget>(IStub<TTarget> stub, TTarget serverImplementation) where TTarget : class, IServer
        {
        }

        public void UnregisterProxy(IProxy proxy)
        {
        }

        public void UnregisterStub(IStub stub)
        {
        }

        public void AssignChannel(IRpcChannel rpcChannel)
        {
            throw new InvalidOperationException();
        }

        public ICollection<IProxy> RegisteredProxies
        {
            // A new empty list is built on each read, so items added to it never reach the
            // dispatcher or show up on the next read.
            get { return new List<IProxy>(); }
        }

        public ICollection<IStub> RegisteredStubs
        {
            get { return new List<IStub>(); }
        }

        public int DefaultTimeout => 500;

        public void Send(IRpcMessage message)
        {
            // Send throws a different exception type than AssignChannel, so callers can tell a
            // refused call from a refused channel.
            throw new SpectraOperationFailedException($"Rpc calls are not possible with mocked dispatcher.");
        }
    }
}
