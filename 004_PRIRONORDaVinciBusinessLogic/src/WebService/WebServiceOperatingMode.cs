namespace PRIRONOR.DaVinci.BusinessLogic.WebService
{
    public enum WebServiceOperatingMode
    {
        /// <summary>
        /// The comments give the intended state conditions; Disabled applies whenever LabX is not
        /// configured.
        /// </summary>
        Disabled,  // !LabXConfigured || WebServiceMode == WebServiceMode.Inactive
        Standby,  // LabXConfigured (&& (WebService enabled) && Password missing)
        LoggedOut, // LabXConfigured && (WebService enabled) && Logged out
        Public, // WebServiceMode == WebServiceMode.Public && LoggedIn
        MCLink, // WebServiceMode == WebServiceMode.MCLink && LoggedIn
    }
}
