namespace PRIRONOR.DaVinci.Base.Threading
{
    /// <summary>
    /// Provides basic implementation for <see cref="IFreezable"/>.
    /// </summary>
    public abstract class Freezable : IFreezable
    {
        private readonly object _lockObject = new object();
        private bool _isFrozen;

        /// <summary>
        /// Gets value indicating whether this instance is frozen.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is frozen; otherwise, <c>false</c>.
        /// </value>
        public bool IsFrozen
        {
            get { lock (_lockObject) { return _isFrozen; } }
        }

        /// <summary>
        /// Gets the lock object used to synchronize access to this instance.
        /// </summary>
        /// <value>The lock.</value>
        protected object Lock
        {
            get { return _lockObject; }
        }

        /// <summary>
        /// Marks this instance as "frozen" and disallow any further modification.
        /// </summary>
        public void Freeze()
        {
            // Freezing is one-way: no member here ever sets the flag back to false on this
            // instance.
            lock (_lockObject)
            {
                _isFrozen = true;
            }
        }

        /// <summary>
        /// Clones this instance with the basic MemberwiseClone() method,
        /// and then resets the frozen state of the clone.
        /// </summary>
        /// <returns>A shallow copy of this instance.</returns>
        public IFreezable ShallowCopy()
        {
            // MemberwiseClone copies the frozen flag too, which is why it is cleared on the next
            // line.
            Freezable freezable = (Freezable)MemberwiseClone();

            // The clone shares the lock object with the original, so both instances synchronize on
            // the same monitor. Only the frozen flag is reset; referenced objects stay shared.
            freezable._isFrozen = false;

            return freezable;
        }
    }
}
