/*
 * Event data that carries the id of a changed weighing item; the id is nullable and is fixed once
 * constructed.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    public class ItemChangedEventArgs : EventArgs
    {
        public ItemChangedEventArgs(long? weighingWeighingItemId)
        {
            WeighingItemId = weighingWeighingItemId;
        }

        public long? WeighingItemId { get; private set; }
    }
}
