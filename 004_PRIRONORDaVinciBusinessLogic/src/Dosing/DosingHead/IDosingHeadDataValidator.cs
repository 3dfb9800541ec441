/*
 * Validates dosing head input fields, mostly given as text, and returns a string result for each
 * field. Remaining quantity checks are split by powder or liquid and by Xpr or Xpe.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public interface IDosingHeadDataValidator
    {
        string ValidateSubstanceName(string substanceName);

        string ValidateLotId(string lotId);

        string ValidateIdLabel(string label);

        string ValidateIdValue(string value);

        string ValidateMolarMass(string molarMass);

        string ValidatePurity(string purity);

        string ValidateDensity(string density);

        string ValidateRemainingPowderQuantityXpr(string quantity);

        string ValidateRemainingLiquidQuantityXpr(string quantity);

        string ValidateRemainingPowderQuantityXpe(string quantity);

        string ValidateRemainingLiquidQuantityXpe(string quantity);

        /// <summary>
        /// There are two ValidateDosingLimit overloads. This one takes text plus a minValue bound.
        /// The other takes a parsed uint? limit and a number of dosages.
        /// </summary>
        string ValidateDosingLimit(string limit, int minValue);

        string ValidateQuantosDosingLimit(string limit);

        string ValidatePumpPressure(string pressure);

        string ValidateExpiryDate(DateTime? expiryDate);

        string ValidateDosingLimit(uint? dosingLimit, uint numberOfDosages);
    }
}
