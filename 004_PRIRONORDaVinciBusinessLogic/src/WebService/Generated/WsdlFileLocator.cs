/*
 * Declares an empty public class with no members or behaviour.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Generated
{
    public class WsdlFileLocator
    {
    }
}
