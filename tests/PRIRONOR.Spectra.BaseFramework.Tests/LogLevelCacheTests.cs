namespace PRIRONOR.Spectra.BaseFramework.Tests
{
  using System;
  using log4net;
  using log4net.Core;
  using log4net.Repository.Hierarchy;
  using Xunit;

  public class LogLevelCacheTests
  {
    [Fact]
    public void IsActive_FollowsTheLevelAfterAConfigurationChange()
    {
      var hierarchy = (Hierarchy)LogManager.CreateRepository(Guid.NewGuid().ToString());
      hierarchy.Root.Level = Level.Info;
      hierarchy.Configured = true;
      var cache = new LogLevelCache(LogManager.GetLogger(hierarchy.Name, "test"), Level.Debug);
      Assert.False(cache.IsActive);

      hierarchy.Root.Level = Level.Debug;
      hierarchy.RaiseConfigurationChanged(EventArgs.Empty);

      Assert.True(cache.IsActive);
    }
  }
}
