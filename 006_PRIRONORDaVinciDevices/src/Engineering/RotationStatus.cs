namespace PRIRONOR.DaVinci.Devices.Engineering
{
    ///<summary>
    ///enum to identify the rotation status of a rotational speed control device.
    ///</summary>
    public enum RotationStatus : int
    { 
        /// <summary>
        ///Rotation has not been started.
        /// </summary>
        Stopped, 

        /// <summary>
        ///Rotation has not been started due to an error.
        /// </summary>
        StoppedDueToError, 

        /// <summary>
        ///Rotation is ongoing.
        /// </summary>
        Intermediate, 

        /// <summary>
        ///The speed could not be reached.
        /// </summary>
        SpeedNotReached, 

        /// <summary>
        ///Target rotational speed has been reached.
        /// </summary>
        Rotating
    }
}
