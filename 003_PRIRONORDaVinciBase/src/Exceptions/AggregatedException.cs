/*
 * Exception that holds a list of inner exceptions in its own array copy, so later changes to the
 * caller's collection don't affect it. Aggregate merges two exceptions into one and flattens any
 * argument that already implements IAggregatedException. ToString appends the text of each inner
 * exception after the base text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Base.Exceptions
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class AggregatedException : SpectraException, IAggregatedException
    {
        private readonly Exception[] _exceptions;

        public AggregatedException(params Exception[] exceptions)
        {
            _exceptions = exceptions.ToArray();
        }

        public AggregatedException(ICollection<Exception> exceptions)
        {
            _exceptions = exceptions.ToArray();
        }

        public ICollection<Exception> Exceptions
        {
            get
            {
                // Returns a new list on each call, so edits by the caller never reach the stored
                // array.
                return _exceptions.ToList();
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.AppendLine();
            
            // The loop stops one short, so each inner exception except the last is followed by a
            // line break; with no inner exceptions, only the base text and one line break remain.
            for (var i = 0; i < _exceptions.Length - 1; i++)
            {
                sb.Append(_exceptions[i]);
                sb.AppendLine();
            }
            if (_exceptions.Length > 0)
            {
                sb.Append(_exceptions[_exceptions.Length - 1]);
            }

            return sb.ToString();
        }

        public static AggregatedException Aggregate(Exception exception1, Exception exception2)
        {
            var exceptions = new List<Exception>();
            // Flattens one level: Aggregate(Aggregated(a, b), c) yields [a, b, c] instead of
            // nesting. A null argument fails the cast and is added as a null element.
            var aggregatedException1 = exception1 as IAggregatedException;

            if (aggregatedException1 != null)
            {
                exceptions.AddRange(aggregatedException1.Exceptions);
            }
            else
            {
                exceptions.Add(exception1);
            }

            var aggregatedException2 = exception2 as IAggregatedException;

            if (aggregatedException2 != null)
            {
                exceptions.AddRange(aggregatedException2.Exceptions);
            }
            else
            {
                exceptions.Add(exception2);
            }

            return new AggregatedException(exceptions);
        }
    }
}
