/*
 * Defines the internal contract for an item template backed by an ItemTemplateEntity. It adds a
 * template group ID, registration flag, sort order, method ID and status setters, and delete and
 * undelete marking. It also covers reset from an entity, change reset, cloning, and unit
 * validation or update against active units.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    internal interface IInternalWeighingItemTemplate : IWeighingItemTemplate, IDatabaseObject<ItemTemplateEntity>, IDisposable
    {
        /// <summary>
        /// Declared with new, so it hides an inherited IsDeleted member when the template is
        /// accessed through this interface.
        /// </summary>
        new bool IsDeleted { get; }

        /// <summary>
        /// Id of the item template group that this template belongs to.
        /// </summary>
        long ItemTemplateGroup { get; set; }

        bool Registered { get; set; }

        long SortOrder { get; set; }

        /// <summary>
        /// Takes the method the copy belongs to and whether the copy gets a new template group.
        /// </summary>
        IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup);

        void MarkAsDeleted();

        void MarkAsNotDeleted();

        void SetMethodId(long methodId);

        void SetStatus(ItemTemplateStatus status);

        void ResetItemTemplate(ItemTemplateEntity entity);

        void ResetChanged();

        void UpdateInvalidUnits(IEnumerable<WeightUnit> activeUnits);

        bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits);
    }
}
