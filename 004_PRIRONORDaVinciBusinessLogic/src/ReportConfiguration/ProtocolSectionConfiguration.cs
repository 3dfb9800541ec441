using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration
{
    /// <summary>
    /// Holds information about possible and actual protocol parts for a protocol section.
    /// </summary>
    /// <typeparam name="TProtocolSection">The type of the protocol section.</typeparam>
    /// <typeparam name="TProtocolPart">The type of the protocol part.</typeparam>
    public class ProtocolSectionConfiguration<TProtocolSection, TProtocolPart> : 
        IProtocolSectionConfiguration<TProtocolSection, TProtocolPart>,
        IProtocolSectionConfiguration<TProtocolSection>,
        IFreezable
    {
        /// <summary>
        /// Only the keys carry meaning: a part is active if it is present. The bool value is always
        /// true.
        /// </summary>
        private Dictionary<TProtocolPart, bool> _parts;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolSectionConfiguration{TProtocolSection,TProtocolPart}"/> class.
        /// </summary>
        /// <param name="section">The protocol section.</param>
        /// <param name="availableParts">The available protocol parts.</param>
        public ProtocolSectionConfiguration(TProtocolSection section, ReadOnlyCollection<TProtocolPart> availableParts)
        {
            _parts = new Dictionary<TProtocolPart, bool>();
            Section = section;
            AvailableParts = availableParts;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolSectionConfiguration{TProtocolSection,TProtocolPart}"/> class.
        /// </summary>
        /// <param name="original">The original.</param>
        protected ProtocolSectionConfiguration(ProtocolSectionConfiguration<TProtocolSection, TProtocolPart> original)
        {
            // The dictionary is copied so the copy's parts can change without affecting a frozen
            // original. Section and AvailableParts are shared.
            _parts = new Dictionary<TProtocolPart, bool>(original._parts);
            Section = original.Section;
            AvailableParts = original.AvailableParts;
        }

        /// <summary>
        /// Gets the protocol section.
        /// </summary>
        public TProtocolSection Section { get; private set; }

        /// <summary>
        /// Gets a read only collection of all possible protocol parts.
        /// </summary>
        public ReadOnlyCollection<TProtocolPart> AvailableParts { get; private set; }

        /// <summary>
        /// Gets a read only collection of the current active protocol parts.
        /// </summary>
        public IEnumerable<TProtocolPart> ActiveParts
        {
            // A new list is returned so callers cannot change the internal set.
            get { return new List<TProtocolPart>(_parts.Keys); }
        }

        /// <summary>
        /// Gets a value indicating whether the concrete protocol part is active.
        /// </summary>
        /// <param name="part">The protocol part.</param>
        public bool IsPartActive(TProtocolPart part)
        {
            return _parts.ContainsKey(part);
        }

        /// <summary>
        /// Sets the value whether the protocol part is active.
        /// </summary>
        /// <param name="part">The protocol part.</param>
        /// <param name="active">if set to <c>true</c> the protocol part is active otherwise it is inactive.</param>
        public void SetPart(TProtocolPart part, bool active)
        {
            // Adding an already active part or removing an inactive one does nothing.
            CheckIsNotFrozen();

            if (active && !_parts.ContainsKey(part))
            {
                _parts.Add(part, true);
            }
            else if (!active && _parts.ContainsKey(part))
            {
                _parts.Remove(part);
            }
        }

        /// <summary>
        /// Sets all the active protocol parts.
        /// </summary>
        /// <param name="activeParts">The active protocol parts.</param>
        public void SetActiveParts(IEnumerable<TProtocolPart> activeParts)
        {
            CheckIsNotFrozen();

            // Distinct prevents ToDictionary throwing on duplicate parts. A null argument throws,
            // and an empty one clears all parts.
            _parts = activeParts.Distinct().ToDictionary(part => part, part => true);
        }

        /// <summary>
        /// Gets a value indicating whether this object is frozen (immutable) or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is frozen; otherwise, <c>false</c>.
        /// </value>
        public bool IsFrozen { get; private set; }

        /// <summary>
        /// When this method is called the current instance of <see cref="IFreezable"/> becomes immutable.
        /// </summary>
        public void Freeze()
        {
            // Freezing is one way. To change a frozen configuration, take a ShallowCopy, which
            // starts unfrozen.
            IsFrozen = true;
        }

        /// <summary>
        /// Returns a shallow copy of the current instance of <see cref="IFreezable"/>.
        /// </summary>
        /// <returns>
        /// A shallow copy of the current instance of <see cref="IFreezable"/>.
        /// </returns>
        public virtual IFreezable ShallowCopy()
        {
            // Derived classes override this so the copy keeps their own fields.
            return new ProtocolSectionConfiguration<TProtocolSection, TProtocolPart>(this);
        }

        /// <summary>
        /// Checks if the instance is not frozen and throws otherwise.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">If the instance is frozen.</exception>
        protected void CheckIsNotFrozen()
        {
            if (IsFrozen)
            {
                throw new InvalidOperationException("This configuration is frozen and must not be changed!");
            }
        }

        public override string ToString()
        {
            string activePartsAsString = string.Join(", ", ActiveParts.Select(activePart => activePart.ToString()).ToArray());

            return "Section={0}, IsFrozen={1}, ActiveParts={2}".FormatInvariant(Section, IsFrozen, activePartsAsString);
        }
    }
}
