/*
 * Builds the item templates for each weighing method kind: general weighing, simple formulation,
 * piece counting, interval weighing, titration, density determination, automated dosing, solution
 * and SQC weighing. One class implements the shared factory interface and each per-method factory
 * interface listed on it, so the loadcell settings and formulation calculator factory are injected
 * once and handed to the templates that take them. Each method kind has a pair of overloads: one
 * creates a fresh template from the method alone, the other rebuilds a template from a stored
 * ItemTemplateEntity. Every overload runs its ThrowIfNull guards before constructing anything and
 * returns the template as IInternalWeighingItemTemplate.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods {
    /// <summary>
    /// Holds no state besides the two injected dependencies and builds a new template on every
    /// call, so one instance can serve all the interfaces it implements.
    /// </summary>
    internal class MethodComponentFactory
        : IMethodComponentFactory,
          IGeneralWeighingMethodComponentFactory,
          IIntervalWeighingMethodComponentFactory,
          IPieceCountingMethodComponentFactory,
          ISimpleFormulationMethodComponentFactory,
          ITitrationMethodComponentFactory,
          IDensityDeterminationMethodComponentFactory,
          IAutomatedDosingMethodComponentFactory,
          ISolutionMethodComponentFactory,
          ISqcWeighingMethodComponentFactory {
        /// <summary>
        /// Shared by reference with the templates created below; the factory itself never reassigns
        /// it after construction.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        /// <summary>
        /// Only the simple formulation and solution templates receive this factory; every other
        /// method kind is constructed without it.
        /// </summary>
        private readonly IFormulationCalculatorFactory _formulationCalculatorFactory;

        /// <summary>
        /// The value returned by ThrowIfNull is what gets stored, so each field is assigned only
        /// after its guard has run on the argument.
        /// </summary>
        public MethodComponentFactory(ILoadcellSettings loadcellSettings, IFormulationCalculatorFactory formulationCalculatorFactory) {
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _formulationCalculatorFactory = formulationCalculatorFactory.ThrowIfNull("formulationCalculatorFactory");
        }

        /// <summary>
        /// Fresh-template overload: only the method is guarded, and the template gets the shared
        /// loadcell settings plus that method.
        /// </summary>
        public IInternalWeighingItemTemplate CreateGeneralWeighingItemTemplate(IGeneralWeighingMethod generalWeighingMethod) {
            generalWeighingMethod.ThrowIfNull("generalWeighingMethod");
            var template = new GeneralWeighingItemTemplate(_loadcellSettings, generalWeighingMethod);
            return template;
        }

        /// <summary>
        /// Rebuild overload: the entity is guarded before the method, so when both are missing the
        /// entity's guard is the first to run.
        /// </summary>
        public IInternalWeighingItemTemplate CreateGeneralWeighingItemTemplate(ItemTemplateEntity itemTemplateEntity, IGeneralWeighingMethod generalWeighingMethod) {
            itemTemplateEntity.ThrowIfNull("itemTemplateEntity");
            generalWeighingMethod.ThrowIfNull("generalWeighingMethod");
            var template = new GeneralWeighingItemTemplate(_loadcellSettings, itemTemplateEntity, generalWeighingMethod);
            return template;
        }

        /// <summary>
        /// The formulation calculator factory is passed alongside the loadcell settings, ahead of
        /// the method.
        /// </summary>
        public IInternalWeighingItemTemplate CreateSimpleFormulationItemTemplate(ISimpleFormulationMethod simpleFormulationMethod) {
            simpleFormulationMethod.ThrowIfNull("simpleFormulationMethod");
            var template = new SimpleFormulationItemTemplate(_loadcellSettings, _formulationCalculatorFactory, simpleFormulationMethod);
            return template;
        }

        /// <summary>
        /// Same argument order as the fresh overload, with the stored entity inserted just before
        /// the method.
        /// </summary>
        public IInternalWeighingItemTemplate CreateSimpleFormulationItemTemplate(ItemTemplateEntity itemTemplateEntity, ISimpleFormulationMethod simpleFormulationMethod) {
            itemTemplateEntity.ThrowIfNull("itemTemplateEntity");
            simpleFormulationMethod.ThrowIfNull("simpleFormulationMethod");
            var template = new SimpleFormulationItemTemplate(_loadcellSettings, _formulationCalculatorFactory, itemTemplateEntity, simpleFormulationMethod);
            return template;
        }

        /// <summary>
        /// Same shape as general weighing: loadcell settings and method, no calculator factory.
        /// </summary>
        public IInternalWeighingItemTemplate CreatePieceCountingItemTemplate(IPieceCountingMethod pieceCountingMethod) {
            pieceCountingMethod.ThrowIfNull("pieceCountingMethod");
            var template = new PieceCountingItemTemplate(_loadcellSettings, pieceCountingMethod);
            return template;
        }

        /// <summary>
        /// Entity sits between the settings and the method, as in the other rebuild overloads.
        /// </summary>
        public IInternalWeighingItemTemplate CreatePieceCountingItemTemplate(ItemTemplateEntity itemTemplateEntity, IPieceCountingMethod pieceCountingMethod) {
            itemTemplateEntity.ThrowIfNull("itemTemplateEntity");
            pieceCountingMethod.ThrowIfNull("pieceCountingMethod");
            var template = new PieceCountingItemTemplate(_loadcellSettings, itemTemplateEntity, pieceCountingMethod);
            return template;
        }

        /// <summary>
        /// Fresh interval weighing template built from the shared settings and the method.
        /// </summary>
        public IInternalWeighingItemTemplate CreateIntervalWeighingItemTemplate(IIntervalWeighingMethod intervalWeighingMethod) {
            intervalWeighingMethod.ThrowIfNull("intervalWeighingMethod");
            var template = new IntervalWeighingItemTemplate(_loadcellSettings, intervalWeighingMethod);
            return template;
        }

        /// <summary>
        /// Guards run entity first, then method, matching every other rebuild overload.
        /// </summary>
        public IInternalWeighingItemTemplate CreateIntervalWeighingItemTemplate(ItemTemplateEntity itemTemplateEntity, IIntervalWeighingMethod intervalWeighingMethod) {
            itemTemplateEntity.ThrowIfNull("itemTemplateEntity");
            intervalWeighingMethod.ThrowIfNull("intervalWeighingMethod");
            var template = new IntervalWeighingItemTemplate(itemTemplateEntity, intervalWeighingMethod);
            return template;
        }

        /// <summary>
        /// Titration templates take the settings and the method only.
        /// </summary>
        public IInternalWeighingItemTemplate CreateTitrationItemTemplate(ITitrationMethod titrationMethod) {
            titrationMethod.ThrowIfNull("titrationMethod");
            var template = new TitrationItemTemplate(_loadcellSettings, titrationMethod);
            return template;
        }

        /// <summary>
        /// Rebuild from the stored entity with settings, entity, method order.
        /// </summary>
        public IInternalWeighingItemTemplate CreateTitrationItemTemplate(ItemTemplateEntity itemTemplateEntity, ITitrationMethod titrationMethod) {
            itemTemplateEntity.ThrowIfNull("itemTemplateEntity");
            titrationMethod.ThrowIfNull("titrationMethod");
            var template = new TitrationItemTemplate(_loadcellSettings, itemTemplateEntity, titrationMethod);
            return template;
        }

        /// <summary>
        /// Density determination follows the same two-argument pattern.
        /// </summary>
        public IInternalWeighingItemTemplate CreateDensityDeterminationItemTemplate(IDensityDeterminationMethod densityDeterminationMethod) {
            densityDeterminationMethod.ThrowIfNull("densityDeterminationMethod");
            var template = new DensityDeterminationItemTemplate(_loadcellSettings, densityDeterminationMethod);
            return template;
        }

        /// <summary>
        /// Entity-based density template, guarded entity first, then method.
        /// </summary>
        public IInternalWeighingItemTemplate CreateDensityDeterminationItemTemplate(ItemTemplateEntity itemTemplateEntity, IDensityDeterminationMethod densityDeterminationMethod) {
            itemTemplateEntity.ThrowIfNull("itemTemplateEntity");
            densityDeterminationMethod.ThrowIfNull("densityDeterminationMethod");
            var template = new DensityDeterminationItemTemplate(_loadcellSettings, itemTemplateEntity, densityDeterminationMethod);
            return template;
        }

        /// <summary>
        /// Automated dosing template from settings and method.
        /// </summary>
        public IInternalWeighingItemTemplate CreateAutomatedDosingItemTemplate(IAutomatedDosingMethod automatedDosingMethod) {
            automatedDosingMethod.ThrowIfNull("automatedDosingMethod");
            var template = new AutomatedDosingItemTemplate(_loadcellSettings, automatedDosingMethod);
            return template;
        }

        /// <summary>
        /// Rebuild overload for automated dosing, same argument order as the other settings-based
        /// rebuilds.
        /// </summary>
        public IInternalWeighingItemTemplate CreateAutomatedDosingItemTemplate(ItemTemplateEntity itemTemplateEntity, IAutomatedDosingMethod automatedDosingMethod) {
            itemTemplateEntity.ThrowIfNull("itemTemplateEntity");
            automatedDosingMethod.ThrowIfNull("automatedDosingMethod");
            var template = new AutomatedDosingItemTemplate(_loadcellSettings, itemTemplateEntity, automatedDosingMethod);
            return template;
        }

        /// <summary>
        /// Solution templates, like simple formulation, also receive the calculator factory between
        /// the settings and the method.
        /// </summary>
        public IInternalWeighingItemTemplate CreateSolutionItemTemplate(ISolutionMethod solutionMethod) {
            solutionMethod.ThrowIfNull("solutionMethod");
            var template = new SolutionItemTemplate(_loadcellSettings, _formulationCalculatorFactory, solutionMethod);
            return template;
        }

        /// <summary>
        /// Here the stored entity comes before the calculator factory, the reverse of the simple
        /// formulation rebuild call, so argument order must follow the SolutionItemTemplate
        /// constructor rather than the neighbouring overloads.
        /// </summary>
        public IInternalWeighingItemTemplate CreateSolutionItemTemplate(ItemTemplateEntity itemTemplateEntity, ISolutionMethod solutionMethod) {
            itemTemplateEntity.ThrowIfNull("itemTemplateEntity");
            solutionMethod.ThrowIfNull("solutionMethod");
            var template = new SolutionItemTemplate(_loadcellSettings, itemTemplateEntity, _formulationCalculatorFactory, solutionMethod);
            return template;
        }

        /// <summary>
        /// SQC weighing template from settings and method.
        /// </summary>
        public IInternalWeighingItemTemplate CreateSqcWeighingItemTemplate(ISqcWeighingMethod sqcWeighingMethod) {
            sqcWeighingMethod.ThrowIfNull("sqcWeighingMethod");
            var template = new SqcWeighingItemTemplate(_loadcellSettings, sqcWeighingMethod);
            return template;
        }

        /// <summary>
        /// Entity-based SQC template; guards run in the same entity-then-method order.
        /// </summary>
        public IInternalWeighingItemTemplate CreateSqcWeighingItemTemplate(ItemTemplateEntity itemTemplateEntity, ISqcWeighingMethod sqcWeighingMethod) {
            itemTemplateEntity.ThrowIfNull("itemTemplateEntity");
            sqcWeighingMethod.ThrowIfNull("sqcWeighingMethod");
            var template = new SqcWeighingItemTemplate(_loadcellSettings, itemTemplateEntity, sqcWeighingMethod);
            return template;
        }
    }
}
