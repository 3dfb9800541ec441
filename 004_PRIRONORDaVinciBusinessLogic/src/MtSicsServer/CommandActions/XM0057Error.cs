/*
 * XM0057 error codes: None 0, NoTagAttached 1, ReaderBusy 2, ErrorReadingTag 3.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum XM0057Error
    {
        None = 0,
        NoTagAttached,
        ReaderBusy,
        ErrorReadingTag
    }
}
