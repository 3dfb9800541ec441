/*
 * Carries a fly-in handle together with its old and new state as one value that can be compared,
 * hashed and passed through the MtRpc serializer. GetObjectData writes the three enum fields in
 * declaration order, and SetObjectData reads them back in that same order, so the two methods must
 * change together. Equals and GetHashCode cover the same three fields, which keeps equal objects
 * on equal hashes.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	///   FlyIn open and close notification.
	/// </summary>
	public class FlyInNotification :PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public FlyInHandle FlyInHandle { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public FlyInState OldFlyInState { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public FlyInState NewFlyInState { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			// The as-cast runs before the reference check, so null or an object of an unrelated
			// type returns false at once.
			var typedObject = obj as FlyInNotification;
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
		protected bool Equals(FlyInNotification typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (FlyInHandle != typedObject.FlyInHandle)
			{
				return false;
			}
			if (OldFlyInState != typedObject.OldFlyInState)
			{
				return false;
			}
			if (NewFlyInState != typedObject.NewFlyInState)
			{
				return false;
			}
			return true;
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			// Seeds the hash with 17 and folds in each field by multiplying by 23. The order of
			// these lines matters: swapping the old and new state values changes the hash.
			int hash = 17;
			hash = hash * 23 + FlyInHandle.GetHashCode();
			hash = hash * 23 + OldFlyInState.GetHashCode();
			hash = hash * 23 + NewFlyInState.GetHashCode();
			return hash;
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			// Returns 0x00. The property is virtual, so a subclass can report its own value.
			get 
			{
			    return 0x00;

			}
			
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			writer.Write(FlyInHandle);
			writer.Write(OldFlyInState);
			writer.Write(NewFlyInState);
		}
		

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			// Must read in the order GetObjectData writes: handle, then old state, then new state.
			FlyInHandle = reader.ReadEnum<FlyInHandle>();
			OldFlyInState = reader.ReadEnum<FlyInState>();
			NewFlyInState = reader.ReadEnum<FlyInState>();
		}
	}	
}
