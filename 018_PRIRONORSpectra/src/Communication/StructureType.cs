namespace PRIRONOR.Spectra.MtSics.Communication
{
    /// <summary>
    /// Structure of a SICS command's data: none, or a string. A command descriptor takes it as its
    /// command level.
    /// </summary>
    public static class StructureType
    {
        public const short DT_NONE = 0;

        public const short DT_STRING = 2;
    }
}
