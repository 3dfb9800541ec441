/*
 * Bundles four values named as the previous state of a window: a fly-in state, a window id, a
 * fly-in handle and a visual state string. On the wire, enum and string fields alternate: state,
 * window id, handle, visual state. SetObjectData reads them back in that order. Equality uses !=
 * for the two enums and EqualsHelper for the two strings, and the hash folds in all four, with the
 * strings going through HashCodeHelper.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	public class ShowLabXWindowReply :PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public FlyInState PreviousFlyInState { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string PreviousWindowId { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public FlyInHandle PreviousFlyInHandle { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string PreviousVisualState { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as ShowLabXWindowReply;
			if (typedObject == null)
			{
				return false;
			}
			if (object.ReferenceEquals(this, obj))
			{
				return true;
			}
			return Equals(typedObject);
		}
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(ShowLabXWindowReply typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (PreviousFlyInState != typedObject.PreviousFlyInState)
			{
				return false;
			}
			if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(PreviousWindowId, typedObject.PreviousWindowId))
			{
				return false;
			}
			if (PreviousFlyInHandle != typedObject.PreviousFlyInHandle)
			{
				return false;
			}
			if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(PreviousVisualState, typedObject.PreviousVisualState))
			{
				return false;
			}
			return true;
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			// The enum properties are value types and cannot be null, so GetHashCode is called on
			// them directly. The strings, which are null on a new instance, go through
			// HashCodeHelper.
			hash = hash * 23 + PreviousFlyInState.GetHashCode();
			hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(PreviousWindowId);
			hash = hash * 23 + PreviousFlyInHandle.GetHashCode();
			hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(PreviousVisualState);
			return hash;
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get 
			{
			    return 0x00;

			}
			
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			writer.Write(PreviousFlyInState);
			writer.Write(PreviousWindowId, 1024);
			writer.Write(PreviousFlyInHandle);
			// The visual state is written with 65535, far larger than the 1024 passed for the
			// window id. SetObjectData reads both strings with ReadString and no bound.
			writer.Write(PreviousVisualState, 65535);
		}
		

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			// The alternating enum and string reads must line up with GetObjectData. Reading the
			// handle before the window id would assign the wrong data to each field.
			PreviousFlyInState = reader.ReadEnum<FlyInState>();
			PreviousWindowId = reader.ReadString();
			PreviousFlyInHandle = reader.ReadEnum<FlyInHandle>();
			PreviousVisualState = reader.ReadString();
		}
	}	
}
