using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Indicates that the creator with this dependency Attribute has a dependency to the creator of the Type in Parameter
    /// typed/keyed Instance.
    /// 
    /// If a creator relies on IoC to resolve a dependency the corresponding creator dependency attribute should be declared on the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,
                    AllowMultiple = true)]
    public sealed class CreatorDependencyAttribute : Attribute
    {
        /// <summary>
        /// Declare one attribute per dependency; AllowMultiple permits several on a class, told
        /// apart by type and Key.
        /// </summary>
        public CreatorDependencyAttribute(Type dependentType)
        {
            DependentType = dependentType.ThrowIfNull("dependentType");
        }

        /// <summary>
        /// A typed dependency leaves Key null. A keyed one, such as IWorker with "BusinessWorker",
        /// sets Key to the same key that Create passes to GetInstance.
        /// </summary>
        public Type DependentType { get; private set; }

        /// <summary>
        /// Dependent instances can be Typed or Keyed.
        /// </summary>
        public string Key { get; set; }
    }
}
