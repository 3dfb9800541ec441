namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Delegate for retrieving a <see cref="DosingProcessInfo"/>.
    /// </summary>
    /// <returns>The newly created <see cref="DosingProcessInfo"/>.</returns>
    public delegate DosingProcessInfo GetDosingProcessInfoDelegate();
}
