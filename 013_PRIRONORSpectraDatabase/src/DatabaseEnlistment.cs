/*
 * Ties a DatabaseTransaction on a DatabaseConnection to the transaction service's current
 * transaction as a volatile enlistment, so that the coordinator's outcome is applied to the
 * database transaction. The constructor enlists right away. Prepare votes on whether the
 * connection is still open. Commit and Rollback apply the outcome and then drop both references.
 * InDoubt is handled as a rollback, and once disposed every notification throws
 * ObjectDisposedException.
 */
using System;
using System.Data;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Transactions;

using log4net;

namespace PRIRONOR.Spectra.Database
{
	class DatabaseEnlistment : IEnlistmentNotification, IDisposable
		{
		#region Private variables
		private DatabaseConnection _connection;
		private DatabaseTransaction _transaction;
		private bool _disposed;
		#endregion
		#region Constructor
		/// <summary>
		/// activate database enlistment
		/// </summary>
		/// <param name="transactionService">transaction service</param>
		/// <param name="connection">current connection</param>
		/// <param name="transaction">current transaction</param>
		public DatabaseEnlistment(ITransactionService transactionService, DatabaseConnection connection,
			DatabaseTransaction transaction)
		{
			transactionService.ThrowIfNull("transactionService");
			Trace.Info("Creating new database enlistment");
			_connection = connection.ThrowIfNull("connection");
			_transaction = transaction.ThrowIfNull("transaction");
			// Enlisting comes after both fields are assigned, so later notifications find the
			// connection and transaction set.
			transactionService.CurrentTransaction.EnlistVolatile(this, EnlistmentOptions.None);
		}
		#endregion
		#region Private methods
		#region IsValid
		/// <summary>
		/// check is valid state
		/// </summary>
		private bool IsValid
		{
			get
			{
				// After Cleanup or Dispose both fields are null, so this stays false from then on;
				// an open connection is also required.
				return _connection != null && _transaction != null &&
					_connection.State == ConnectionState.Open;
			}
		}
		#endregion
		#endregion
		#region IEnlistmentNotification Members
		#region Prepare
		/// <summary>
		/// prepare enlistment
		/// </summary>
		/// <param name="preparingEnlistment">preparing enlistment</param>
		public void Prepare(IPreparingEnlistment preparingEnlistment)
		{
			Trace.Info("Preparing enlistment");
			CheckDisposed();
			// An invalid state votes for rollback instead of throwing, so the coordinator aborts
			// the whole transaction.
			if (IsValid)
				preparingEnlistment.Prepared();
			else
				preparingEnlistment.ForceRollback();
		}
		#endregion
		#region Commit
		/// <summary>
		/// commit
		/// </summary>
		/// <param name="enlistment">enlistment</param>
		public void Commit(IEnlistment enlistment)
		{
			Trace.Info("Committing enlistment");
			CheckDisposed();
			try
			{
				// Unlike Prepare, an invalid state throws here; enlistment.Done is then skipped,
				// but the finally block still clears the references.
				if (!IsValid)
					throw new SpectraOperationFailedException("Invalid operation state!");
				_transaction.Commit();
				enlistment.Done();
			}
			finally
			{
				Cleanup();
			}
		}
		#endregion
		#region Rollback
		/// <summary>
		/// rollback the transaction
		/// </summary>
		/// <param name="enlistment">enlistment</param>
		public void Rollback(IEnlistment enlistment)
		{
			Trace.Info("Rollback enlistment");
			CheckDisposed();
			try
			{
				_transaction.Rollback();
				enlistment.Done();
			}
			finally
			{
				// Runs even when the rollback throws, so the enlistment never keeps the connection
				// or transaction afterwards.
				Cleanup();
			}
		}
		#endregion
		#region InDoubt
		/// <summary>
		/// in doubt
		/// </summary>
		/// <param name="enlistment">enlistment</param>
		public void InDoubt(IEnlistment enlistment)
		{
			// An in-doubt outcome is resolved by rolling back the database transaction.
			Rollback(enlistment);
		}
		#endregion
		#endregion
		#region Cleanup
		/// <summary>
		/// clean up
		/// </summary>
		private void Cleanup()
		{
			_connection = null;
			_transaction = null;
		}
		#endregion
		#region IDisposable Members
		/// <summary>
		/// dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// dispose method
		/// </summary>
		/// <param name="disposing">disposing?</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					// Dispose only drops the references; it neither rolls back the transaction nor
					// closes the connection.
					_transaction = null;
					_connection = null;
				}
				_disposed = true;
			}
		}
		#endregion
		#region CheckDisposed
		/// <summary>
		/// Determines whether this instance is disposed.
		/// </summary>
		private void CheckDisposed()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(typeof(DatabaseEnlistment).Name);
			}
		}
		#endregion
		#region Fields
		private static readonly ILog Trace = LogManager.GetLogger(typeof(DatabaseEnlistment));
		#endregion
		}
}
