/*
 * Weighing result that also owns a dosing-head result and stores a dosing duration. A new instance
 * starts with an empty head result, while a loaded one wraps the stored result and head entities;
 * deletion marks both objects together.
 */
using PRIRONOR.DaVinci.BusinessLogic.DevicesInterface;
using PRIRONOR.DaVinci.BusinessLogic.LabX.Interfaces;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    internal class DosingWeighingResult : WeighingResult, IDosingWeighingResult, IDosingHeadResultProvider
    {
        private readonly DosingHeadResult _dosingHeadResult;

        public DosingWeighingResult()
        {
            _dosingHeadResult = new DosingHeadResult();
        }
        
        public DosingWeighingResult(ResultEntity resultEntity, DosingHeadResultEntity dosingHeadResultEntity, IWeighingResultItem weighingResultItem)
            : base(resultEntity, weighingResultItem)
        {
            _dosingHeadResult = new DosingHeadResult(dosingHeadResultEntity);
        }

        public IDosingHeadResult DosingHeadResult
        {
            get { return _dosingHeadResult; }
        }

        /// <summary>
        /// Also flags the owned head result.
        /// </summary>
        public override void MarkAsDeleted()
        {
            IsDeleted = true;
            _dosingHeadResult.IsDeleted = true;
        }

        public int DosingDurationInS
        {
            // Stored in Entity.Int1, where null reads as 0; so setting 0 while unset writes
            // nothing and raises no event.
            get { return Entity.Int1 ??  0; }
            set
            {
                if (DosingDurationInS != value)
                {
                    Entity.Int1 = value;
                    OnPropertyChanged("DosingDurationInS");
                }
            }
        }
    }
}
