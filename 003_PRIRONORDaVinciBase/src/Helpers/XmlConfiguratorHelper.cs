using System.IO;
using System.Reflection;
using log4net;
using log4net.Config;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    /// <summary>
    /// Applies a log4net XML configuration file.
    /// </summary>
    public static class XmlConfiguratorHelper
    {
        /// <summary>
        /// Configures the log4net repository of the assembly from the file.
        /// </summary>
        public static void Configure(Assembly repositoryAssembly, FileInfo configFile)
        {
            XmlConfigurator.Configure(LogManager.GetRepository(repositoryAssembly), configFile);
        }
    }
}
