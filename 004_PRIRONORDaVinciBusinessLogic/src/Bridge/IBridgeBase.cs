/*
 * Disposable bridge contract with paired Initialize and Teardown calls.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Bridge
{
    public interface IBridgeBase : IDisposable
    {
        void Initialize();

        void Teardown();
    }
}
