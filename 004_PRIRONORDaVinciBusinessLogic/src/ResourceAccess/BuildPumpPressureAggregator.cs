/*
 * Starts a pressure build on several pumps at once and merges their outcomes into one result for
 * the caller's callback. The constructor marks every pump unprocessed, sets up an aggregator
 * expecting one result per pump and listens for disconnects, and BuildPressure() then starts each
 * pump. A pump contributes exactly one result: whichever comes first of its build callback or a
 * disconnect, decided under a lock through the shared processed flags.
 * AggregateBuildPressureResults ranks the collected outcomes into a single BuildPressureResult,
 * fault or cancellation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess
{
    public class BuildPumpPressureAggregator
    {
        /// <summary>
        /// Guards the test-and-set of the processed flags, since build callbacks and disconnect
        /// events can arrive on different threads.
        /// </summary>
        private readonly object _lockObj = new object();
        private readonly decimal _pressure;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(BuildPumpPressureAggregator));

        /// <summary>
        /// Maps each pump to whether its single result has already been handed to the aggregator.
        /// </summary>
        private readonly Dictionary<IPump, bool> _availablePumpsProcessed;
        private readonly AsyncCallbackAggregator<PumpStatus, BuildPressureResult> _aggregator;

        /// <summary>
        /// Prepares an aggregator to start building the pressure on multiple pumps and
        /// notify the caller once all of the pumps have reached the target pressure
        /// or all of the pressure builds have failed or been canceled.
        /// 
        /// A call to BuildPressure() is needed in order to actually start the pressure build.
        /// </summary>
        /// <param name="availablePumps">The pump instances that are supposed to build the pressure</param>
        /// <param name="pressure">The target pressure</param>
        /// <param name="finishedCallback">Callback to be notified once the pressure build has finished or
        ///                                canceled for all pumps</param>
        public BuildPumpPressureAggregator(IPump[] availablePumps, decimal pressure, BuildPumpPressureAggregatorFinishedCallback finishedCallback)
        {
            // ToDictionary throws an ArgumentException if the same pump appears twice, so the key
            // count matches the availablePumps.Length given to the aggregator.
            _availablePumpsProcessed = ParameterHelper.ThrowIfNull(availablePumps, "availablePumps").ToDictionary(pump => pump, pump => false);
            if (_availablePumpsProcessed.Count == 0)
            {
                throw new ArgumentException("At least one available pump is required.", "availablePumps");
            }
            ParameterHelper.ThrowIfNull(finishedCallback, "finishedCallback");

            _pressure = pressure;
            // E.g. a pressure of 2.5 gives "BuildPressure 2.5 bar"; the text also labels the
            // aggregator.
            CallerDescription = "BuildPressure {0} bar".FormatInvariant(pressure);

            // Told to expect one result per pump and given AggregateBuildPressureResults to merge
            // them; the merged result reaches finishedCallback together with this instance.
            _aggregator = new AsyncCallbackAggregator<PumpStatus, BuildPressureResult>(availablePumps.Length,
                aggregatedResult => finishedCallback(this, aggregatedResult), AggregateBuildPressureResults, CallerDescription);

            foreach (var pump in _availablePumpsProcessed.Keys)
            {
                // Subscribing here rather than in BuildPressure() means a pump that disconnects
                // before the build starts still counts as NoPumpAvailable.
                pump.ConnectionStateChanged += PumpConnectionStateChanged;
            }
        }

        private void PumpConnectionStateChanged(object sender, StateChangedEventArgs<UsbRpcPeripheralConnectionState> e)
        {
            // Other connection states are ignored, and a disconnect after the pump's build
            // callback has reported is dropped.
            if (e.State == UsbRpcPeripheralConnectionState.Disconnected)
            {
                var pump = (IPump)sender;
                if (UnregisterConnectionStateChangeIfNotYetProcessed(pump))
                {
                    AsyncResult<PumpStatus>.NotifyCompleted(_aggregator.NotifyResultReceived, PumpStatus.NoPumpAvailable);
                }
            }
        }

        public string CallerDescription { get; private set; }

        public void BuildPressure()
        {
            // Iterates over a copied key array because the callbacks set dictionary values, which
            // would invalidate a live enumerator if one fired during the loop.
            foreach (IPump pump in _availablePumpsProcessed.Keys.ToArray())
            {
                // Gives each callback its own copy of the loop variable.
                var localPump = pump;
                localPump.BuildPressure(_pressure, asyncResult =>
                {
                    // First report wins: if a disconnect already supplied NoPumpAvailable for this
                    // pump, the late build result must not be counted twice.
                    if (UnregisterConnectionStateChangeIfNotYetProcessed(localPump))
                    {
                        _aggregator.NotifyResultReceived(asyncResult);
                    }
                    else
                    {
                        Logger.Debug("BuildPressure() ignored finished response because it has already been processed.");
                        // Late results are only logged; a late SpectraException failure is written
                        // at debug level and swallowed.
                        asyncResult.HandleWithNotCompleted(
                            completed => { },
                            failed =>
                            {
                                try
                                {
                                    failed.RethrowException();
                                }
                                catch (SpectraException exception)
                                {
                                    Logger.Debug("BuildPressure() ignored finished exception. " + exception.GetFullMessage());
                                }
                            });
                    }
                });
            }
        }

        /// <summary>
        /// Marks the pump processed and stops listening to its connection changes in one locked
        /// step; returns true only for the first caller per pump, which then reports that pump's
        /// result.
        /// </summary>
        private bool UnregisterConnectionStateChangeIfNotYetProcessed(IPump pump)
        {
            lock (_lockObj)
            {
                if (_availablePumpsProcessed[pump])
                {
                    return false;
                }
                _availablePumpsProcessed[pump] = true;
                UnregisterConnectionStateChange(pump);
                return true;
            }
        }

        private void UnregisterConnectionStateChange(IPump pump)
        {
            pump.ConnectionStateChanged -= PumpConnectionStateChanged;
        }

        /// <summary>
        /// Counts the outcomes and picks the result by fixed precedence: all failed, all
        /// pressurized, all unavailable, any pressurized, all canceled, otherwise AllError.
        /// </summary>
        private static AsyncResult<BuildPressureResult> AggregateBuildPressureResults(IList<AsyncResult<PumpStatus>> results)
        {
            var pressurizedPumpsCount = 0;
            var unavailablePumpsCount = 0;
            var canceledCount = 0;
            var pumpExceptions = new List<SpectraException>();
            foreach (var result in results)
            {
                result.Handle(
                    completed =>
                    {
                        switch (completed.Result)
                        {
                            case PumpStatus.Pressurized:
                                pressurizedPumpsCount++;
                                break;
                            case PumpStatus.NoPumpAvailable:
                                unavailablePumpsCount++;
                                break;
                            case PumpStatus.NoPressure:
                            // These statuses add to no counter, so pumps ending only in them yield
                            // AllError.
                            case PumpStatus.Pumping:
                            case PumpStatus.ReleasingPressure:
                            case PumpStatus.Error:
                                break;
                            default:
                                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Value {0} of {1} is not yet supported.", completed.Result, typeof(PumpStatus)));
                        }
                    },
                    canceled =>
                    {
                        canceledCount++;
                        Logger.Info("BuildPressure canceled.");
                    },
                    failed =>
                    {
                        try
                        {
                            // Only a SpectraException is caught here and kept for the aggregate
                            // fault.
                            failed.RethrowException();
                        }
                        catch (SpectraException exception)
                        {
                            Logger.Warn("BuildPressure failed.", exception);
                            pumpExceptions.Add(exception);
                        }
                    }
                );
            }
            // E.g. three pumps that all fail give one faulted result holding all three exceptions.
            if (pumpExceptions.Count == results.Count)
            {
                var aggregatedException = new SpectraAggregatedException(pumpExceptions);
                return AsyncResult<BuildPressureResult>.CreateFaulted(aggregatedException);
            }
            if (pressurizedPumpsCount == results.Count)
            {
                return AsyncResult<BuildPressureResult>.CreateCompleted(BuildPressureResult.AllPressurized);
            }
            if (unavailablePumpsCount == results.Count)
            {
                return AsyncResult<BuildPressureResult>.CreateCompleted(BuildPressureResult.NoPumpAvailable);
            }
            // E.g. pumps reporting Pressurized, failed and canceled give AtLeastOnePressurized;
            // failures only surface when every pump failed.
            if (pressurizedPumpsCount > 0)
            {
                return AsyncResult<BuildPressureResult>.CreateCompleted(BuildPressureResult.AtLeastOnePressurized);
            }
            if (canceledCount == results.Count)
            {
                return AsyncResult<BuildPressureResult>.CreateCanceled();
            }
            // E.g. one canceled and one NoPumpAvailable pump end here.
            return AsyncResult<BuildPressureResult>.CreateCompleted(BuildPressureResult.AllError);
        }
    }
}
