using System;
using System.Threading;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's LoadcellMock on the balance model the mock settings choose, read through the weighing service.
    /// </summary>
    public sealed class LoadcellMockTests : IDisposable
    {
        private readonly SimulatedBalance _balance = new SimulatedBalance();

        [Fact]
        public void AWeightOnThePanIsStreamedAsStableOrDynamic()
        {
            Assert.Equal("XPR205", _balance.Settings.BalanceModelDesignation);
            _balance.Start();
            FullWeightSample last = null;
            _balance.WeighingService.MainWeightUpdate += (s, e) => last = e.DisplayWeight;

            _balance.Put(12.5m, false);
            Assert.True(SpinWait.SpinUntil(() => last != null && last.NetValue.Value == "12.50000", 3000));
            Assert.False(last.Properties.Stable);

            _balance.Put(12.5m, true);
            Assert.True(SpinWait.SpinUntil(() => last.Properties.Stable, 3000));
            Assert.Equal("12.50000", _balance.WeighingService.DisplayWeight.NetValue.Value);
            Assert.Equal(WeightStatus.Available, _balance.WeighingService.DisplayWeight.NetValue.Status);
        }

        [Fact]
        public void AResultAskedWithNegativeCaptureDelayWaitsUntilTheWeightSettles()
        {
            _balance.Start();
            _balance.Put(3m, false);
            MainResult result = null;

            _balance.WeighingService.CreateMainResult(3000, -1, true, r => result = r);
            Thread.Sleep(700);
            Assert.Null(result);
            Assert.Equal(ResultCreationState.Active, _balance.WeighingService.MainResultCreationState);

            _balance.Put(3m, true);
            Assert.True(SpinWait.SpinUntil(() => result != null, 3000));
            Assert.True(result.DisplayWeight.Properties.Stable);
            Assert.Equal("3.00000", result.DisplayWeight.NetValue.Value);
        }

        [Fact]
        public void TareTakesTheGrossAsTareAndZeroClearsIt()
        {
            var tareStates = new System.Collections.Generic.List<PRIRONOR.DaVinci.BusinessLogic.Loadcell.TareActionState>();
            _balance.WeighingService.TareActionStateChanged += (s, e) => tareStates.Add(e.State);
            _balance.Start();
            _balance.Put(20m, true);
            Assert.True(SpinWait.SpinUntil(() => _balance.Loadcell.HostWeight != null, 3000));

            var tare = SimulatedBalance.Await<object>(done => _balance.WeighingService.StartTare(s => done(s), Initiator.User));
            Assert.Equal(AdjustmentState.Ok, (AdjustmentState)tare);
            Assert.Equal(new[] { PRIRONOR.DaVinci.BusinessLogic.Loadcell.TareActionState.Requested, PRIRONOR.DaVinci.BusinessLogic.Loadcell.TareActionState.Succeeded }, tareStates.ToArray());
            Assert.True(SpinWait.SpinUntil(() => _balance.WeighingService.DisplayWeight.TareValue.Status == TareStatus.Tared, 3000));
            var weight = _balance.WeighingService.DisplayWeight;
            Assert.Equal(20m, decimal.Parse(weight.TareValue.Value, System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(0m, decimal.Parse(weight.NetValue.Value, System.Globalization.CultureInfo.InvariantCulture));

            _balance.Put(25m, true);
            Assert.True(SpinWait.SpinUntil(() => _balance.WeighingService.DisplayWeight.NetValue.Value == "5.00000", 3000));

            var zero = SimulatedBalance.Await<object>(done => _balance.WeighingService.StartZero(s => done(s), Initiator.User));
            Assert.Equal(AdjustmentState.Ok, (AdjustmentState)zero);
            Assert.True(SpinWait.SpinUntil(() => _balance.WeighingService.DisplayWeight.TareValue.Status == TareStatus.NoTare, 3000));
            Assert.Equal(0m, decimal.Parse(_balance.WeighingService.DisplayWeight.TareValue.Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TareAndZeroAnswerWithoutTheScriptedResultHookAsInTheRunningProgram()
        {
            _balance.Loadcell.SetResult = null;
            _balance.Start();
            Assert.True(SpinWait.SpinUntil(() => _balance.Loadcell.HostWeight != null, 3000));

            var tare = SimulatedBalance.Await<object>(done => _balance.WeighingService.StartTare(s => done(s), Initiator.User));
            Assert.Equal(AdjustmentState.Ok, (AdjustmentState)tare);
            Assert.True(SpinWait.SpinUntil(() => _balance.WeighingService.DisplayWeight.TareValue.Status == TareStatus.Tared, 3000));
            var zero = SimulatedBalance.Await<object>(done => _balance.WeighingService.StartZero(s => done(s), Initiator.User));
            Assert.Equal(AdjustmentState.Ok, (AdjustmentState)zero);
            Assert.True(SpinWait.SpinUntil(() => _balance.WeighingService.DisplayWeight.TareValue.Status == TareStatus.NoTare, 3000));
        }

        [Fact]
        public void ATareIsKeptInTheNewDisplayUnit()
        {
            _balance.Loadcell.IsRandom = () => true;
            _balance.Start();
            _balance.Loadcell.ForceUpdate();
            Assert.True(SpinWait.SpinUntil(() => _balance.Loadcell.HostWeight != null, 3000));
            var tare = SimulatedBalance.Await<object>(done => _balance.WeighingService.StartTare(s => done(s), Initiator.User));
            Assert.Equal(AdjustmentState.Ok, (AdjustmentState)tare);
            var grams = decimal.Parse(_balance.WeighingService.DisplayWeight.TareValue.Value, System.Globalization.CultureInfo.InvariantCulture);
            Assert.True(grams > 0);

            _balance.WeighingService.DisplayUnit = WeightUnit.Milligram;
            _balance.Loadcell.ForceUpdate();
            Assert.True(SpinWait.SpinUntil(() => _balance.WeighingService.DisplayWeight.Properties.Unit == WeightUnit.Milligram, 3000));
            Assert.Equal(grams * 1000, decimal.Parse(_balance.WeighingService.DisplayWeight.TareValue.Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TheHostWeightIsTheDisplayedNetInTheHostUnit()
        {
            _balance.WeighingService.DisplayUnit = WeightUnit.Milligram;
            _balance.Start();
            _balance.Put(3603.17m, true);

            Assert.True(SpinWait.SpinUntil(() => _balance.WeighingService.DisplayWeight != null && _balance.WeighingService.DisplayWeight.Properties.Unit == WeightUnit.Milligram
                && _balance.WeighingService.DisplayWeight.NetValue.Value == "3603.17000", 3000));
            Assert.Equal(WeightUnit.Gram, _balance.Loadcell.HostWeight.Properties.Unit);
            Assert.Equal(3.60317m, decimal.Parse(_balance.Loadcell.HostWeight.NetValue.Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void APieceCountShownKeepsItsWeightInGrams()
        {
            _balance.Loadcell.IsRandom = () => true;
            _balance.Settings.SetCustomUnit(CustomUnit.CustomUnit1, PRIRONOR.DaVinci.BusinessLogic.Weighing.CustomUnitHelper.CreatePieceCountingCustomUnitDefinition(0.4m));
            _balance.WeighingService.DisplayUnit = WeightUnit.Custom1;
            MainWeightUpdateEventArgs last = null;
            _balance.WeighingService.MainWeightUpdate += (s, e) => last = e;
            _balance.Start();
            _balance.Loadcell.ForceUpdate();

            Assert.True(SpinWait.SpinUntil(() => last != null && last.DisplayWeight.Properties.Unit == WeightUnit.Custom1, 3000));
            var pieces = decimal.Parse(last.DisplayWeight.NetValue.Value, System.Globalization.CultureInfo.InvariantCulture);
            Assert.Equal(pieces * 0.4m, decimal.Parse(last.WeightInGram.NetWeight, System.Globalization.CultureInfo.InvariantCulture));
        }

        public void Dispose()
        {
            _balance.Dispose();
        }
    }
}
