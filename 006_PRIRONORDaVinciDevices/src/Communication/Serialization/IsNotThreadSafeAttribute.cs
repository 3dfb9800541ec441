namespace PRIRONOR.Spectra.Communication.Serialization
{
    using System;

    /// <summary>
    /// Marks a class whose members must be synchronized by the caller; the text says how.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class IsNotThreadSafeAttribute : Attribute
    {
        public IsNotThreadSafeAttribute(string synchronizationHint)
        {
            SynchronizationHint = synchronizationHint;
        }

        public string SynchronizationHint { get; private set; }
    }
}
