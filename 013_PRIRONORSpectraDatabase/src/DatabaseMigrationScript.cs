using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Database
{
	/// <summary>
	///		A basic database migration script.
	/// </summary>
	public class DatabaseMigrationScript
	{
		/// <summary>
		/// CurrentVersion is left null, so this script carries no stated starting version.
		/// </summary>
		public DatabaseMigrationScript(string script, VersionInfo targetVersion):
			this(script, null, targetVersion)
		{
		}

		public DatabaseMigrationScript(string script, VersionInfo currentVersion, VersionInfo targetVersion)
		{
			// The script must be non-empty; the target version is required while the current
			// version may be null.
			Script = ParameterHelper.ThrowIfNullOrEmpty(script, "script");
			CurrentVersion = currentVersion;
			TargetVersion = ParameterHelper.ThrowIfNull(targetVersion, "targetVersion");
		}

		/// <summary>
		///		Gets the SQL script to perform the migration step.
		/// </summary>
		public virtual string Script
		{ 
			get;
			private set;
		}

		/// <summary>
		///		Gets the current version of the database.
		/// </summary>
		public virtual VersionInfo CurrentVersion
		{ 
			get;
			private set;
		}

		/// <summary>
		///		Gets the version of the database after the script has been executed.
		/// </summary>
		public virtual VersionInfo TargetVersion
		{ 
			get;
			private set;
		}
	}
}
