namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    /// <summary>
    /// Defines a signal processing block from Loadcell server.
    /// </summary>
    public class SignalProcessingBlock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignalProcessingBlock"/> class.
        /// </summary>
        /// <param name="id">The block's unique identifier.</param>
        /// <param name="state">The block's state.</param>
        public SignalProcessingBlock(ushort id, SignalProcessingBlockState state)
        {
            // The id is kept as given and is the value to pass back when changing this block's
            // state; the state is a snapshot taken at construction.
            BlockId = id;
            BlockState = state;
        }

        /// <summary>
        /// Gets the Block Id. This id needs to be used when trying to change the block state.
        /// </summary>
        public ushort BlockId { get; private set; }

        /// <summary>
        /// Gets the Block State.
        /// </summary>
        public SignalProcessingBlockState BlockState { get; private set; }
    }
}
