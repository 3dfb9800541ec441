using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals  
{ 
	
	/// <summary>
	/// Represents a minimal interface for accessing the task label provided by method object;
	/// </summary>
    public interface ITaskLabelProvider 
    {
		/// <summary>
		/// Gets or sets properties of label printing on task level. Setting a new configuration will set its owner to this method
		/// </summary>
		/// <remarks>
		/// If a new instance is assigned to the property it must not be used for other configurations.
		/// </remarks>
        ILabelConfiguration<LabelFieldId> TaskLabel { get; set; }
    }
}
