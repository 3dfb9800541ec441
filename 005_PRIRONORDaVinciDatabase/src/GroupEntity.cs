using System;
namespace PRIRONOR.DaVinci.Database
{
	public class GroupEntity : ICloneable
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public System.Nullable<System.Int64> EntityId
		{
			get 
			{
				return this._EntityId;
			}
			internal set 
			{
				this._EntityId = value;
			}
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public System.DateTime CreatedAt
		{
			get 
			{
				return this._CreatedAt;
			}
			set 
			{
				this._CreatedAt = value;
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public const int GroupName_Max_Length = 32;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public string GroupName
		{
			get 
			{
				return this._GroupName;
			}
			set 
			{
				if (value != null && value.Length > GroupName_Max_Length)
				{
					throw new ArgumentException("Max length for GroupName is 32");
				}
				this._GroupName = value;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public object Clone()
		{
			var o = new GroupEntity();
				o.CreatedAt =  this.CreatedAt;
				o.GroupName =  this.GroupName;
			return o;
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private System.Nullable<System.Int64> _EntityId;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private System.DateTime _CreatedAt;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private string _GroupName;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public bool IsNew
		{
			get 
			{
				return !(EntityId.HasValue);
			}
		}
	}
}
