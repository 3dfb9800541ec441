using System;
using System.Collections.ObjectModel;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Base.Ioc
{
   /// <summary>
   /// Gives the whole program access to the application's container: Initialize wraps the container once at
   /// start, Default then resolves through it.
   /// </summary>
   public static class ServiceLocator
   {
      private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ServiceLocator));
      private static IServiceLocator _default;

      /// <exception cref="InvalidOperationException">Thrown before Initialize was called.</exception>
      public static IServiceLocator Default
      {
         get
         {
            IServiceLocator locator = _default;
            if (locator == null)
            {
               throw new InvalidOperationException("The service locator has not been initialized.");
            }

            return locator;
         }
      }

      /// <summary>
      /// Wraps the container; name tells the program that owns it.
      /// </summary>
      public static void Initialize(IocContainer container, string name)
      {
         if (container == null)
         {
            throw new ArgumentNullException("container");
         }

         Log.InfoFormat("Service locator of {0} initialized", name);
         _default = new ContainerServiceLocator(container);
      }

      private sealed class ContainerServiceLocator : IServiceLocator
      {
         private readonly IocContainer _container;

         public ContainerServiceLocator(IocContainer container)
         {
            _container = container;
         }

         public T GetInstance<T>(string key)
         {
            return _container.GetInstance<T>(key);
         }

         public T GetInstance<T>()
         {
            return _container.GetInstance<T>();
         }

         public object GetInstance(Type instanceType, string key)
         {
            return _container.GetInstance(instanceType, key);
         }

         public bool TryGetInstance<T>(string key, out T instance)
         {
            return _container.TryGetInstance(key, out instance);
         }

         public bool TryGetInstance<T>(out T instance)
         {
            return _container.TryGetInstance(out instance);
         }

         public bool TryGetInstance(Type instanceType, string key, out object instance)
         {
            return _container.TryGetInstance(instanceType, key, out instance);
         }

         public Collection<T> CollectInstances<T>() where T : class
         {
            return _container.CollectInstances<T>();
         }

         public bool ContainsRegistration<T>(string key)
         {
            return _container.ContainsRegistration<T>(key);
         }

         public bool ContainsRegistration<T>()
         {
            return _container.ContainsRegistration<T>();
         }
      }
   }
}
