/*
 * Transport for the web service connection: HTTP, which is zero and the default, or HTTPS.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public enum WebServiceConnectionType
    {
        Http,
        Https
    }
}
