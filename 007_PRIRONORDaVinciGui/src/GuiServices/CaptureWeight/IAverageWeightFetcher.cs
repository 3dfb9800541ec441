/*
 * Captures an average weight for a reference piece count and reports it through a callback taking
 * a nullable decimal.
 */
using System;


namespace PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight {
    public interface IAverageWeightFetcher {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void CaptureAverageWeight(int referenceNumberOfPieces, Action<decimal?> updateAverageWeightCallback);
    }
}
