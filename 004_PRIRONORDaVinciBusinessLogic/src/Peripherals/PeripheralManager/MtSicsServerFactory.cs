/*
 * Factory delegate that builds an MT-SICS server for a writable SICS port. It differs in signature
 * from the MtSicsService delegate of the same name.
 */
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
    public delegate IMtSicsServer MtSicsServerFactory(string serverDescription, IWritableSicsPort sicsPort);
}
