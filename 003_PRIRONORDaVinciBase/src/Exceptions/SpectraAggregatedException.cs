/*
 * Exception that holds only SpectraException inner exceptions and exposes them both as a typed
 * list and as a plain Exception list, each built fresh on every get. Aggregate merges two
 * exceptions into one and flattens only SpectraAggregatedException arguments. ToString appends the
 * text of each inner exception after the base text, one per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Base.Exceptions
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
        "CA1032:ImplementStandardExceptionConstructors")]
    public class SpectraAggregatedException : SpectraException, IAggregatedException
    {
        private readonly SpectraException[] _exceptions;

        public SpectraAggregatedException(params SpectraException[] exceptions)
        {
            _exceptions = exceptions;
        }

        public SpectraAggregatedException(ICollection<SpectraException> exceptions)
        {
            _exceptions = exceptions.ToArray();
        }

        public ICollection<SpectraException> SpectraExceptions => _exceptions.ToList();

        /// <summary>
        /// The cast to Exception lets this type satisfy IAggregatedException, so
        /// AggregatedException.Aggregate can flatten it as well.
        /// </summary>
        public ICollection<Exception> Exceptions => _exceptions.Cast<Exception>().ToList();

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.AppendLine();

            // Line breaks go only between entries; with no inner exceptions, the output is the
            // base text plus one line break.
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

        public static SpectraAggregatedException Aggregate(SpectraException exception1, SpectraException exception2)
        {
            var exceptions = new List<SpectraException>();
            // Only SpectraAggregatedException is unpacked here; an AggregatedException argument,
            // though also a SpectraException, is added as a single element. For example,
            // Aggregate(SpectraAggregated(a), b) gives [a, b].
            var aggregatedException1 = exception1 as SpectraAggregatedException;

            if (aggregatedException1 != null)
            {
                exceptions.AddRange(aggregatedException1.SpectraExceptions);
            }
            else
            {
                exceptions.Add(exception1);
            }

            var aggregatedException2 = exception2 as SpectraAggregatedException;

            if (aggregatedException2 != null)
            {
                exceptions.AddRange(aggregatedException2.SpectraExceptions);
            }
            else
            {
                exceptions.Add(exception2);
            }

            return new SpectraAggregatedException(exceptions);
        }
    }
}
