/*
 * Kinds of dosing head: powder, liquid, and the test and service variants.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
	public enum DosingHeadType
	{
        Powder,
        PowderTest,
        Liquid,
        MinWeighTest,
        Service,
	}
}
