namespace PRIRONOR.Spectra.BaseFramework.Ioc
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;

  using PRIRONOR.Spectra.BaseFramework.Exceptions;

  /// <summary>
  /// Holds components by their registered type and a key (an empty key is the default entry): static instances,
  /// deferred instances (created by their creator on the first lookup, then cached) and factories (a new instance
  /// on each lookup).
  /// </summary>
  public class IocContainer : IInstanceProvider, IDisposable
  {
    private static readonly IocContainer DefaultContainer = new IocContainer();

    private readonly Dictionary<Type, Dictionary<string, Entry>> _entries = new Dictionary<Type, Dictionary<string, Entry>>();
    private readonly object _lock = new object();

    /// <summary>
    /// Gets the process-wide container.
    /// </summary>
    public static IocContainer Default
    {
      get { return DefaultContainer; }
    }

    public void RegisterStaticInstance<T>(T instance)
    {
      RegisterStaticInstance(instance, null);
    }

    /// <summary>
    /// Registers an existing instance under <typeparamref name="T"/> and the key; a previous entry of the same type and key is replaced.
    /// </summary>
    public void RegisterStaticInstance<T>(T instance, string key)
    {
      Register(typeof(T), key, new Entry { Instance = instance, IsCreated = true });
    }

    /// <summary>
    /// Registers a creator that is run on the first lookup; its instance is kept until <see cref="ClearCachedInstance{T}"/>.
    /// </summary>
    public void RegisterDeferredInstance<T>(Func<T> creator, string key)
    {
      ParameterHelper.ThrowIfNull(creator, "creator");
      Register(typeof(T), key, new Entry { Creator = () => creator(), IsCached = true });
    }

    /// <summary>
    /// Registers a factory that creates a new instance on each lookup.
    /// </summary>
    public void RegisterFactory<T>(Func<T> factory, string key)
    {
      ParameterHelper.ThrowIfNull(factory, "factory");
      Register(typeof(T), key, new Entry { Creator = () => factory() });
    }

    public T GetInstance<T>()
    {
      return GetInstance<T>(null);
    }

    public T GetInstance<T>(string key)
    {
      return (T)GetInstance(typeof(T), key);
    }

    /// <exception cref="SpectraUnavailableResourceException">Thrown if nothing is registered for the type and key.</exception>
    public object GetInstance(Type instanceType, string key)
    {
      object instance;
      if (!TryGetInstance(instanceType, key, out instance))
      {
        throw new SpectraUnavailableResourceException(string.Format("No instance of {0} is registered under the key '{1}'.", instanceType, key));
      }

      return instance;
    }

    public bool TryGetInstance<T>(out T instance)
    {
      return TryGetInstance(null, out instance);
    }

    public bool TryGetInstance<T>(string key, out T instance)
    {
      object result;
      bool found = TryGetInstance(typeof(T), key, out result);
      instance = found ? (T)result : default(T);
      return found;
    }

    /// <summary>
    /// A missing entry and an entry that resolves to null both give false.
    /// </summary>
    public bool TryGetInstance(Type instanceType, string key, out object instance)
    {
      Entry entry;
      lock (_lock)
      {
        entry = Find(instanceType, key);
      }

      instance = entry == null ? null : entry.Resolve();
      return instance != null;
    }

    public bool ContainsRegistration<T>()
    {
      return ContainsRegistration<T>(null);
    }

    public bool ContainsRegistration<T>(string key)
    {
      lock (_lock)
      {
        return Find(typeof(T), key) != null;
      }
    }

    /// <summary>
    /// Returns the instances of <typeparamref name="T"/> that exist under any key: static ones and deferred ones
    /// already created. Nothing is created here.
    /// </summary>
    public Collection<T> CollectInstances<T>() where T : class
    {
      lock (_lock)
      {
        Dictionary<string, Entry> byKey;
        var result = new Collection<T>();
        if (_entries.TryGetValue(typeof(T), out byKey))
        {
          foreach (Entry entry in byKey.Values.Where(e => e.IsCreated && e.Instance != null))
          {
            result.Add((T)entry.Instance);
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Drops the created instance of a deferred entry, so the next lookup creates a new one.
    /// </summary>
    public void ClearCachedInstance<T>(string key)
    {
      lock (_lock)
      {
        Entry entry = Find(typeof(T), key);
        if (entry != null)
        {
          entry.ClearCache();
        }
      }
    }

    public void ClearCachedInstances<T>()
    {
      lock (_lock)
      {
        Dictionary<string, Entry> byKey;
        if (_entries.TryGetValue(typeof(T), out byKey))
        {
          foreach (Entry entry in byKey.Values)
          {
            entry.ClearCache();
          }
        }
      }
    }

    public void UnregisterEntry<T>(string key)
    {
      lock (_lock)
      {
        Dictionary<string, Entry> byKey;
        if (_entries.TryGetValue(typeof(T), out byKey))
        {
          byKey.Remove(key ?? string.Empty);
        }
      }
    }

    /// <summary>
    /// Removes the entries of <typeparamref name="T"/> under all keys.
    /// </summary>
    public void UnregisterEntries<T>()
    {
      lock (_lock)
      {
        _entries.Remove(typeof(T));
      }
    }

    /// <summary>
    /// Removes all entries.
    /// </summary>
    public void UnregisterEntries()
    {
      lock (_lock)
      {
        _entries.Clear();
      }
    }

    /// <summary>
    /// Removes all entries; the registered instances are not disposed, their owners do that.
    /// </summary>
    public void Dispose()
    {
      UnregisterEntries();
    }

    private void Register(Type type, string key, Entry entry)
    {
      lock (_lock)
      {
        Dictionary<string, Entry> byKey;
        if (!_entries.TryGetValue(type, out byKey))
        {
          byKey = new Dictionary<string, Entry>();
          _entries.Add(type, byKey);
        }

        byKey[key ?? string.Empty] = entry;
      }
    }

    private Entry Find(Type type, string key)
    {
      Dictionary<string, Entry> byKey;
      Entry entry;
      return _entries.TryGetValue(type, out byKey) && byKey.TryGetValue(key ?? string.Empty, out entry) ? entry : null;
    }

    private sealed class Entry
    {
      public object Instance;
      public bool IsCreated;
      public bool IsCached;
      public Func<object> Creator;

      public object Resolve()
      {
        if (Creator == null)
        {
          return Instance;
        }

        if (!IsCached)
        {
          return Creator();
        }

        lock (this)
        {
          if (!IsCreated)
          {
            Instance = Creator();
            IsCreated = true;
          }

          return Instance;
        }
      }

      public void ClearCache()
      {
        if (IsCached)
        {
          lock (this)
          {
            Instance = null;
            IsCreated = false;
          }
        }
      }
    }
  }
}
