namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// This enumeration is used to specify the lifetime of an object that is mapped against some sort of key.
    /// The management of objects with lifetime requirements is implemented higher up in the call stack,
    /// which typically is the application. Often an implementation of the factory pattern is used to create objects
    /// and for extended lifetimes a cache is used.
    /// </summary>
    public enum InstanceLifetime
    {
        /// <summary>
        /// Application implies that the defined entity is cached uniquely for the whole application.
        /// It is only utilized when no other object with PerActiveContext or PerVisibility lifetimes exists for the same key.
        /// </summary>
        PerApplication,
        /// <summary>
        /// ActiveContext implies that the defined entity is cached uniquely for the whole scope.
        /// It is only utilized when no other object with PerVisibility lifetimes exists for the same key.
        /// </summary>
        PerActiveContext,
        /// <summary>
        /// PerVisibility implies that the defined entity is cached uniquely for its visibility and
        /// therefore has the highest priority.
        /// </summary>
        PerVisibility
    }
}
