/*
 * Gives names to the numeric error codes of the networking functions. Casting a number to this
 * enum never fails: a code that is not listed simply becomes an unnamed value, so code that
 * handles these values needs a fallback branch.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
	/// <summary>
	/// Error codes returned by the networking functions.
	/// Corresponds to the Microsoft/ReactOS wnet.h.
	/// </summary>
    public enum WNetError
    {
        NoError = 0,
        /// <summary>
        /// Success is an alias of NoError; both are 0 and both are the enum's default value, so a
        /// test against either name gives the same answer.
        /// </summary>
        Success = NoError,
        AccessDenied = 5,
        InvalidDrive = 15,
        CannotFindNetworkPath = 51,
        DuplicateNetworkName = 52,
        NetworkPathNotFound = 53,
        NetworkBusy = 54,
        NetworkResourceOrDeviceNoLongerAvailable = 55,
        NetworkAdapterHardwareError = 57,
        ServerCannotPerformRequested = 58,
        UnexpectedNetworkError = 59,
        NetworkNameNoLongerAvailable = 64,
        NetworkAccessDenied = 65,
        BadDevType = 66,
        BadNetName = 67,
        AlreadyAssigned = 85,
        InvalidPassword = 86,
        InvalidParameter = 87,
        Busy = 142,
        MoreData = 234,
        NoMoreItems = 259,
        BadDevice = 1200,
        DeviceAlreadyRemembered = 1202,
        NoNetOrBadPath = 1203,
        BadProvider = 1204,
        CannotOpenProfile = 1205,
        BadProfile = 1206,
        NetworkError = 1208,
        NoNetwork = 1222,
        Cancelled = 1223,
        WrongPassword = 1326,
        UserLockedOut = 1909,
        WrongUser = 2019,
        BadNetPassword = 2020,
        BadUsername = 2021,
        LogonFailure = 2022,
        BadNetResource = 2023,
        BadPassword = 2024,
        LogonFailureAccountRestrictions = 2025,
        LogonFailureNoGroup = 2026,
        NotSupported = 2027,
        PasswordExpired = 2028,
    }
}
