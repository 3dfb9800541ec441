using System;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
	/// <summary>
	/// Base implementation of <see cref="ILabXOperationProcessor{TInputData,TOutputData}" />
	/// </summary>
	public abstract class LabXOperationProcessor<TInputData, TOutputData> : ILabXOperationProcessor<TInputData, TOutputData>
		where TInputData : class
		where TOutputData : class
	{
		/// <summary>
		/// Fields stay null until Initialize runs; Execute and GetResult assume it was called
		/// first.
		/// </summary>
		private TInputData _input;
		private IInstanceProvider _instanceProvider;
		private TOutputData _output;

		/// <summary>
		/// Called before the processor is executed.
		/// </summary>
		/// <param name="data">The input data</param>
		/// <param name="instanceProvider">Provides module instances</param>
		public virtual void Initialize(TInputData data, IInstanceProvider instanceProvider)
		{
			_input = data;
			_instanceProvider = instanceProvider;
			// A fresh output object is made on every Initialize, so a reused processor never
			// returns the previous request's result; TOutputData needs a public parameterless
			// constructor.
			_output = Activator.CreateInstance<TOutputData>(); // throws MissingMethodException if error
		}

		/// <summary>
		/// Base implementation of <see cref="ILabXOperationProcessor{TInputData,TOutputData}.Execute()"/>
		/// </summary>
		public void Execute()
		{
			// When CheckParameters returns false nothing executes and GetResult returns the empty
			// output created in Initialize.
			if (CheckParameters())
			{
				ExecuteWithCheckedParameters();
			}
		}

		/// <summary>
		/// Called when the execution is done to access the result
		/// </summary>
		/// <returns></returns>
		public TOutputData GetResult()
		{
			return _output;
		}

		/// <summary>
		/// Called after parameters are initialized in order to execute the command with available parameters.
		/// You can assume that CheckParameters has passed without any exception.
		/// 
		/// Must be overriden by inheriting classes.
		/// </summary>
		protected abstract void ExecuteWithCheckedParameters();

		/// <summary>
		/// Called after processor is initialized in order to verify input parameters.
		/// 
		/// Must be overriden by inheriting classes.
		/// </summary>
		/// <returns></returns>
		protected abstract bool CheckParameters();

		/// <summary>
		/// The current input arguments
		/// </summary>
		protected TInputData Input
		{
			get { return _input; }
			set { _input = value; }
		}

		/// <summary>
		/// Provides the module instances
		/// </summary>
		protected IInstanceProvider InstanceProvider
		{
			get { return _instanceProvider; }
			set { _instanceProvider = value; }
		}

		/// <summary>
		/// The result instance where the processor must copy the results
		/// </summary>
		protected TOutputData Output
		{
			get { return _output; }
			set { _output = value; }
		}
	}
}
