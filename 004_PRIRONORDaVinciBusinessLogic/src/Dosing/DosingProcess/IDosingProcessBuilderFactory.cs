using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines a factory for creating dosing process builders.
    /// </summary>
    public interface IDosingProcessBuilderFactory
    {
        /// <summary>
        /// Creates a <see cref="IDosingProcessBuilder&lt;TProcessAbortReason, TStepIdentifier&gt;" /> instance.
        /// </summary>
        /// <typeparam name="TProcessAbortReason">The type of the process abort reason.</typeparam>
        /// <typeparam name="TStepIdentifier">The type of the step identifier.</typeparam>
        /// <returns>The instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> CreateBuilder<TProcessAbortReason, TStepIdentifier>() where TProcessAbortReason : struct where TStepIdentifier : struct;
    }
}
