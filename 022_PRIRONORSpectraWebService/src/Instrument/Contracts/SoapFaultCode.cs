namespace PRIRONOR.Spectra.WebService.Instrument.Contracts
{
    /// <summary>
    /// SOAP 1.1 fault codes: the request was wrong (Client) or handling it failed (Server).
    /// </summary>
    public enum SoapFaultCode
    {
        Client,
        Server,
    }
}
