using System.Diagnostics.CodeAnalysis;
namespace PRIRONOR.DaVinci.Devices.Engineering
{
    ///<summary>
    ///enum to identify position control devices by index.
    ///</summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum PositionControlDevice : int
    { 
        /// <summary>
        ///Lifting unit device.
        /// </summary>
        DosingLift = 5, 

        /// <summary>
        ///Coupling pin device (Lid Unit).
        /// </summary>
        DosingModuleCouplingPin = 6, 

        /// <summary>
        ///Puller device (Lid Unit).
        /// </summary>
        DosingModulePuller = 7, 

        /// <summary>
        ///Sample changer (stepper) device.
        /// </summary>
        SampleChanger = 8,

        /// <summary>
        ///Mechanical clamping pin device.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mcp")]
        Mcp = 9,
        // values read by 004 BusinessLogic
        Window = 10 
    }
}
