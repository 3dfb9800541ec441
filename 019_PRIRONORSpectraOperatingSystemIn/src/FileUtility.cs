/*
 * Wraps System.IO file calls so callers give a bare file name and one or two directories; each
 * method joins them with Path.Combine and uses the same name on both sides. If fileName is rooted,
 * Path.Combine returns it unchanged and the directory argument has no effect.
 */
using System.IO;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    public static class FileUtility
    {
        public static void Copy(string fileName, string sourceDirectory, string targetDirectory)
        {
            string source = Path.Combine(sourceDirectory, fileName);
            string target = Path.Combine(targetDirectory, fileName);

            File.Copy(source, target);
        }

        public static void Move(string fileName, string sourceDirectory, string targetDirectory)
        {
            string source = Path.Combine(sourceDirectory, fileName);
            string target = Path.Combine(targetDirectory, fileName);

            File.Move(source, target);
        }

        /// <summary>
        /// Does nothing when the source file is absent. With overwriteTarget false, an existing
        /// target stays in place and File.Move throws, as Move does.
        /// </summary>
        public static void MoveExisting(string fileName, string sourceDirectory, string targetDirectory, bool overwriteTarget)
        {
            string source = Path.Combine(sourceDirectory, fileName);
            string target = Path.Combine(targetDirectory, fileName);

            if (File.Exists(source))
            {
                // The delete must come first because this File.Move overload will not replace an
                // existing file.
                if (overwriteTarget && File.Exists(target))
                {
                    File.Delete(target);
                }

                File.Move(source, target);
            }
        }

        public static void Delete(string fileName, string directory)
        {
            string target = Path.Combine(directory, fileName);

            File.Delete(target);
        }

        public static bool Exists(string fileName, string directory)
        {
            string target = Path.Combine(directory, fileName);
            return File.Exists(target);
        }
    }
}
