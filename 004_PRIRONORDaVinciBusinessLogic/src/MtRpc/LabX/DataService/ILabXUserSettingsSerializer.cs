/*
 * Converts LabX user settings to and from a string.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    public interface ILabXUserSettingsSerializer
    {
        LabXUserSettings Deserialize(string userSettings);
        string Serialize(LabXUserSettings userSettings);
    }
}
