/*
 * Three distinct web service modes, each with a second alias name sharing its number.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public enum WebServiceMode
    {
        Inactive,
        Public,
        MCLink,
        NoWebServiceSupport = Inactive,
        Local = Public,
        Remote = MCLink,
    }
}
