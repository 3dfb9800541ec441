using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Threading
{
    /// <summary>
    /// Represents a freezable property of references and values. The getter access is a read and the setter a write operation.
    /// They are both synchronized by a freezable lock object to ensure thread safety operations on this property.
    /// </summary>
    /// <remarks>Timing of value copying determines safety and succeeding thread execution of an operation.</remarks>
    /// <typeparam name="T">Type of value used e.g. reference type or value type</typeparam>
    public class FreezableProperty<T>
    {
        private readonly object _lockObject;
        private readonly IFreezable _freezable;
        private T _value;

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
        public FreezableProperty(IFreezable freezable, object lockObject)
        {
            // The lock object should be the one Freeze uses, otherwise a value could be written
            // after Freeze returns. Neither argument is checked for null; a null freezable fails
            // on the first SetValue.
            _freezable  = freezable;
            _lockObject = lockObject;
        }

        /// <summary>
        /// Sets the value of the freezable property.
        /// </summary>
        /// <returns><c>true</c> if the value was changed; otherwise, <c>false</c>.</returns>
        /// <exception cref="InvalidOperationException">If value is modified when the instance is in frozen state.</exception>
        public Boolean SetValue(T value)
        {
            Boolean isChanged;

            // The frozen check and the write happen under one lock, so a concurrent Freeze on the
            // same lock cannot slip in between them.
            lock (_lockObject)
            {
                if (_freezable.IsFrozen)
                {
                    throw new InvalidOperationException("Freeze state must not be frozen.");
                }

                // Object.Equals handles null on either side, so setting null over null reports no
                // change. Equal values are not stored again.
                if (!Object.Equals(_value, value))
                {
                    _value = value;

                    isChanged = true;
                }
                else
                {
                    isChanged = false;
                }
            }

            return isChanged;
        }

        /// <summary>
        /// Gets the value of the freezable property.
        /// </summary>
        /// <returns>The value contained in the freezable property.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public T GetValue()
        {
            T value;

            lock (_lockObject)
            {
                // Only the read of the field is locked; a reference type is returned shared, so
                // later mutation of that object is not guarded.
                value = _value;
            }

            return value;
        }
    }
}
