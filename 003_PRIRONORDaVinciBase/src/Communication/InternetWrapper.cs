/*
 * Forwards the IInternet address query to the static Internet.IpV4Addresses call, returning its
 * sequence as is.
 */
using System.Collections.Generic;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.Base.Communication
{
    public class InternetWrapper : IInternet
    {
        #region IInternet Members

        public IEnumerable<string> IpV4Addresses()
        {
            return Internet.IpV4Addresses();
        }

        #endregion
    }
}
