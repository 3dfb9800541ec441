namespace PRIRONOR.DaVinci.Devices.Engineering 
{
    ///<summary>
    ///enum to identify rotational speed control devices by index.
    ///</summary>
    public enum RotationalSpeedControlDevice : int
    {
        /// <summary>
        ///Rotation device - currently the only rotational speed control device.
        /// </summary>
        DosingModuleRotation = 0 
    }
}
