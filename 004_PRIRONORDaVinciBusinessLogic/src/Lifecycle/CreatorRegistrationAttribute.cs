using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Indicates that a creator with this registration attribute registers an interface as accessible type in the IoC
    /// 
    /// If the type/key is used, the registration is added
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,
                    AllowMultiple = true)]
    public sealed class CreatorRegistrationAttribute : Attribute
    {
        /// <summary>
        /// Declare one attribute per RegisterStaticInstance call in Create.
        /// BridgeCreatorAndActivator, for example, declares IBridgeBase, IBalance and
        /// ICreatorAndActivator with key "BridgeCreator".
        /// </summary>
        public CreatorRegistrationAttribute(Type registeredType)
        {
            RegisteredType = registeredType.ThrowIfNull("registeredType");
        }

        /// <summary>
        /// Key stays null for a typed registration and matches the key passed at registration for a
        /// keyed one.
        /// </summary>
        public Type RegisteredType { get; private set; }

        /// <summary>
        /// Registered types can be Typed or Keyed.
        /// </summary>
        public string Key { get; set; }
    }
}
