/*
 * Extends the dosing head result with database backing through DosingHeadResultEntity. It adds
 * result, item and task IDs, a creation time, delete marking and a change reset.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Database;

    public interface IInternalDosingHeadResult : IDosingHeadResult, IDatabaseObject<DosingHeadResultEntity>
    {
        void SetCreatedAt(DateTime localTime);

        void MarkAsDeleted();

        long ResultId { get; set; }

        long ItemId { get; set; }

        long TaskId { get; set; }

        void ResetChanged();
    }
}
