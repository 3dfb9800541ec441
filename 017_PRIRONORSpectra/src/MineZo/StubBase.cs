/*
 * Base for server-side RPC stubs. It stores an interface id and version and, when given a server,
 * registers itself and that server with a dispatcher, taking the default one from the IoC
 * container if none is passed. Disposing unregisters the stub, and derived classes supply the
 * request handler table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.Spectra.MineZo
{
	public abstract class StubBase<TTarget> : IDisposable, IStub<TTarget>
		where TTarget : class, IServer
	{
		private readonly Int16 _interfaceId;

		private readonly Byte _interfaceVersion;

		private readonly IRpcDispatcher _dispatcher;

		private Boolean _disposed;

		public abstract IEnumerable<RequestHandlerDefinition<TTarget>> RequestHandlerDefinitions { get; }

		#region Constructors

		[SuppressMessage(
			"Microsoft.Usage",
			"CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Implementing classes are generated, no errors should occur.")]
		protected StubBase(Int16 interfaceId, Byte interfaceVersion, TTarget server)
			: this(interfaceId, interfaceVersion, server, IocContainer.Default.GetInstance<IRpcDispatcher>())
		{
		}

		[SuppressMessage(
			"Microsoft.Usage",
			"CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Implementing classes are generated, no errors should occur.")]
		protected StubBase(Int16 interfaceId, Byte interfaceVersion, TTarget server, IRpcDispatcher dispatcher)
			: this(interfaceId, interfaceVersion)
		{
			// The server is checked before the dispatcher, so a null server throws even when the
			// dispatcher is null too.
			if (server == null)
			{
				throw new ArgumentNullException("server");
			}
			_dispatcher = dispatcher.ThrowIfNull("dispatcher");
			_dispatcher.RegisterStub(this, server);
		}

		/// <summary>
		/// A stub built this way has no dispatcher and is never registered, so Dispose has nothing
		/// to unregister.
		/// </summary>
		protected StubBase(Int16 interfaceId, Byte interfaceVersion)
		{
			_interfaceId = interfaceId;
			_interfaceVersion = interfaceVersion;
		}

		#endregion

		public Int16 InterfaceId
		{
			get
			{
				return _interfaceId;
			}
		}

		public Byte InterfaceVersion
		{
			get
			{
				return _interfaceVersion;
			}
		}

		#region Dispose

		public void Dispose()
		{
			// The flag is set before Dispose(true) runs, so repeated calls unregister only once.
			if (!_disposed)
			{
				_disposed = true;

				Dispose(true);
			}

			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(Boolean disposing)
		{
			if (disposing && _dispatcher != null)
			{
				_dispatcher.UnregisterStub(this);
			}
		}

		~StubBase()
		{
			// Passing false skips unregistering.
			Dispose(false);
		}

		#endregion
	}
}
