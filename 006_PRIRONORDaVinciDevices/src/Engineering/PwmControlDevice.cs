namespace PRIRONOR.DaVinci.Devices.Engineering 
{
    ///<summary>
    ///enum to identify Pwm control devices by index.
    ///</summary>
    public enum PwmControlDevice : int
    {
        /// <summary>
        ///Tapper device - currently the only pwm control device.
        /// </summary>
        DosingModuleTapper = 0 
    }
}
