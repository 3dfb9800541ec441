/*
 * Looks for product software packages: .zip files under a location are wrapped in a
 * ProductSoftwarePackage, analyzed, and kept if analysis raises no error. Each search replaces the
 * stored result list. FindAllPackages returns that list whole, and FindFirstPackage reduces it to
 * its first entry or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace PRIRONOR.Newton.Updater
{
  public class ProductSoftwareFinder
  {
    public IList<ProductSoftwarePackage> FindAllPackages (string searchLocation)
    {
      SearchPackages(searchLocation, false);

      return _foundPackages;
    }

    public ProductSoftwarePackage FindPreviousPackage ()
    {
      return FindFirstPackage(ProductSoftwarePackage.PreviousPackageDirectory);
    }

    public ProductSoftwarePackage FindNewPackage ()
    {
      return FindFirstPackage(ProductSoftwarePackage.NewPackageDirectory);
    }

    public ProductSoftwarePackage FindCurrentPackage ()
    {
      return FindFirstPackage(ProductSoftwarePackage.CurrentPackageDirectory);
    }

    internal ProductSoftwarePackage FindFirstPackage (string searchLocation)
    {
      SearchPackages(searchLocation, true);

      return _foundPackages.FirstOrDefault();
    }

    private void SearchPackages(string searchLocation, bool stopAfterFirst)
    {
      // A fresh list is made for each search, so results never carry over from an earlier call; a
      // list returned earlier keeps its old contents.
      _foundPackages = new List<ProductSoftwarePackage>();

      try
      {
        // A missing location yields no files, so the result is simply empty.
        var files = FileManager.GetAllFiles(searchLocation);

        foreach (var zipFile in files.Where(f => f.EndsWith(".zip", System.StringComparison.OrdinalIgnoreCase)))
        {
          try
          {
            // This is an exact, case-sensitive match on the zip path plus ".sig"; for example,
            // "P\a.zip" needs "P\a.zip.sig".
            var signatureExists = files.Any(f => f == zipFile + ".sig");

            var installer = new ProductSoftwarePackage(Path.GetDirectoryName(zipFile),
              Path.GetFileName(zipFile), signatureExists);
            installer.Analyze();

            _foundPackages.Add(installer);

            // The search stops only after a package has been analyzed without error, so a broken
            // first zip does not end it.
            if (stopAfterFirst)
            {
              return;
            }
          }
          catch (ZipException)
          {
            // Ignore exceptions of invalid zip files.
          }
          catch (FileNotFoundException)
          {
            // Ignore exceptions of inconsistent installer directory due to a simultaneous cleanup.
          }
          catch (ArgumentNullException)
          {
          }
          catch (ArgumentException)
          {
          }
        }
      }
      catch (DirectoryNotFoundException)
      {
        // Ignore not existing search locations
      }
      catch (IOException)
      {
        // Ignore general IO exceptions
      }
    }

    #region Data Members

    private List<ProductSoftwarePackage>
      _foundPackages;

    #endregion
  }
}
