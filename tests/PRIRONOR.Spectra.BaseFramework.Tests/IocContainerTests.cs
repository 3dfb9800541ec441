namespace PRIRONOR.Spectra.BaseFramework.Tests
{
  using System;
  using PRIRONOR.Spectra.BaseFramework.Exceptions;
  using PRIRONOR.Spectra.BaseFramework.Ioc;
  using Xunit;

  public class IocContainerTests
  {
    [Fact]
    public void StaticInstances_AreFoundByTypeAndKey()
    {
      var container = new IocContainer();
      var defaultOne = new object();
      var keyed = new object();
      container.RegisterStaticInstance(defaultOne);
      container.RegisterStaticInstance(keyed, "Key");

      Assert.Same(defaultOne, container.GetInstance<object>());
      Assert.Same(keyed, container.GetInstance(typeof(object), "Key"));
      Assert.True(container.ContainsRegistration<object>("Key"));
      Assert.False(container.ContainsRegistration<string>());
    }

    [Fact]
    public void MissingEntry_ThrowsOnGetAndGivesFalseOnTryGet()
    {
      var container = new IocContainer();
      string found;

      Assert.Throws<SpectraUnavailableResourceException>(() => container.GetInstance<string>());
      Assert.False(container.TryGetInstance(out found));
      Assert.Null(found);
    }

    [Fact]
    public void DeferredInstance_IsCreatedOnceUntilItsCacheIsCleared()
    {
      var container = new IocContainer();
      int created = 0;
      container.RegisterDeferredInstance(() => { created++; return new object(); }, "view");
      Assert.Empty(container.CollectInstances<object>());

      object first = container.GetInstance<object>("view");
      Assert.Same(first, container.GetInstance<object>("view"));
      Assert.Single(container.CollectInstances<object>());

      container.ClearCachedInstance<object>("view");
      Assert.NotSame(first, container.GetInstance<object>("view"));
      Assert.Equal(2, created);
    }

    [Fact]
    public void Factory_CreatesANewInstanceOnEachLookup()
    {
      var container = new IocContainer();
      container.RegisterFactory(() => new object(), "f");
      Assert.NotSame(container.GetInstance<object>("f"), container.GetInstance<object>("f"));
    }

    [Fact]
    public void UnregisterEntries_RemovesAllKeysOfTheTypeOnly()
    {
      var container = new IocContainer();
      container.RegisterStaticInstance<IDisposable>(new System.IO.MemoryStream(), "a");
      container.RegisterStaticInstance<IDisposable>(new System.IO.MemoryStream(), "b");
      container.RegisterStaticInstance("text");

      container.UnregisterEntries<IDisposable>();

      Assert.False(container.ContainsRegistration<IDisposable>("a"));
      Assert.False(container.ContainsRegistration<IDisposable>("b"));
      Assert.Equal("text", container.GetInstance<string>());
    }
  }
}
