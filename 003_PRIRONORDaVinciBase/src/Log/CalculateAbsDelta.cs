/*
 * Delegate computing a comparable difference between the last logged value and the current one.
 */
using System;

namespace PRIRONOR.DaVinci.Base.Log
{
   public delegate TCompareValue CalculateAbsDelta<TData, TCompareValue>(TData lastLoggedValue, TData currentValue)
      where TCompareValue : IComparable<TCompareValue>;
}
