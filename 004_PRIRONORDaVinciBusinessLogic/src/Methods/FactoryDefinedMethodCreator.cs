/*
 * Builds the set of methods that exist from the factory. It reads whether legal-for-trade is
 * configured on the loadcell settings and asks the injected method factory for a general weighing
 * method. It then sets that flag as the method's legal-for-trade startup value, activates the
 * method, and returns it as the only element of a new list. Both collaborators are injected once
 * and kept in read-only fields.
 */
using System.Collections.Generic;

using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    internal class FactoryDefinedMethodCreator : IFactoryDefinedMethodCreator
    {
        #region Construction and termination

        public FactoryDefinedMethodCreator(IMethodFactory methodFactory,
                                           ILoadcellSettings loadcellSettings)
        {
            _methodFactory = methodFactory;
            _loadcellSettings = loadcellSettings;
        }

        #endregion

        #region Implementation of IFactoryDefinedMethodCreator

        /// <summary>
        /// Returns a list with exactly one element, the general weighing method. The
        /// legal-for-trade flag is read on every call, so a changed setting takes effect the next
        /// time this runs.
        /// </summary>
        public IEnumerable<IWeighingMethod> CreateFactoryDefinedMethods(IEnumerable<MethodType> availableMethodTypes)
        {
            var isLft = _loadcellSettings.IsLegalForTradeConfigured;
            var generalWeighingMethod = CreateGeneralWeighingFactoryMethod(isLft);

            var weighingMethodList = new List<IWeighingMethod>
            {
                generalWeighingMethod
            };

            return weighingMethodList;
        }

        #endregion

        #region Private methods
        private GeneralWeighing.IGeneralWeighingMethod CreateGeneralWeighingFactoryMethod(bool isLft)
        {
            // The object from the factory must also implement IInternalWeighingMethod, because
            // this method and ActivateMethod both cast to it; otherwise the cast throws
            // InvalidCastException.
            var generalWeighingMethod = _methodFactory.CreateGeneralWeighingMethod();
            ((IInternalWeighingMethod)generalWeighingMethod).SetLftStartup(isLft);
            ActivateMethod(generalWeighingMethod);
            return generalWeighingMethod;
        }

        /// <summary>
        /// Note: Do not call ModifyStatus or SetHasChanges here!
        ///       This method is used by the method-factory, so the definition of a factory method is not allowed to use ModifyStatus.
        ///       Using ModifyStatus here would be overwritten by the factory.
        /// </summary>
        private static void ActivateMethod(IWeighingMethod weighingMethod)
        {
            var internalMethod = (IInternalWeighingMethod)weighingMethod;
            internalMethod.SetStatus(MethodStatus.Active);
            internalMethod.SetHasChanged(true);
        }
        #endregion

        #region Fields
        private readonly IMethodFactory _methodFactory;
        private readonly ILoadcellSettings _loadcellSettings;
        #endregion
    }
}
