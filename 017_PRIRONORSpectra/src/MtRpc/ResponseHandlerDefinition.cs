/*
 * Immutable pairing of a procedure index with the response handler for it, both fixed at
 * construction.
 */
namespace PRIRONOR.Spectra.MtRpc
{
    public class ResponseHandlerDefinition
    {
        public byte ProcedureIndex { get; private set; }

        public ResponseHandler ResponseHandler { get; private set; }

        public ResponseHandlerDefinition(byte procedureIndex, ResponseHandler responseHandler)
        {
            ProcedureIndex = procedureIndex;
            ResponseHandler = responseHandler;
        }
    }
}
