/*
 * Lets many callers use a shared resource at once while a dispose phase runs alone. BeginUse waits
 * while a dispose phase is active, then counts one user. BeginDispose waits until no users remain
 * and no other dispose phase runs. Both waits release the monitor and poll the event with 10 ms
 * timeouts, so a missed signal only delays the retry. Calls must be paired: BeginUse with EndUse,
 * and BeginDispose with EndDispose.
 */
using System;

namespace PRIRONOR.DaVinci.Base.Threading
{
	public class UseDisposeLock : IDisposable
	{
		private volatile bool _disposed;

		private int _activeUserCount;
		private bool _activeDispose;
		private readonly Object _countLock;

		private System.Threading.AutoResetEvent _autoReset;

		public UseDisposeLock()
		{
			_countLock = new Object();
			_autoReset = new System.Threading.AutoResetEvent(false);
		}

		public void BeginUse()
		{
			System.Threading.Monitor.Enter(_countLock); 

			while (_activeDispose)
			{
				// The monitor is released while waiting so that EndDispose can take it and clear
				// the flag.
				System.Threading.Monitor.Exit(_countLock);
				this._autoReset.WaitOne(10, false);
				System.Threading.Monitor.Enter(_countLock); 
			}

			++_activeUserCount;

			System.Threading.Monitor.Exit(_countLock);
		}

		public void EndUse()
		{
			System.Threading.Monitor.Enter(_countLock);
			--_activeUserCount;
			// The event is signalled only when the last user leaves. For example, a count going
			// from 2 to 1 does not wake a waiting disposer.
			if (_activeUserCount == 0)
			{
				_autoReset.Set();
			}
			System.Threading.Monitor.Exit(_countLock);
		}

		public void BeginDispose()
		{
			System.Threading.Monitor.Enter(_countLock); 

			while (this._activeUserCount != 0 || this._activeDispose)
			{
				System.Threading.Monitor.Exit(_countLock);
				this._autoReset.WaitOne(10, false);
				System.Threading.Monitor.Enter(_countLock); 
			}

			this._activeDispose = true;

			System.Threading.Monitor.Exit(_countLock);
		}

		public void EndDispose()
		{
			System.Threading.Monitor.Enter(_countLock);
			this._activeDispose = false;
			this._autoReset.Set();
			System.Threading.Monitor.Exit(_countLock);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A second Dispose call does nothing, so the event is closed only once.
				if (!this._disposed)
				{
					this._disposed = true;
					this.ReleaseResources();
				}
			}
		}

		private void ReleaseResources()
		{
			this._autoReset.Close();
			this._autoReset = null;
		}
	}
}
