using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Weighing display control while LabX runs the balance: tasks and units come from LabX, so
    /// only the GWP icon and the message icon are kept up to date here.
    /// Initialize and Teardown run on the GUI worker; after Teardown it can initialize again.
    /// </summary>
    public class LabXWeighingDisplayController : IDisposable
    {
        private IWorker _guiWorker;
        private IWeighingDisplayService _weighingDisplay;
        private WeighingDisplayGwpIconController _gwpIconController;
        private WeighingDisplayMessageIconController _messageIconController;
        private bool _disposed;

        public void Initialize()
        {
            _guiWorker = _guiWorker ?? ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            CheckThread();
            CheckDisposed();

            if (_weighingDisplay != null)
            {
                return;
            }

            _weighingDisplay = ServiceLocator.Default.GetInstance<IWeighingDisplayService>();
            var serviceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();
            var application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();

            _gwpIconController = new WeighingDisplayGwpIconController(
                _weighingDisplay,
                ServiceLocator.Default.GetInstance<ILoadcell>(),
                ServiceLocator.Default.GetInstance<IRoutineTestService>(),
                ServiceLocator.Default.GetInstance<IAdjustmentService>(),
                ServiceLocator.Default.GetInstance<IQualityStateService>(),
                serviceModeController,
                application);
            _messageIconController = new WeighingDisplayMessageIconController(
                _weighingDisplay,
                ServiceLocator.Default.GetInstance<ISystemMessageService>(),
                serviceModeController,
                application);

            _gwpIconController.Initialize();
            _messageIconController.Initialize();
        }

        public void Teardown()
        {
            CheckThread();
            CheckDisposed();
            ReleaseResources();
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            ReleaseResources();
            _disposed = true;
        }

        private void ReleaseResources()
        {
            if (_gwpIconController != null)
            {
                _gwpIconController.Dispose();
                _gwpIconController = null;
            }

            if (_messageIconController != null)
            {
                _messageIconController.Dispose();
                _messageIconController = null;
            }

            _weighingDisplay = null;
        }

        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        private void CheckThread()
        {
            if (!_guiWorker.CheckAccess())
            {
                throw new InvalidOperationException("LabXWeighingDisplayController must be used on UI thread");
            }
        }
    }
}
