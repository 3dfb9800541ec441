/*
 * Groups the migration scripts that belong to one product version. The array constructor feeds the
 * collection constructor, which rejects a null product version or a null script collection.
 */
using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Database
{
	/// <summary>
	///		A basic step in a database migration.
	/// </summary>
	public class DatabaseMigrationStep
	{
		/// <summary>
		/// The array is copied into a new List, so later changes to the caller's array do not
		/// affect this step. A null array throws before the copy is made.
		/// </summary>
		public DatabaseMigrationStep(VersionInfo productVersion, params DatabaseMigrationScript[] databaseMigrationScripts):
			this(productVersion, new List<DatabaseMigrationScript>(ParameterHelper.ThrowIfNull(databaseMigrationScripts, "databaseMigrationScripts")))
		{
		}

		public DatabaseMigrationStep(VersionInfo productVersion, ICollection<DatabaseMigrationScript> databaseMigrationScripts)
		{
			ProductVersion = ParameterHelper.ThrowIfNull(productVersion, "productVersion");
			// The collection is stored as given, not copied, so callers who keep a reference see
			// any edits made through this property.
			DatabaseMigrationScripts = ParameterHelper.ThrowIfNull(databaseMigrationScripts, "databaseMigrationScripts");
		}

		public VersionInfo ProductVersion
		{ 
			get;
			private set;
		}

		public ICollection<DatabaseMigrationScript> DatabaseMigrationScripts
		{ 
			get;
			private set;
		}
	}
}
