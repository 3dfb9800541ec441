/*
 * Provides data-access calls for version records on top of the shared DataAccessLayer connection
 * handling. A SystemDataRepository built over this instance performs the queries. The class can
 * list every version record, expose the repository, and look up one object's version. SQLite
 * errors during that lookup are logged and rethrown as SpectraOperationFailedException.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.Spectra.Database
{
	public sealed class SystemDal : DataAccessLayer
	{
		private readonly SystemDataRepository _systemRepository;
		private static readonly ILog Trace = LogManager.GetLogger(typeof(SystemDal));

		public SystemDal(IDatabase database, VersionInfo expectedVersion) :
			base(ParameterHelper.ThrowIfNull(database, "database"), ParameterHelper.ThrowIfNull(expectedVersion, "expectedVersion"))
		{
			// The repository receives this DAL, so its queries go through this instance's database
			// connection.
			_systemRepository = new SystemDataRepository(this);
		}

		public ICollection<VersionInfo> VersionInfoList
		{
			get
			{
				// When there is no connection, an empty list is returned and the database is not
				// queried. Otherwise ToList enumerates the repository into a new list.
				return !Connected ? ((ICollection<VersionInfo>) new List<VersionInfo>()) : ((IRepository<VersionInfo>) _systemRepository.VersionInfo).ToList();
			}
		}

		public IVersionInfoRepository VersionInfoRepository
		{
			get
			{
				return _systemRepository.VersionInfo;
			}
		}

		/// <summary>
		/// Returns the version info for the specified versioned object.
		/// </summary>
		/// <param name="versionedObject">The unique name of the versioned object.</param>
		/// <returns>The version info for the versioned object.</returns>
		/// <exception cref="SpectraOperationFailedException">The version info with the specified versioned object is not found.</exception>
		public VersionInfo GetObjectVersion(string versionedObject)
		{
			ParameterHelper.ThrowIfNullOrEmpty(versionedObject, "versionedObject");
			try
			{
				ICollection<VersionInfo> list = _systemRepository.VersionInfo.SelectByVersionedObject(versionedObject);
				// When several records match, only the first one is returned.
				if (list != null && list.Count > 0) return list.ElementAt(0);
				string message = StringHelper.Format("Version info for versioned object {0} not found in the database.", versionedObject);
				// This exception is not a SQLiteException, so the catch below does not wrap it.
				throw new SpectraOperationFailedException(message);
			}
			catch (SQLiteException ex)
			{
				SystemDal.Trace.Error(ex.Message);
				// The message includes the base class's DalVersion number to help diagnose a
				// version or schema mismatch.
				string message = StringHelper.Format("Unexpected exception while reading with the SystemDal ({0}) from the database. Check the version and schema of the database.", DalVersion.VersionNumber);
				throw new SpectraOperationFailedException(message, ex);
			}
		}

		/// <summary>
		/// Overrides the base connection hooks with no action.
		/// </summary>
		public override void OnConnectionClosed()
		{
		}

		public override void OnConnectionOpened()
		{
		}
	}
}
