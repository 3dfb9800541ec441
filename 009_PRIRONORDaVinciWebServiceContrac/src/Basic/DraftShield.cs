using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    /// <summary>Contains the draft shield ID and description, such as 'top door'.</summary>
    [XmlType(Namespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("Contains the draft shield ID and description, such as 'top door'.")]
    public class DraftShield
    {
        /// <summary>Gets or sets the draft shield ID.</summary>
        [MultilineDescription("The draft shield ID.")]
        public string DraftId { get; set; }

        /// <summary>Gets or sets the draft shield description.</summary>
        [MultilineDescription("The draft shield description.")]
        public string Description { get; set; }

        /// <summary>Serves as a hash function for a particular type.</summary>
        /// <returns>A hash code for the current <see cref="DraftShield"/>.</returns>
        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal shields always give equal
            // hash codes; a null field counts as 0.
            int hashCode = DraftId != null ? DraftId.GetHashCode() : 0;
            // Multiplying by the odd prime 397 before the XOR makes order matter, so swapping the
            // ID and description values usually gives a different hash. Overflow wraps silently in
            // the default unchecked context.
            hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);

            return hashCode;
        }

        /// <summary>Determines whether the specified <see cref="System.Object"/> is equal to this instance.</summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Rejects null and any unrelated type before the cast below; a subclass instance still
            // passes this test.
            if (!(obj is DraftShield))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The cast selects the private typed overload below, not this override, so there is no
            // recursion.
            return Equals((DraftShield)obj);
        }

        private bool Equals(DraftShield typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            // String operators compare by value and ordinal case, so "A" and "a" are different
            // shields, and two null IDs are equal.
            if (DraftId != typedObject.DraftId)
            {
                return false;
            }

            if (Description != typedObject.Description)
            {
                return false;
            }

            return true;
        }
    }
}
