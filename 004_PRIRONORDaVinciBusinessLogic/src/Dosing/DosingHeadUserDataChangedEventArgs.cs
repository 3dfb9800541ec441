/*
 * Carries, to handlers of a dosing head event, the head's identity, its two data blocks from
 * before and after the change, and the kind of change. Each value is stored by reference exactly
 * as passed, with no copy or null check. The private setters mean the values are set only in the
 * constructor.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public class DosingHeadUserDataChangedEventArgs : EventArgs
    {
        public DosingHeadUserDataChangedEventArgs(IEnumerable<byte> headId, IEnumerable<byte> headDataBlock1Before,
                                                  IEnumerable<byte> headDataBlock2Before,
                                                  IEnumerable<byte> headDataBlock1After,
                                                  IEnumerable<byte> headDataBlock2After,
                                                  DosingHeadChangeType dosingHeadChangeType)
        {
            HeadId = headId;
            HeadDataBlock1Before = headDataBlock1Before;
            HeadDataBlock2Before = headDataBlock2Before;
            HeadDataBlock1After = headDataBlock1After;
            HeadDataBlock2After = headDataBlock2After;
            // The change type is exposed as DosingHeadType, a name that differs from the
            // constructor parameter.
            DosingHeadType = dosingHeadChangeType;
        }

        public IEnumerable<byte> HeadId { get; private set; }

        public IEnumerable<byte> HeadDataBlock1Before { get; private set; }

        public IEnumerable<byte> HeadDataBlock2Before { get; private set; }

        public IEnumerable<byte> HeadDataBlock1After { get; private set; }

        public IEnumerable<byte> HeadDataBlock2After { get; private set; }

        public DosingHeadChangeType DosingHeadType { get; private set; }
    }
}
