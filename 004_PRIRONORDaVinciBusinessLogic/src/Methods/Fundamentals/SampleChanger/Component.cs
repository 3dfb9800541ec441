namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    /// <summary>
    /// The type of the component
    /// </summary>
    public enum Component
    {
        /// <summary>
        /// The first component of a solution.
        /// </summary>
        FirstComponent = 0,

        /// <summary>
        /// The second component of a solution.
        /// </summary>
        SecondComponent = 1,
        Sensor = 4,
        Dosing = 5,
    }
}
