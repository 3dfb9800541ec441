using System.IO;
using System.Reflection;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// This class provides the folder structure of system.
    /// </summary>
    public static class FolderStructureProvider
    {
        #region New
        /// <summary>
        /// Initializes the static members of the <see cref="FolderStructureProvider"/> class.
        /// </summary>
        static FolderStructureProvider()
        {
            // Resolves the folder of the module that holds this class, not the current working
            // directory, so the icon paths stay correct whatever directory the program is started
            // from. Only the first module of the executing assembly is used; for a single-module
            // assembly that is the file loaded from disk.
            ApplicationDirectory = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName)); //Bin directory
            // All icon paths are built once in the static constructor by plain string
            // concatenation with backslash separators, so they are Windows paths that are never
            // checked for existence here. With the program installed in C:\App\Bin this yields
            // C:\App\Bin\Icons\Neutral\Positive.
            IconsDirectoryNeutralPositive = ApplicationDirectory.FullName + @"\Icons\Neutral\Positive";
            IconsDirectoryNeutralNegative = ApplicationDirectory.FullName + @"\Icons\Neutral\Negative";
            IconsDirectoryNeutralColor = ApplicationDirectory.FullName + @"\Icons\Neutral\Color";
            // The coloured sets sit directly under Icons, while the neutral sets have an extra
            // Neutral level split into Positive, Negative and Color.
            IconsDirectoryBlue = ApplicationDirectory.FullName + @"\Icons\Blue";
            IconsDirectoryGreen = ApplicationDirectory.FullName + @"\Icons\Green";
            IconsDirectoryGrey = ApplicationDirectory.FullName + @"\Icons\Grey";
            IconsDirectoryOrange = ApplicationDirectory.FullName + @"\Icons\Orange";
        }

        /// <summary>
        /// Gets the application directory.
        /// </summary>
        /// <value>
        /// The application directory.
        /// </value>
        public static DirectoryInfo ApplicationDirectory { get; private set; }

        /// <summary>
        /// Gets or sets the icons directory neutral - Format: Saved as 32 x 32 pixel with 96 dpi.
        /// </summary>
        /// <value>
        /// The icons directory neutral positive.
        /// </value>
        public static string IconsDirectoryNeutralPositive { get; private set; }
        /// <summary>
        /// Gets or sets the icons directory neutral - Format: Saved as 32 x 32 pixel with 96 dpi.
        /// </summary>
        /// <value>
        /// The icons directory neutral negative.
        /// </value>
        public static string IconsDirectoryNeutralNegative { get; private set; }
        /// <summary>
        /// Gets or sets the icons directory neutral - Format: Saved as 32 x 32 pixel with 96 dpi.
        /// </summary>
        /// <value>
        /// The icons directory neutral color.
        /// </value>
        public static string IconsDirectoryNeutralColor { get; private set; }

        /// <summary>
        /// Gets or sets the icons directory blue - Format: Saved as 32 x 32 pixel with 96 dpi.
        /// </summary>
        /// <value>
        /// The icons directory blue.
        /// </value>
        public static string IconsDirectoryBlue { get; private set; }

        /// <summary>
        /// Gets or sets the icons directory green - Format: Saved as 32 x 32 pixel with 96 dpi.
        /// </summary>
        /// <value>
        /// The icons directory green.
        /// </value>
        public static string IconsDirectoryGreen { get; private set; }

        /// <summary>
        /// Gets or sets the icons directory grey - Format: Saved as 32 x 32 pixel with 96 dpi.
        /// </summary>
        /// <value>
        /// The icons directory grey.
        /// </value>
        public static string IconsDirectoryGrey { get; private set; }

        /// <summary>
        /// Gets or sets the icons directory orange - Format: Saved as 32 x 32 pixel with 96 dpi.
        /// </summary>
        /// <value>
        /// The icons directory orange.
        /// </value>
        public static string IconsDirectoryOrange { get; private set; }

        #endregion New
    }
}
