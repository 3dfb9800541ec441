namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;

    /// <summary>
    /// Thrown when a unit is not defined in its category or a value cannot be converted to a unit.
    /// </summary>
    [Serializable]
    public class PhysicalValueConversionException : Exception
    {
        public PhysicalValueConversionException(string message)
            : base(message)
        {
        }
    }
}
