/*
 * Wraps an ADO.NET transaction so that committing or rolling back raises an internal event once
 * the underlying call returns. This lets internal code react to how the transaction ended.
 */
using System;
using System.Data;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Database
{
	public sealed class DatabaseTransaction : IDisposable
	{
		private readonly IDbTransaction _transaction;

		internal DatabaseTransaction()
		{
		}

		internal DatabaseTransaction(IDbTransaction transaction)
		{
			_transaction = transaction.ThrowIfNull("transaction");
		}

		public IsolationLevel IsolationLevel
		{
			get
			{
				return _transaction.IsolationLevel;
			}
		}

		public void Commit()
		{
			// The event is raised only after the underlying commit returns, so a commit that
			// throws never signals Commited.
			_transaction.Commit();
			if (Commited != null)
			{
				Commited();
			}
		}

		internal event TransactionComited Commited;

		public void Rollback()
		{
			_transaction.Rollback();
			if (Rolledback != null)
			{
				Rolledback();
			}
		}

		internal event TransactionRolledback Rolledback;

		internal IDbTransaction Transaction
		{
			get { return _transaction; }
		}

		#region IDisposable implementation

		~DatabaseTransaction()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer passes false, which releases nothing, because the wrapped transaction is a
		/// managed object.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				_transaction.Dispose();
			}
		}

		#endregion IDisposable implementation
	}
}
