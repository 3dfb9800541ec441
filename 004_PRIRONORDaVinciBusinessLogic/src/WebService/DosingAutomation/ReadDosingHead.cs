/*
 * Reads one dosing head and fills a caller-supplied response with what it finds, then reports the
 * end of the read through a single string callback. StartReading hands three handlers to a
 * DosingHeadReader: one for powder head data, one for liquid head data and one for errors. The
 * data handlers set the head type, create a fresh DosingHeadInfo and fill it through the
 * PopulateResponse overloads before calling back with an empty string. The error handler calls
 * back with a translated message. StopReading and Dispose raise a flag that makes later data
 * handlers do nothing.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using DosingHeadInfo = PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation.DosingHeadInfo;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    internal class ReadDosingHead : IDisposable
    {
        /// <summary>
        /// Owned by the caller and changed in place, so the caller sees every field written here
        /// once the callback has run.
        /// </summary>
        private readonly ReadDosingHeadResponse _response;
        private readonly DosingHeadReader _dosingHeadReader;
        /// <summary>
        /// An empty string means the read finished or was stopped, and any other text is an error
        /// description; the constructor rejects null.
        /// </summary>
        private readonly Action<string> _readDosingHeadCallback;
        private volatile bool _disposed;
        /// <summary>
        /// Set by StopReading and Dispose and checked only by the two data handlers, so data that
        /// arrives after a stop leaves the response untouched.
        /// </summary>
        private bool _stopRequested;

        public ReadDosingHead(
            ReadDosingHeadResponse response,
            IDosingHeadConfigurationService dosingHeadConfigurationService,
            Action<string> readDosingHeadCallback)
        {
            _response = response;
            _dosingHeadReader = new DosingHeadReader(dosingHeadConfigurationService);
            _readDosingHeadCallback = ParameterHelper.ThrowIfNull(readDosingHeadCallback, "readDosingHeadCallback");
            
        }

        public void StartReading()
        {
            _dosingHeadReader.StartReading(
                OnReadPowderDosingHeadData,
                OnReadLiquidDosingHeadData,
                FinishWithSpecificErrorResponse);
        }

        public void StopReading()
        {
            // The Canceled outcome is set before the callback fires, so a handler that only fills
            // in an outcome when none was cancelled sees it already in place.
            _response.Outcome = Outcome.Canceled;
            _stopRequested = true;
            _dosingHeadReader.StopReading();
            if (_readDosingHeadCallback != null)
            {
                // The empty string signals completion, so a waiting caller is released even if the
                // reader never delivers data.
                _readDosingHeadCallback(string.Empty);
            }
        }

        private void OnReadPowderDosingHeadData(Guid headId, PowderDosingHeadDataForViewingData powderDosingHeadData)
        {
            // Returning here also skips the callback, because StopReading has already sent it.
            if (_stopRequested)
            {
                return;
            }

            _response.HeadType = DosingHeadType.Powder;
            // The PopulateResponseRead overloads write into response.DosingHeadInfo, so it has to
            // exist before they run.
            _response.DosingHeadInfo = new DosingHeadInfo();
            PopulateResponse(_response, powderDosingHeadData.ProductionData);
            // The overload is picked by the static type of SubstanceData, which decides the unit
            // of RemainingQuantity and which extra fields are set.
            PopulateResponseRead(_response, powderDosingHeadData.SubstanceData);
            PopulateResponseRead(_response, powderDosingHeadData.AlgorithmParameterData);
            _readDosingHeadCallback(string.Empty);
        }

        private void OnReadLiquidDosingHeadData(Guid headId, LiquidDosingHeadDataForViewingData liquidDosingHeadData)
        {
            if (_stopRequested)
            {
                return;
            }

            _response.HeadType = DosingHeadType.Liquid;
            _response.DosingHeadInfo = new DosingHeadInfo();
            PopulateResponse(_response, liquidDosingHeadData.ProductionData);
            PopulateResponseRead(_response, liquidDosingHeadData.SubstanceData);
            PopulateResponseRead(_response, liquidDosingHeadData.AlgorithmParameterData);
            _readDosingHeadCallback(string.Empty);
        }

        /// <summary>
        /// This path does not check the stop flag, so an error is passed on even after a stop.
        /// </summary>
        private void FinishWithSpecificErrorResponse(ReadDosingHeadErrorState errorState, string specificException)
        {
            string error = WebServiceTranslation.TranslateEnum(errorState);

            // For example, a translated state "Read failed" with details "Timeout" gives "Read
            // failed: Timeout", and with null or empty details it gives "Read failed" alone.
            if (String.IsNullOrEmpty(specificException))
            {
                Finish(error);
            }
            else
            {
                Finish(StringHelper.Format("{0}: {1}", error, specificException));
            }
        }

        private void Finish(string errorDescription)
        {
            _readDosingHeadCallback(errorDescription);
        }

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing only marks the object and raises the stop flag, so later data handlers return
        /// early.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    _stopRequested = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Fills the fields shared by powder and liquid heads, and the type-specific overloads call
        /// it last.
        /// </summary>
        private static void PopulateResponseRead(ReadDosingHeadResponse response, DosingHeadSubstanceData dosingHeadSubstanceData)
        {
            response.DosingHeadInfo.SubstanceName = dosingHeadSubstanceData.SubstanceName;
            response.DosingHeadInfo.LotId = dosingHeadSubstanceData.LotId;
            // DateTime.MinValue, which is also default(DateTime), counts as no date and becomes
            // null instead of being sent as year 1.
            response.DosingHeadInfo.FillingDate = dosingHeadSubstanceData.HeadFillingDate > DateTime.MinValue ? (DateTime?)dosingHeadSubstanceData.HeadFillingDate : null;
            response.DosingHeadInfo.ExpiryDate = dosingHeadSubstanceData.ExpiryDate > DateTime.MinValue ? (DateTime?)dosingHeadSubstanceData.ExpiryDate : null;
            response.DosingHeadInfo.Id1Label = dosingHeadSubstanceData.Id1Name;
            response.DosingHeadInfo.Id1Value = dosingHeadSubstanceData.Id1Value;
            response.DosingHeadInfo.Id2Label = dosingHeadSubstanceData.Id2Name;
            response.DosingHeadInfo.Id2Value = dosingHeadSubstanceData.Id2Value;
            response.DosingHeadInfo.Id3Label = dosingHeadSubstanceData.Id3Name;
            response.DosingHeadInfo.Id3Value = dosingHeadSubstanceData.Id3Value;
            // MolarMass and Purity are sent with a unit only when a value is present, and stay
            // null otherwise.
            response.DosingHeadInfo.MolarMass = dosingHeadSubstanceData.MolarMass != null ? new ValueWithUnit(dosingHeadSubstanceData.MolarMass.Value, Unit.mgPerMmol) : null;
            response.DosingHeadInfo.Purity = dosingHeadSubstanceData.Purity != null ? new ValueWithUnit(dosingHeadSubstanceData.Purity.Value, Unit.Percent) : null;
        }

        private static void PopulateResponseRead(ReadDosingHeadResponse response, PowderDosingHeadSubstanceData powderDosingHeadSubstanceData)
        {
            // A FilledUpQuantity of 0 or less means the head was never filled, so the remaining
            // amount is reported as null. For example, a value of 12.5 with a fill above 0 is sent
            // as 12.5 g.
            response.DosingHeadInfo.RemainingQuantity = powderDosingHeadSubstanceData.FilledUpQuantity > 0 ? new ValueWithUnit(powderDosingHeadSubstanceData.RemainingQuantity, Unit.g) : null;
            // A limit of 0 or below means there is no limit and becomes null, so only positive
            // limits reach the uint? field.
            response.DosingHeadInfo.DosingLimit = powderDosingHeadSubstanceData.DosingLimit <= 0 ? null : (uint?)powderDosingHeadSubstanceData.DosingLimit;
            response.DosingHeadInfo.NumberOfDosages = powderDosingHeadSubstanceData.NumberOfDosages;
            response.DosingHeadInfo.RemainingDosages = powderDosingHeadSubstanceData.RemainingDosages;
            // The cast picks the base-class overload. Without it, overload resolution would call
            // this same method again and recurse without end.
            PopulateResponseRead(response, (DosingHeadSubstanceData)powderDosingHeadSubstanceData);
        }

        private static void PopulateResponseRead(ReadDosingHeadResponse response, PowderAlgorithmParameterData powderAlgorithmParameterData)
        {
            response.DosingHeadInfo.TappingWhileDosing = powderAlgorithmParameterData.AutoTapper;
            response.DosingHeadInfo.TappingBeforeDosing = powderAlgorithmParameterData.TapBeforeDosing;
        }

        private static void PopulateResponseRead(ReadDosingHeadResponse response, LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData)
        {
            // Follows the same rule as the powder case, but the unit is litres.
            response.DosingHeadInfo.RemainingQuantity = liquidDosingHeadSubstanceData.FilledUpQuantity > 0 ? new ValueWithUnit(liquidDosingHeadSubstanceData.RemainingQuantity, Unit.l) : null;
            response.DosingHeadInfo.DensityOfLiquid = liquidDosingHeadSubstanceData.Density != null ? new ValueWithUnit(liquidDosingHeadSubstanceData.Density.Value, Unit.gPerMl) : null;
            PopulateResponseRead(response, (DosingHeadSubstanceData)liquidDosingHeadSubstanceData);
        }

        private static void PopulateResponseRead(ReadDosingHeadResponse response, LiquidAlgorithmParameterData liquidAlgorithmParameterData)
        {
            // Unlike the optional substance values, the pump pressure is always set.
            response.DosingHeadInfo.PumpPressure = new ValueWithUnit(liquidAlgorithmParameterData.PumpPressure, Unit.Bar);
        }

        /// <summary>
        /// Writes the identity fields to the top level of the response and not to DosingHeadInfo.
        /// </summary>
        private static void PopulateResponse(ReadDosingHeadResponse response, DosingHeadProductionData productionData)
        {
            response.HeadTypeName = productionData.HeadTypeName;
            response.HeadId = productionData.HeadId;
        }
    }
}
