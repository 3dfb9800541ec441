/*
 * Result strings; the IOError constant holds the text IoError, so compare against the constant,
 * not the member name.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer
{
    public static class Constants
    {
        public const string Ok = "Ok";
        public const string InvalidDataError = "InvalidDataError";
        public const string IOError = "IoError";
    }
}
