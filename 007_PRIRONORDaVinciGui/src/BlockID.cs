namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Ids of the loadcell signal processing blocks that the service adjustment states screen shows.
    /// The values are the ids that the weighing service requests (1, 7, 8, 9, 16, 34 and 32 or 35).
    /// </summary>
    public static class BlockID
    {
        public const ushort INPUT_PIPELINE_SCALE = 1;
        public const ushort PROD_LINEAR = 7;
        public const ushort PROD_CAL = 8;
        public const ushort USER_CAL = 9;
        public const ushort STANDARD_CAL = 16;
        public const ushort TEMP_CORR = 32;
        public const ushort USER_LINEAR = 34;
        public const ushort BATCH_CAL = 35;
    }
}
