namespace PRIRONOR.DaVinci.Gui.GuiServices
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
	using PRIRONOR.DaVinci.Base;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.BaseFramework.Threading;

	#region ProcessStateVisualizerFactory

	/// <summary>
	/// Implementation of process step visualizer factory.
	/// </summary>
	public class ProcessStateVisualizerFactory : IProcessStateVisualizerFactory
	{
		#region Fields

		private readonly IWorker _guiWorker;
		/// <summary>
		/// The four arguments are the three user actions followed by the flag saying whether the
		/// sample changer view is used.
		/// </summary>
		private readonly Factory<Action, Action, Action, bool, IDosingProcessStepVisualizer> _createDosingProcessStepVisualizer;
		private readonly IDosingProcessFailureVisualizer _dosingProcessFailureVisualizer;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ProcessStateVisualizerFactory"/> class.
		/// </summary>
		/// <param name="guiWorker">Common GUI worker.</param>
		/// <param name="createDosingProcessStepVisualizer">Factory for creating dosing process step visualizer.</param>
		/// <param name="dosingProcessFailureVisualizer">Instance of a <see cref="IDosingProcessFailureVisualizer"/>.</param>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public ProcessStateVisualizerFactory(
			IWorker guiWorker,
			Factory<Action, Action, Action, bool, IDosingProcessStepVisualizer> createDosingProcessStepVisualizer,
			IDosingProcessFailureVisualizer dosingProcessFailureVisualizer)
		{
			// Null checks run at construction so a missing dependency fails here rather than when
			// the first process is shown.
			_guiWorker = guiWorker.ThrowIfNull("guiWorker");
			_createDosingProcessStepVisualizer = createDosingProcessStepVisualizer.ThrowIfNull("createDosingProcessStepVisualizer");
			_dosingProcessFailureVisualizer = dosingProcessFailureVisualizer.ThrowIfNull("dosingProcessFailureVisualizer");
		}

		#endregion Constructor

		#region IProcessStateVisualizerFactory Members

		/// <summary>
		/// Creates an instance of a dosing process state visualizer for the specified <paramref name="dosingProcessStateProvider"/>.
		/// </summary>
		/// <param name="dosingProcessStateProvider">The dosing process state provider.</param>
		/// <param name="cancelProcess">The given action is called when the user aborts the dosing process.</param>
		/// <param name="continueWithStaticCharge">The given action is called when the user acknowledges the static charge warning message and wants to contiue with dosing process.</param>
		/// <param name="cancelAfterStaticCharge">The given action is called when the user acknowledges the static charge warning message and aborts the dosing process.</param>
		/// <returns>The newly created dosing process state visualizers.</returns>
		public IDisposable Create(IDosingProcessStateProvider dosingProcessStateProvider, Action cancelProcess, Action continueWithStaticCharge, Action cancelAfterStaticCharge)
		{
			// A provider counts as a sample changer workflow when it is either a solution workflow
			// or an automated dosing workflow; both casts yield null for any other provider.
			var solutionWorkflow = dosingProcessStateProvider as ISolutionWorkflow;
			var automatedDosingWorkflow = dosingProcessStateProvider as IAutomatedDosingWorkflow;
			var sampleChangerWorkflow = solutionWorkflow != null || automatedDosingWorkflow != null;

			// The step visualizer is created before the branch and gets the same flag, so its own
			// behaviour matches the outer visualizer chosen below.
			var dosingProcessStepVisualizer = _createDosingProcessStepVisualizer(
				cancelProcess,
				continueWithStaticCharge,
				cancelAfterStaticCharge,
				sampleChangerWorkflow);

			if (sampleChangerWorkflow)
			{
				// The same step visualizer and failure visualizer are handed on; only the outer
				// type differs between the two paths.
				return new DosingProcessStateSampleChangerVisualizer(dosingProcessStateProvider, _guiWorker, dosingProcessStepVisualizer, _dosingProcessFailureVisualizer);
			}

			// Any provider that is neither workflow type, including one that implements none of
			// them, gets the plain visualizer.
			return new DosingProcessStateVisualizer(dosingProcessStateProvider, _guiWorker, dosingProcessStepVisualizer, _dosingProcessFailureVisualizer);
		}

		#endregion
	}

	#endregion ProcessStateVisualizerFactory
}
