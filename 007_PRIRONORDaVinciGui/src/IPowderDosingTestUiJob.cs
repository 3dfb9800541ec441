/*
 * Defines a disposable powder dosing test UI job that reports ongoing execution, and a factory
 * that builds it from the GUI service and the test.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;

namespace PRIRONOR.DaVinci.Gui
{
    public interface IPowderDosingTestUiJob : IUiJob, IDisposable
    {
        bool IsExecutionInProgress { get; }
    }

    public interface IPowderDosingTestUiJobFactory
    {
        IPowderDosingTestUiJob CreateUiJob(IPowderDosingTestGuiService powderDosingTestGuiService,
                                  PowderDosingTest powderDosingTest);
    }
}
