using System;

namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Function to provide a callback value.
    /// </summary>
    public delegate void OnProtocolEntryChanged(Guid entryId);
}
