using System.CodeDom.Compiler;

namespace PRIRONOR.Spectra.Database
{
    /// <remarks>
    /// Design pattern is a mix between domain-data-source and domain-object.
    /// Data access is layered between data access obejc and data mapper.
    /// </remarks>
    public class SystemDataRepository
    {
        /// <summary>
	    /// Tables:
        /// <para>VersionInfo</para>
	    /// Views:
	    /// Stored procedures:
	    /// </summary>
        /// <param name="commandFactory">A command factory instance.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public SystemDataRepository(ICommandFactory commandFactory)
        {
   	        VersionInfo = new VersionInfoRepository(commandFactory);
        }

        /// <summary>
        /// Provides methods to work with 'VersionInfo' database table.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public IVersionInfoRepository VersionInfo
    	{
	        get;
    	    private set;
    	}
    }
}
