/*
 * Compatibility of a head with a module, including the missing sample changer case.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
	public enum DosingHeadModuleCompatibility
	{
		Compatible,
		IncompatibleWithModule,
		MissingSampleChanger
	}
}
