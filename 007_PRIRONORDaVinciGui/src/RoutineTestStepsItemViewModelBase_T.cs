/*
 * Typed layer over RoutineTestStepsItemViewModelBase that exposes the wrapped step as the concrete
 * step type T, so subclasses reach step-specific members without casts. The base keeps its own
 * reference for the subscription and refreshes; this class holds a second one, and Dispose clears
 * both.
 */
using JetBrains.Annotations;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class RoutineTestStepsItemViewModelBase<T> : RoutineTestStepsItemViewModelBase
        where T : BaseRoutineTestStep
    {
        [UsedImplicitly]
        protected new static void MapProperties<TDescribed>([NotNull] ITypeDescriptor<TDescribed> descriptor)
            where TDescribed : RoutineTestStepsItemViewModelBase<T>
        {
            // Adds no properties of its own; it only forwards to the base mapping.
            RoutineTestStepsItemViewModelBase.MapProperties(descriptor);
        }

        protected RoutineTestStepsItemViewModelBase(
            ITypeDescriptor typeDescriptor,
            [NotNull] T step,
            [NotNull] Dispatcher dispatcher)
            : base(typeDescriptor, step, dispatcher)
        {
            Step = step;
        }

        [NotNull]
        public new T Step
        {
            get;
            private set;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Step = null;
            }

            base.Dispose(disposing);
        }
    }
}
