/*
 * Wraps a value reached through getter and setter delegates so that each change is recorded in the
 * audit trail. Reading Value just calls the getter. Setting it opens a lock transaction scope and
 * compares the old and new values with Object.Equals. When they differ, it adds one audit entry
 * with both values formatted by the supplied formatter, then calls the setter and completes the
 * scope. The audit service is resolved once, in the constructor.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class ServiceAuditTrailParameter<T>
    {
        private readonly IAuditTrailService _auditTrailService;

        private readonly Func<T> _getter;

        private readonly Action<T> _setter;

        private readonly Func<T, string> _formatAuditTrailValue;

        private readonly string _auditTrailActionName;

        private readonly string _auditTrailParameter;

        public ServiceAuditTrailParameter(string auditTrailActionName, string auditTrailParameter, Func<T> getter, Action<T> setter, Func<T, string> formatAuditTrailValue)
        {
            // All five arguments must be present, and the two names must also be non-empty.
            ParameterHelper.ThrowIfNullOrEmpty(auditTrailActionName, "auditTrailActionName");
            ParameterHelper.ThrowIfNullOrEmpty(auditTrailParameter, "auditTrailParameter");
            ParameterHelper.ThrowIfNull(getter, "getter");
            ParameterHelper.ThrowIfNull(setter, "setter");
            ParameterHelper.ThrowIfNull(formatAuditTrailValue, "formatAuditTrailValue");

            _auditTrailService = ServiceLocator.Default.GetInstance<IAuditTrailService>();
            _auditTrailActionName = auditTrailActionName;
            _auditTrailParameter = auditTrailParameter;
            _getter = getter;
            _setter = setter;
            _formatAuditTrailValue = formatAuditTrailValue;
        }

        public T Value
        {
            get
            {
                return _getter();
            }
            set
            {
                using (var transactionScope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
                {
                    var oldValue = _getter();

                    // Object.Equals handles null and boxed values, so setting the current value
                    // writes nothing and leaves the scope uncompleted.
                    if (!Object.Equals(oldValue, value))
                    {
                        var auditTrailParameters = new[]
                                               {
                                                 new AuditTrailParameter(_auditTrailParameter, _formatAuditTrailValue(oldValue), _formatAuditTrailValue(value))
                                               };

                        // The entry is added before the setter runs, so both happen inside the
                        // same scope, and Complete follows only after both have returned.
                        var auditTrailEntry = new AuditTrailEntry(_auditTrailActionName, ActionType.Modified, auditTrailParameters);
                        _auditTrailService.AddEntry(auditTrailEntry);

                        _setter(value);

                        transactionScope.Complete();
                    }
                }
            }
        }
    }
}
