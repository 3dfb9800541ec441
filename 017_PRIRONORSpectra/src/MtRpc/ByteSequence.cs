/*
 * Hands out bytes in a cycle from min through max inclusive, then starts again at min.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.MtRpc {
    public class ByteSequence {
        private readonly byte _min;
        private readonly byte _max;

        private byte _next;

        public ByteSequence(byte min, byte max) {
            if (min >= max) {
                throw new ArgumentException("min must be smaller than max");
            }

            _min = min;
            _max = max;
            _next = min;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Is an operation")]
        public byte GetAndIncrement() {
            checked {
                byte result = _next;
                // Wrapping at max before incrementing keeps the checked block from overflowing
                // even when max is 255; for example, min 1 and max 3 yield 1, 2, 3, 1.
                if (_next >= _max) {
                    _next = _min;
                } else {
                    _next++;
                }

                return result;
            }
        }
    }
}
