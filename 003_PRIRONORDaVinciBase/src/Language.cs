/*
 * Lists the application languages with explicit values 0 to 11. English is 0, so an unset Language
 * field reads as English.
 */
namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Language of the application.
    /// </summary>
    public enum Language
    {
        English = 0,
        German = 1,
        Spanish = 2,
        French = 3,
        Italian = 4,
        Japanese = 5,
        Portuguese = 6,
        Russian = 7,
        Chinese = 8,
        Polish = 9,
        Hungarian = 10,
        Czech = 11
    }
}
