/*
 * Builds a migration script whose SQL text comes from an embedded resource in an assembly. The
 * text is looked up by a partial, case-insensitive name each time Script is read, rather than
 * being held in memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Database
{
	public class ResourceMigrationScript : DatabaseMigrationScript
	{
		/// <summary>
		/// GetCallingAssembly resolves to the assembly of the code that calls this constructor, so
		/// resources are searched there.
		/// </summary>
		public ResourceMigrationScript(string scriptName, VersionInfo currentVersion, VersionInfo targetVersion)
			: this(scriptName, Assembly.GetCallingAssembly(), currentVersion, targetVersion)
		{
		}

		public ResourceMigrationScript(string scriptName,
		                               Assembly containingAssembly,
		                               VersionInfo currentVersion,
		                               VersionInfo targetVersion)
		: base("--", currentVersion, targetVersion)
		{
			ContainingAssembly = ParameterHelper.ThrowIfNull(containingAssembly, "containingAssembly");
			ScriptName = ParameterHelper.ThrowIfNullOrEmpty(scriptName, "scriptName");
		}

		public virtual string ScriptName
		{ 
			get;
			private set;
		}

		public virtual Assembly ContainingAssembly
		{ 
			get;
			private set;
		}

		public override string Script
		{
			get {
				// Takes the first resource name that contains ScriptName after its first
				// character, ignoring case. For example, "App.Scripts.v2.sql" contains "v2.sql" at
				// index 12. If no name matches, First throws InvalidOperationException.
				string scriptResourceName = ContainingAssembly.GetManifestResourceNames().First(s => s.IndexOf(ScriptName, StringComparison.OrdinalIgnoreCase) > 0);
				using (Stream stream = ContainingAssembly.GetManifestResourceStream(scriptResourceName))
				{
					// GetManifestResourceStream can return null, so a missing stream throws here
					// instead of inside StreamReader.
					using (StreamReader streamReader = new StreamReader(ParameterHelper.ThrowIfNull(stream, "stream")))
					{
						return streamReader.ReadToEnd();
					}
				}
			}
		}
	}
}
