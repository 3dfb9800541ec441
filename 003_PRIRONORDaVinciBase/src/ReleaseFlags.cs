using System;

namespace PRIRONOR.DaVinci.Base
{
	public static class ReleaseFlags
	{
		static ReleaseFlags()
		{
			// These values are fixed at type initialization, and the private setters mean no code
			// outside this class can change them.
			IsOfficialRelease = true;
			IsLabXInterfaceOnlyOfficialRelease = false;
		}

		/// <summary>
		/// Indicates whether this module is used for an official release.
		/// Provides possibility to enforce checks for development/release without need to deploy a specific release binary.
		/// Use e.g. &lt;PropertyGroup Label="IntegrationEnvironment"&gt;&lt;DefineConstants&gt;RELEASE&lt;/DefineConstants&gt;&lt;/PropertyGroup&gt; for project dependent setting of IsOfficialRelease.
		/// </summary>
		public static Boolean IsOfficialRelease { get; private set; }

		/// <summary>
		/// Indicates whether this module only used for an official Lab/X release, i.e. on VMware build server.
		/// </summary>
		public static Boolean IsLabXInterfaceOnlyOfficialRelease { get; private set; }
	}
}
