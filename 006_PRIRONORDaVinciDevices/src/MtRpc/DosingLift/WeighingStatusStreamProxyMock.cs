/*
 * Stands in for the weighing status stream proxy without any RPC traffic. Its identity members
 * report fixed values, and every stream call returns at once without doing anything.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    public class WeighingStatusStreamProxyMock : IWeighingStatusStreamProxy
    {
        #region Overrides of IWeighingStatusStreamProxy

        public Int16 InterfaceId
        {
            get
            {
                // Reuses the real proxy's interface id, so the mock reports the same identity.
                return WeighingStatusStreamProxy.WeighingStatusStreamInterfaceId;
            }
        }

        public byte InterfaceVersion
        {
            get
            {
                // Fixed at 0, matching the real proxy's interface version constant.
                return 0;
            }
        }

        public byte TargetNodeId
        {
            get;
            set;
        }

        public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                // Returns a new empty list on each read, so no response handler is ever
                // registered.
                return new List<ResponseHandlerDefinition>();
            }
        }

        public void StartStream( byte updateRate, int? millisecondsTimeout )
        {

        }

        public void StartStream( byte updateRate )
        {

        }

        public void StopStream( int? millisecondsTimeout )
        {
        }

        public void StopStream()
        {
        }

        #endregion
    }
}
