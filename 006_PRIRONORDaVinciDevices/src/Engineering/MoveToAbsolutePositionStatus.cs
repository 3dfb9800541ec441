namespace PRIRONOR.DaVinci.Devices.Engineering
{
    ///<summary>
    ///enum to identify the moving status after asynchronous MoveToAbsolutePosition.
    ///</summary>
    public enum MoveToAbsolutePositionStatus : int
    { 
        /// <summary>
        ///Position reached.
        /// </summary>
        Positioned,

        /// <summary>
        ///Error (includes timeout).
        /// </summary>
        Error
    }
}
