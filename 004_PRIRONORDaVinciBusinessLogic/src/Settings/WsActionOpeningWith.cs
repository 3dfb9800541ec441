/*
 * Opening amounts in quarter steps, ordered from full opening (zero) down to a quarter.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public enum WsActionOpeningWith
    {
        Percent100,
        Percent75,
        Percent50,
        Percent25
    }
}
