using log4net;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using SearchOption = PRIRONOR.DaVinci.Base.FileSystem.SearchOption;

namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater
{
    /// <summary>
    /// Searches for product software packages.
    /// </summary>
    public class ProductSoftwareFinder
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ProductSoftwareFinder));

        /// <summary>
        /// Holds the valid and searchable product software packages, null if the search was not done yet.
        /// </summary>
        private List<ProductSoftwarePackage> _foundPackages;

        /// <summary>
        /// Finds all possible product software packages
        /// </summary>
        /// <param name="searchLocation">The search location.</param>
        /// <returns>List of packages</returns>
        public IList<ProductSoftwarePackage> FindAllPackages(string searchLocation)
        {
            // Each call replaces _foundPackages with a new list, so results from an earlier search
            // never carry over.
            SearchPackages(searchLocation, false);
            return _foundPackages;
        }

        /// <summary>
        /// Finds the first packed of all possible product software packages, searching in the <see cref="ProductSoftwarePackage.PreviousPackageDirectory">directory for
        /// the rollback packages</see>.
        /// </summary>
        /// <returns>A package (if found), otherwise null.</returns>
        public ProductSoftwarePackage FindPreviousPackage()
        {
            return FindFirstPackage(ProductSoftwarePackage.PreviousPackageDirectory);
        }

        /// <summary>
        /// Finds the first packed of all possible product software packages, searching in the <see cref="ProductSoftwarePackage.NewPackageDirectory">directory for
        /// the installation packages</see>.
        /// </summary>
        /// <returns>A package (if found), otherwise null.</returns>
        public ProductSoftwarePackage FindNewPackage()
        {
            return FindFirstPackage(ProductSoftwarePackage.NewPackageDirectory);
        }

        /// <summary>
        /// Finds the first packed of all possible product software packages, searching in the <see cref="ProductSoftwarePackage.CurrentPackageDirectory">directory for
        /// the current package</see>.
        /// </summary>
        /// <returns>A package (if found), otherwise null.</returns>
        public ProductSoftwarePackage FindCurrentPackage()
        {
            return FindFirstPackage(ProductSoftwarePackage.CurrentPackageDirectory);
        }

        /// <summary>
        /// Finds the first packed of all possible product software packages.
        /// </summary>
        /// <param name="searchLocation">The search location.</param>
        /// <returns>First package, or null if none found.</returns>
        internal ProductSoftwarePackage FindFirstPackage(string searchLocation)
        {
            SearchPackages(searchLocation, true);
            // If the location is missing or the search failed, the list is empty, and
            // FirstOrDefault returns null.
            return _foundPackages.FirstOrDefault();
        }

        private void SearchPackages(string searchLocation, bool stopAfterFirst)
        {
            _foundPackages = new List<ProductSoftwarePackage>();
            try
            {
                var fso = new FileSystem();
                // A missing folder is normal, for example when no rollback has happened yet. It
                // yields an empty result and is not an error.
                if (!fso.Directory.Exists(searchLocation))
                {
                    //// do not care to create the directory on the terminal - it is false normal (when no rollback was performed for example)
                    return;
                }

                // The search is recursive, so packages in subfolders are found as well.
                var searchableFiles = fso.Directory.GetFiles(searchLocation, SearchOption.AllDirectories);
                foreach (string packageCandidate in searchableFiles.Where(f => f.EndsWith(".zip", StringComparison.OrdinalIgnoreCase)))
                {
                    try
                    {
                        // A package counts as signed only when a file at exactly its path plus
                        // ".sig" is in the listing. The comparison is ordinal and case-sensitive,
                        // unlike the ".zip" match.
                        bool hasSignatureFile = searchableFiles.Any(f => f == packageCandidate + ".sig");
                        var candidate = new ProductSoftwarePackage(Path.GetDirectoryName(packageCandidate), Path.GetFileName(packageCandidate), hasSignatureFile);
                        // Analyze can throw for a broken candidate. In that case the candidate is
                        // never added, so the list holds only packages that analyzed without an
                        // exception.
                        candidate.Analyze();
                        _foundPackages.Add(candidate);
                        if (stopAfterFirst)
                        {
                            // In first-only mode, the search stops at the first package that
                            // analyzes successfully, not at the first ".zip" file. A corrupt
                            // candidate is skipped and the next one is tried.
                            break;
                        }
                    }
                    catch (Ionic.Zip.ZipException zipException)
                    {
                        // Per-candidate failures are only logged, so one bad package does not
                        // abort the search for the others.
                        Log.Warn("Analyze of package '{0}' probably failed because the zip file is corrupt.".FormatInvariant(packageCandidate), zipException);
                    }
                    catch (Ionic.Zlib.ZlibException zlibException)
                    {
                        Log.Warn("Extract of package '{0}' probably failed because the zip file is corrupt.".FormatInvariant(packageCandidate), zlibException);
                    }
                    catch (FileNotFoundException fileNotFoundException)
                    {
                        Log.Warn("Package candidate '{0}' does not contain the product software information.".FormatInvariant(packageCandidate), fileNotFoundException);
                    }
                    catch (ArgumentNullException argumentNullException)
                    {
                        Log.Warn("The product software information of package '{0}' is not in the expected format.".FormatInvariant(packageCandidate), argumentNullException);
                    }
                    catch (ArgumentException argumentException)
                    {
                        Log.Warn("A device software file of package '{0}' is not in the expected format.".FormatInvariant(packageCandidate), argumentException);
                    }
                    catch (XmlException xmlException)
                    {
                        Log.Warn("The product software information of package '{0}' is not in the expected format.".FormatInvariant(packageCandidate), xmlException);
                    }
                }
            }
            catch (DirectoryNotFoundException directoryNotFoundException)
            {
                // A failure on the whole location leaves whatever packages were already collected
                // in the list.
                Log.Warn("Directory was probably not found under '{0}' because external storage device was removed before the operation started.".FormatInvariant(searchLocation), directoryNotFoundException);
            }
            catch (IOException ioException)
            {
                Log.Warn("IO exception probably occurred on '{0}' because external storage device was removed during operation.".FormatInvariant(searchLocation), ioException);
            }
        }
    }
}
