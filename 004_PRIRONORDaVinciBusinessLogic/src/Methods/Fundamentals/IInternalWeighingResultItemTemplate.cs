/*
 * Defines an internal result item template backed by an ItemTemplateEntity. It can ensure the
 * current target weight is set on the entity, apply SmartTrac availability, and read the target
 * weight stored on the entity.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Utilities;

    /// <summary>
    /// Interface for internally used methods for accessing WeighingResultItemTemplate class.
    /// </summary>
    internal interface IInternalWeighingResultItemTemplate : IInternalWeighingItemTemplate, IDatabaseObject<ItemTemplateEntity>, IWeighingResultItemTemplate
    {
        void EnsureCurrentTargetWeightIsSetOnEntity();

        void ApplyIsSmartTracAvailable(bool isAvailable);

        Weight TargetWeightFromEntity { get; }
    }
}
