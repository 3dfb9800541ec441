namespace PRIRONOR.Spectra.MtRpc.Serializer
{
    using System;

    /// <summary>
    /// Marks a class as a MIDL data type that is serialized field by field through
    /// <see cref="ICustomSerializable"/>. A plain marker: nothing reads it.
    /// Kept internal to this assembly, the only one that names it (017 MtRpc does not declare it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class SerializableDataAttribute : Attribute
    {
    }
}
