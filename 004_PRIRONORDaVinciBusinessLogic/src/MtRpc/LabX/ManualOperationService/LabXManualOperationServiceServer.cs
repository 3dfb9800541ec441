/*
 * Serves the RPC requests for manual operations by passing each one to the injected executor, with
 * every call made through InvokeWithLog. Cancel requests go straight to the executor. GetList
 * keeps only the operations the caller's permissions allow and returns each as an entry with its
 * id, name and icon code.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService
{
    /// <inheritdoc cref="ILabXManualOperationServiceServer"/>
    public class LabXManualOperationServiceServer : BaseLabXServiceServer, ILabXManualOperationServiceServer
    {
        private readonly ILabXManualOperationExecutor _manualOperationExecutor;

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "instanceProvider")]
        public LabXManualOperationServiceServer(ILabXManualOperationExecutor manualOperationExecutor)
        {
            // A null executor is rejected here, so every later call can use the field without a
            // null check.
            _manualOperationExecutor = ParameterHelper.ThrowIfNull(manualOperationExecutor, nameof(manualOperationExecutor));
        }

        /// <inheritdoc/>
        [RpcRequestHandler("BusinessWorker")]
        public bool TryCancel()
        {
            var result = false;
            // The lambda writes to the captured local, so the method returns false unless this
            // lambda runs and the executor returns true.
            InvokeWithLog(nameof(TryCancel), null, () => result = _manualOperationExecutor.TryCancel());
            return result;
        }

        /// <inheritdoc/>
        [RpcRequestHandler("BusinessWorker")]
        public void Cancel() => InvokeWithLog(nameof(Cancel), null, () => _manualOperationExecutor.Cancel());

        /// <inheritdoc/>
        [RpcRequestHandler("BusinessWorker")]
        public GetListResponse GetList(GetListRequest parameters) => DoGetList(parameters, new GetListResponse());

        /// <summary>Fills the given response with the manual operations the caller may run.</summary>
        protected virtual GetListResponse DoGetList(GetListRequest parameters, GetListResponse response)
        {
            InvokeWithLog(nameof(DoGetList), null, () =>
            {
                // The null check runs inside the wrapped call, before any operation is read.
                ParameterHelper.ThrowIfNull(parameters, nameof(parameters));

                var manualOperations = new List<ManualOperationEntry>();
                foreach (var manualOperation in _manualOperationExecutor.Operations)
                {
                    // Operations whose check fails for these permissions are left out of the list.
                    if (manualOperation.IsAvailable(parameters.UserPermissions))
                    {
                        manualOperations.Add(new ManualOperationEntry
                        {
                            Id = manualOperation.Id,
                            Name = manualOperation.Name,
                            IconCode = manualOperation.IconCode
                        });
                    }
                }

                // If no operation passes the filter, the response gets an empty array rather than
                // null.
                response.ManualOperations = manualOperations.ToArray();
            });

            // The response object the caller passed in is returned, so an override can supply its
            // own instance.
            return response;
        }
    }
}
