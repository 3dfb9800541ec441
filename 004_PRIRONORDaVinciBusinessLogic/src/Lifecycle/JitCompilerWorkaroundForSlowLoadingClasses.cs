namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;

    /// <summary>
    /// Provides workaround to force the .NET JIT compiler to pre-compile a slow-loading class.
    /// </summary>
    public static class JitCompilerWorkaroundForSlowLoadingClasses
    {
        /// <summary>
        /// Force the .NET JIT compiler to compile the specified class down to the native level.
        /// </summary>
        public static void Preload()
        {
            // Add further slow-loading classes here; only the type argument matters.
            Reference<SampleChangerSubstanceProcessor>();
            Reference<SolutionWorkflow>();
            Reference<AutomatedDosingWorkflow>();
        }

        /// <summary>
        /// The local is always null and never read; the generic instantiation over T is all this
        /// method exists for.
        /// </summary>
        private static void Reference<T>() where T : class
        {
            // ReSharper disable once UnusedVariable
            T reference = default(T);
        }
    }
}
