/*
 * Handles a web-service request that changes the units of the active weighing task: the info unit
 * stored on its weighing method and the display unit of its current item. Execute holds
 * ServiceLock and runs its checks in order: request shape, the ConfigureSystem permission, an
 * active task, and a method type that allows display units. Only then does EnableAndSetInfoUnit
 * edit the method through the weighing method service, after which the display unit is written to
 * the current item. Each failure comes back as an error response with a message rather than an
 * exception.
 */
using System;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using MethodType = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.MethodType;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    internal class SetUnitCommand : SyncCommand<SetUnitRequest, SetUnitResponse>
    {
        private readonly IPermissionService _permissionService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IWeighingMethodService _weighingMethodService;

        public SetUnitCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IWeighingMethodService weighingMethodService, IPermissionService permissionService)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
            _weighingMethodService = weighingMethodService.ThrowIfNull("weighingMethodService");
            _permissionService = permissionService.ThrowIfNull("permissionService");
        }

        /// <summary>
        /// The using scope keeps ServiceLock.Instance across every check and write below, and
        /// disposes it on each early return as well.
        /// </summary>
        public override SetUnitResponse Execute(SetUnitRequest setUnitRequest)
        {
            // ReSharper disable once UnusedVariable
            using (var lockScope = new LockScope(ServiceLock.Instance))
            {
                var validationErrorMessage = Validate(setUnitRequest);
                if (!string.IsNullOrEmpty(validationErrorMessage)) return CreateErrorResponse(validationErrorMessage);

                // Permission is checked only after the request passes Validate, so a malformed
                // request gets the validation message even when the caller lacks ConfigureSystem.
                if (!_permissionService.IsPermitted(Operation.ConfigureSystem))
                {
                    var permissionErrorMessage = WebServiceValidationResources.CommandExecutionMissingPermission.Format("SetUnit", Operation.ConfigureSystem);
                    return CreateErrorResponse(permissionErrorMessage);
                }

                if (_weighingTaskApplicationFacade.CurrentTask == null) return CreateErrorResponse(WebServiceValidationResources.NoneWeighingTaskActive);

                var methodType = _weighingTaskApplicationFacade.CurrentTask.Method.MethodType;
                // Piece counting and SQC tasks reject the whole request here, including one that
                // only changes the info unit.
                if ((methodType == MethodType.PieceCounting) || (methodType == MethodType.Sqc))
                {
                    return CreateErrorResponse(WebServiceValidationResources.MethodTypeDoesNotSupportDisplayUnit);
                }

                var currentItem = _weighingTaskApplicationFacade.CurrentTask.CurrentItem;

                // The info unit is saved before the display unit is touched; if that step fails,
                // the current item keeps its display unit.
                var enableUnitEditErrorMessage = EnableAndSetInfoUnit(_weighingTaskApplicationFacade.CurrentTask.Method, setUnitRequest);
                if (!string.IsNullOrEmpty(enableUnitEditErrorMessage))
                {
                    return CreateErrorResponse(enableUnitEditErrorMessage);
                }

                if (setUnitRequest.DisplayUnit != null)
                {
                    currentItem.DisplayUnit = UnitConverter.ToBlService(setUnitRequest.DisplayUnit.Value);
                }

                return new SetUnitResponse { Outcome = WebServiceContracts.Responses.Outcome.Success };
            }
        }

        /// <summary>
        /// Returns the first matching error message, or an empty string when the request is usable.
        /// Example: IsInfoUnitEnabled true with no InfoUnit returns
        /// InfoUnitEnabledAndInfoUnitNotProvidedInRequest, while IsInfoUnitEnabled false with
        /// DisplayUnit null passes because at least one field is set.
        /// </summary>
        private string Validate(SetUnitRequest setUnitRequest)
        {
            // On an XS-R terminal only enabling the info unit is refused; disabling it or setting
            // a display unit still goes ahead.
            if (TypeDataSettings.IsXsrTerminal && (setUnitRequest.IsInfoUnitEnabled != null) && (setUnitRequest.IsInfoUnitEnabled.Value))
            {
                //NOTE: XS-R terminal does not support units in OperatingUnitList  (A.k.a. info units).
                return WebServiceValidationResources.InfoUnitIsNotSupportedOnThisBalance;
            }

            if ((setUnitRequest.IsInfoUnitEnabled == null) && (setUnitRequest.DisplayUnit == null))
            {
                return WebServiceValidationResources.InfoUnitAndDisplayUnitNotProvidedInRequest;
            }

            if (setUnitRequest.IsInfoUnitEnabled != null)
            {
                if (setUnitRequest.IsInfoUnitEnabled.Value)
                {
                    if (setUnitRequest.InfoUnit == null)
                    {
                        return WebServiceValidationResources.InfoUnitEnabledAndInfoUnitNotProvidedInRequest;
                    }
                }
            }
            // With no current task this check is skipped, and Execute rejects that case
            // afterwards.
            if (setUnitRequest.DisplayUnit != null && _weighingTaskApplicationFacade.CurrentTask != null)
            {
                // When AvailableDisplayUnits is null, the display unit is not restricted here.
                if (_weighingTaskApplicationFacade.CurrentTask.AvailableDisplayUnits != null)
                {
                    var isDisplayUnitAvailable = _weighingTaskApplicationFacade.CurrentTask.AvailableDisplayUnits.Contains(UnitConverter.ToBlService(setUnitRequest.DisplayUnit.Value));
                    if (!isDisplayUnitAvailable)
                    {
                        var errorMessage = string.Format(CultureInfo.CurrentCulture, WebServiceValidationResources.DisplayUnitNotInAvailableDisplayUnits, setUnitRequest.DisplayUnit.Value);
                        return errorMessage;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Leaves the method untouched when IsInfoUnitEnabled is null. Otherwise it starts an edit,
        /// and every path ends in CancelEdit or SaveChanges. An enabled info unit outside
        /// AvailableInfoUnits cancels the edit and returns an error, an enabled unit that is
        /// available is stored, and disabled clears InfoUnit to null.
        /// </summary>
        private string EnableAndSetInfoUnit(IWeighingMethod weighingMethod, SetUnitRequest setUnitRequest)
        {
            if (setUnitRequest.IsInfoUnitEnabled == null) return string.Empty;

            var methodForEdit = _weighingMethodService.StartEdit(weighingMethod);

            if (setUnitRequest.IsInfoUnitEnabled.Value)
            {
                if (setUnitRequest.InfoUnit != null)
                {
                    // Availability is checked on the object returned by StartEdit, not on the
                    // method passed in.
                    if (!methodForEdit.AvailableInfoUnits.Contains(UnitConverter.ToBlService(setUnitRequest.InfoUnit.Value)))
                    {
                        _weighingMethodService.CancelEdit(methodForEdit);
                        return string.Format(CultureInfo.InvariantCulture, WebServiceValidationResources.InfoUnitNotAvailableInInfoUnits, setUnitRequest.InfoUnit.Value);
                    }

                    methodForEdit.InfoUnit = UnitConverter.ToBlService(setUnitRequest.InfoUnit.Value);
                }
            }
            else
            {
                // Disabling clears the stored info unit, and any InfoUnit sent along with false is
                // ignored.
                methodForEdit.InfoUnit = null;
            }

            _weighingMethodService.SaveChanges(methodForEdit);
            return string.Empty;
        }
    }
}
