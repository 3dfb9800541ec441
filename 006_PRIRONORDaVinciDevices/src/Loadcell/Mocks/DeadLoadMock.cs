/*
 * Holds a dead-load signal sample that one thread can set while others read it. Every access goes
 * through a private lock, and the value stays null until it is first set. The lock guards only the
 * reference, not the contents of the sample.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

    public class DeadLoadMock : IDeadLoadMock
    {
        private readonly object _lock = new object();
        private SignalProcessingSample _signalProcessingSample;

        public SignalProcessingSample DeadLoad
        {
            get
            {
                SignalProcessingSample sample;
                lock (_lock)
                {
                    sample = _signalProcessingSample;
                }

                return sample;
            }

            set
            {
                lock (_lock)
                {
                    _signalProcessingSample = value;
                }
            }
        }
    }
}
