namespace PRIRONOR.Spectra.MtRpc.Serializer
{
    /// <summary>
    /// Interface for custom types to implement own serialization procedures.
    /// </summary>
    public interface ICustomSerializable
    {
        /// <summary>
        /// Unique hierarchy id of custom type. A hierarchy id of 0 means that no hirarchy exists.
        /// Max. list of type inheritance is 255. If more than 255 nested types shall be serialized 
        /// the current go internal list mechanism shall be enabled.
        /// </summary>
        byte HierarchyId
        {
            // Being a byte, the id is limited to 0 through 255, so at most 255 nonzero ids can
            // mark types in a hierarchy. Each implementing type must return a fixed value, because
            // the reading side cannot agree on a type whose id changes between calls.
            get;
        }

        /// <summary>
        /// Get custom serialized data. No error handding shall be done.
        /// </summary>
        /// <param name="writer">Writer instance to append property values.</param>
        void GetObjectData(SerializerWriter writer);

        /// <summary>
        /// Set custom serialized data. Error handding shall be done.
        /// SerializerReader.Length shall be used to ensure data consistance.
        /// </summary>
        /// <param name="reader">Reader instance to parse property values.</param>
        void SetObjectData(SerializerReader reader);


    }
}
