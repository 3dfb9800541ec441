namespace PRIRONOR.Spectra.BaseFramework.Tests
{
  using System;
  using System.Text;
  using PRIRONOR.Spectra.BaseFramework.Exceptions;
  using Xunit;

  public class HelperTests
  {
    [Fact]
    public void Crc16_MatchesTheCcittCheckValue()
    {
      byte[] data = Encoding.ASCII.GetBytes("x123456789");
      Assert.Equal(0x29B1, new Crc16Calculator().ComputeChecksum(data, 1, 9));
      Assert.Equal(0xFFFF, new Crc16Calculator().ComputeChecksum(data, 0, 0));
    }

    [Fact]
    public void VersionComparer_RanksAnAbsentPartAboveAnyNumber()
    {
      Assert.Equal(1, VersionComparer.Compare(new Version(1, 2), new Version(1, 2, 0)));
      Assert.Equal(-1, VersionComparer.Compare(new Version(1, 2, 5), new Version(1, 3)));
      Assert.True(VersionComparer.LeftSmallerOrEqualRight(new Version(1, 2, 3, 4), new Version(1, 2, 3, 4)));
      Assert.True(VersionComparer.IsOptional(new Version(int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue)));
    }

    [Fact]
    public void GetFullMessage_ListsTheInnerExceptions()
    {
      var exception = new InvalidOperationException("outer", new ArgumentException("bad"));
      Assert.Equal("InvalidOperationException: outer" + Environment.NewLine + "--- Inner ArgumentException: bad", exception.GetFullMessage());
      Assert.Equal("<null> exception", ((Exception)null).GetFullMessage());
    }

    [Fact]
    public void GetMountRootPath_GivesTheFirstPathSegment()
    {
      string root = System.IO.Path.DirectorySeparatorChar + "mnt";
      Assert.Equal(root, PathHelper.GetMountRootPath(System.IO.Path.Combine(root, "sd", "x")));
      Assert.Throws<ArgumentException>(() => PathHelper.GetMountRootPath("relative"));
    }

    [Fact]
    public void ByteArrayCompare_NeedsSameLengthAndContent()
    {
      Assert.True(new byte[] { 1, 2 }.Compare(new byte[] { 1, 2 }));
      Assert.False(new byte[] { 1, 2 }.Compare(new byte[] { 1, 3 }));
      Assert.False(new byte[] { 1 }.Compare(new byte[] { 1, 2 }));
    }

    [Fact]
    public void DirectoryHelper_EmptiesADirectoryAndDeletesSelectedFiles()
    {
      string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dir, "sub"));
      System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "keep.txt"), "");
      System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "drop.log"), "");

      DirectoryHelper.DeleteSelectedFiles(dir, name => name.EndsWith(".log"));
      Assert.Equal(new[] { "keep.txt" }, Array.ConvertAll(System.IO.Directory.GetFiles(dir), System.IO.Path.GetFileName));

      DirectoryHelper.CreateEmptyDirectory(dir);
      Assert.Empty(System.IO.Directory.GetFileSystemEntries(dir));
      DirectoryHelper.DeleteRecursive(dir);
      Assert.False(System.IO.Directory.Exists(dir));
    }
  }
}
