using System;
using System.Collections.Generic;
using System.IO;

namespace PRIRONOR.Spectra.BaseFramework {
    
    /// <summary>
    /// Class containing directory helper functions.
    /// </summary>
    public static class DirectoryHelper {
        
        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="path">The path for the directory.</param>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is <see langword="null"/>.</exception>
        public static void CreateDirectory(string path) {
            ParameterHelper.ThrowIfNullOrEmpty(path, "path");
            // An existing directory is left untouched. Directory.CreateDirectory also creates any
            // missing parent directories.
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Creates the empty directory.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is <see langword="null"/>.</exception>
        public static void CreateEmptyDirectory(string path) {
            ParameterHelper.ThrowIfNullOrEmpty(path, "path");

            // delete everything and then recreate the directory
            if (Directory.Exists(path)) {
                // Removes the directory and all its contents, then recreates it. Read-only entries
                // do not block this.
                DeleteRecursiveWorker(path);
            }

            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes all files and directories for and including the given path.
        /// </summary>
        /// <param name="path">The path for the directory which should be deleted.</param>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is <see langword="null"/>.</exception>
        public static void DeleteRecursive(string path) {
            ParameterHelper.ThrowIfNullOrEmpty(path, "path");
            if (Directory.Exists(path)) {
                DeleteRecursiveWorker(path);
            }
        }

        /// <summary>
        /// Deletes the files in the given path that match the file selector.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="fileSelector">The file selector.</param>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="fileSelector"/> is <see langword="null"/>.</exception>
        public static void DeleteSelectedFiles(string path, Predicate<string> fileSelector) {
            ParameterHelper.ThrowIfNullOrEmpty(path, "path");
            ParameterHelper.ThrowIfNull(fileSelector, "fileSelector");

            // check first whether the directory exists
            if (Directory.Exists(path)) {
                var directory = new DirectoryInfo(path);

                // Only files directly in the path are checked, not subdirectories. The selector
                // receives the file name without its directory.
                foreach (FileInfo f in directory.GetFiles()) {
                    if (fileSelector(f.Name)) {
                        // Deleting a read-only file fails, so the attributes are cleared before
                        // each delete.
                        f.Attributes &= ~(FileAttributes.ReadOnly | FileAttributes.Hidden); // first remove any read-only and hidden attributes
                        f.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes everything recursively, starting from the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        private static void DeleteRecursiveWorker(string path) {
            // we need to clear out the read-only and hidden attributes of all directories and files.
            var directoryStack = new Stack<DirectoryInfo>();
            // An explicit stack avoids recursion, so deep trees cannot overflow the call stack.
            directoryStack.Push(new DirectoryInfo(path));

            while (directoryStack.Count > 0) {
                DirectoryInfo dir = directoryStack.Pop();
                // Every directory and file is unmarked before deleting, because a recursive
                // Directory.Delete fails on read-only entries.
                dir.Attributes &= ~(FileAttributes.ReadOnly | FileAttributes.Hidden); // first remove any read-only and hidden attributes

                foreach (FileInfo f in dir.GetFiles()) {
                    f.Attributes &= ~(FileAttributes.ReadOnly | FileAttributes.Hidden); // first remove any read-only and hidden attributes
                }

                foreach (DirectoryInfo d in dir.GetDirectories()) {
                    directoryStack.Push(d);
                }
            }

            // A single delete runs after the whole tree is unmarked. If it fails partway, some
            // content may already be gone.
            Directory.Delete(path, true);
        }
    }
}
