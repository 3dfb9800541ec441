/*
 * Describes a grid of columns, rows and paging buttons plus a read-only flag, serialized as an
 * extension of LabXWindowContent. Writing and reading both start with the base class, so the base
 * field comes first on the wire, followed by the grid's four fields in a fixed order. A static
 * factory table lets the paging-button array be read back as LabXButton or as one of the two
 * button types listed with it. Equality and hashing include the base class result before the
 * grid's own fields.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	///   A grid.
	/// </summary>
	public class LabXGrid : LabXWindowContent, PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable 
	{
		/// <summary>
		/// Maps byte keys to constructors for LabXButton, LabXShortcutButton and LabXStyledButton.
		/// The table is passed only to the PagingButtons read; Columns and Rows are read without
		/// one. Keys must stay unique, because a duplicate key makes the collection initializer
		/// throw when the type is first used.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private static readonly global::System.Collections.Generic.Dictionary<
			byte, System.Func<global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> LabXButtonHierarchyFactories
				= new global::System.Collections.Generic.Dictionary<
					 byte, System.Func<global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>>
						{
							{0x01, () => new LabXButton()},
							{0x02, () => new LabXShortcutButton()},
							{0x03, () => new LabXStyledButton()},
						};
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXColumn[] Columns { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXRow[] Rows { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXButton[] PagingButtons { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool ReadOnly { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as LabXGrid;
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
		protected bool Equals(LabXGrid typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (!base.Equals(typedObject))
			{
				return false;
			}
			if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Columns, typedObject.Columns))
			{
				return false;
			}
			if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Rows, typedObject.Rows))
			{
				return false;
			}
			if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(PagingButtons, typedObject.PagingButtons))
			{
				return false;
			}
			if (ReadOnly != typedObject.ReadOnly)
			{
				return false;
			}
			return true;
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			// Folding base.GetHashCode in first mirrors Equals, which checks the base field before
			// the grid's own fields.
			hash = hash * 23 + base.GetHashCode();
			hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Columns);
			hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Rows);
			hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(PagingButtons);
			hash = hash * 23 + ReadOnly.GetHashCode();
			return hash;
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override byte HierarchyId
		{
			get 
			{
				// Overrides LabXWindowContent's 0x00 with 0x01.
				return 0x01;
			}            
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			// The base field must be written before the grid's fields, because SetObjectData reads
			// them in that order.
			base.GetObjectData(writer);
			// Each array is written with a second number (10, 200 and 2). ReadArray in
			// SetObjectData takes no matching value.
			writer.Write(Columns, 10);
			writer.Write(Rows, 200);
			writer.Write(PagingButtons, 2);
			writer.Write(ReadOnly);
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			base.SetObjectData(reader);
			Columns = reader.ReadArray<LabXColumn>();
			Rows = reader.ReadArray<LabXRow>();
			// Only this read receives the factory table. It is the one place in this class where
			// an element type can be chosen by key.
			PagingButtons = reader.ReadArray<LabXButton>(LabXButtonHierarchyFactories);
			ReadOnly = reader.ReadBool();
		}
	}
}
