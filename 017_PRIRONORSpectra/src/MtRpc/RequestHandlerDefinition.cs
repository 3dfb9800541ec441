/*
 * Immutable description of how one procedure is served: its index, the handler run for a request
 * on a TTarget, a two-way flag and the largest allowed response size in bytes, all fixed at
 * construction.
 */
namespace PRIRONOR.Spectra.MtRpc
{
    public class RequestHandlerDefinition<TTarget>
    {
        public byte ProcedureIndex { get; private set; }

        public RequestHandler<TTarget> RequestHandler { get; private set; }

        public bool IsTwoWay { get; private set; }

        /// <summary>
        /// the response in bytes that is allowed maximally.
        /// </summary>
        public int ResponseMtu { get; private set; }

        public RequestHandlerDefinition(byte procedureIndex, bool isTwoWay, int responseMtu, RequestHandler<TTarget> requestHandler)
        {
            ProcedureIndex = procedureIndex;
            RequestHandler = requestHandler;
            IsTwoWay = isTwoWay;
            ResponseMtu = responseMtu;
        }
    }
}
