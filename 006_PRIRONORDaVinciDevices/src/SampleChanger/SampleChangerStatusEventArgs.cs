/*
 * Event data holding one SampleChangerStatus, set once in the constructor, raised when an
 * initialize result updates the sample changer status.
 */
using System;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.Devices.SampleChanger {
    ///<summary>
    /// State of the sampleChanger
    ///</summary>
    public class SampleChangerStatusEventArgs : EventArgs {

        public SampleChangerStatusEventArgs(SampleChangerStatus result) {
            Result = result;
        }

        public SampleChangerStatus Result { get; private set; }
    }
}
