using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Data;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;
namespace PRIRONOR.DaVinci.Database
{
	public partial class MethodEntityRepository : IMethodEntityRepository, IRepository<MethodEntity>
	{
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		private readonly ICommandFactory _commandFactory;
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		private MethodEntityRepository() { }
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public MethodEntityRepository(ICommandFactory commandFactory)
		{
			_commandFactory = commandFactory.ThrowIfNull("commandFactory");
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> ToList()
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				_command.CommandText = @"SELECT * FROM ""MethodEntity""";
				ExecuteReader(_command, _results);
			}
			return _results;
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public MethodEntity[] ToArray()
		{
			var _results = ToList();
			return _results.ToArray();
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> ToList(int count)
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				_command.CommandText = string.Format(@"SELECT * FROM ""MethodEntity"" ORDER BY ""EntityId"" LIMIT({0}) ",count);
				ExecuteReader(_command, _results);
			}
			return _results;
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public MethodEntity[] ToArray(int count)
		{
			var _results = ToList(count);
			return _results.ToArray();
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> SelectByEntityId(long? EntityId)
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				if (EntityId.HasValue)
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""EntityId""=@EntityId";
					_commandFactory.AddParameter(_command, "@EntityId", DbType.Int64);
					((IDataParameter)_command.Parameters["@EntityId"]).Value = EntityId;
				}
				else
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""EntityId"" IS NULL";
				}
				ExecuteReader(_command, _results);
			}
			return _results;
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> SelectByStatus(int? Status)
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				if (Status.HasValue)
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""Status""=@Status";
					_commandFactory.AddParameter(_command, "@Status", DbType.Int32);
					((IDataParameter)_command.Parameters["@Status"]).Value = Status;
				}
				else
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""Status"" IS NULL";
				}
				ExecuteReader(_command, _results);
			}
			return _results;
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> SelectByMethodName(string MethodName)
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				if (MethodName!=null)
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""MethodName""=@MethodName";
					_commandFactory.AddParameter(_command, "@MethodName", DbType.String);
					((IDataParameter)_command.Parameters["@MethodName"]).Value = MethodName;
				}
				else
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""MethodName"" IS NULL";
				}
				ExecuteReader(_command, _results);
			}
			return _results;
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> SelectByMethodGroup(long? MethodGroup)
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				if (MethodGroup.HasValue)
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""MethodGroup""=@MethodGroup";
					_commandFactory.AddParameter(_command, "@MethodGroup", DbType.Int64);
					((IDataParameter)_command.Parameters["@MethodGroup"]).Value = MethodGroup;
				}
				else
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""MethodGroup"" IS NULL";
				}
				ExecuteReader(_command, _results);
			}
			return _results;
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> SelectByEntityId(long? EntityId, int count)
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				if (EntityId.HasValue)
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""EntityId""=@EntityId ORDER BY ""EntityId"" LIMIT(" + count + ")";
					_commandFactory.AddParameter(_command, "@EntityId", DbType.Int64);
					((IDataParameter)_command.Parameters["@EntityId"]).Value = EntityId;
				}
				else
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""EntityId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
				}
				ExecuteReader(_command, _results);
			}
			return _results;
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> SelectByStatus(int? Status, int count)
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				if (Status.HasValue)
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""Status""=@Status ORDER BY ""EntityId"" LIMIT(" + count + ")";
					_commandFactory.AddParameter(_command, "@Status", DbType.Int32);
					((IDataParameter)_command.Parameters["@Status"]).Value = Status;
				}
				else
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""Status"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
				}
				ExecuteReader(_command, _results);
			}
			return _results;
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> SelectByMethodName(string MethodName, int count)
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				if (MethodName!=null)
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""MethodName""=@MethodName ORDER BY ""EntityId"" LIMIT(" + count + ")";
					_commandFactory.AddParameter(_command, "@MethodName", DbType.String);
					((IDataParameter)_command.Parameters["@MethodName"]).Value = MethodName;
				}
				else
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""MethodName"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
				}
				ExecuteReader(_command, _results);
			}
			return _results;
		}
		[GeneratedCode("SQLCodeGenerator","4.1.177.4")]
		public ICollection<MethodEntity> SelectByMethodGroup(long? MethodGroup, int count)
		{
			var _results = new List<MethodEntity>();
			using(var _command = _commandFactory.CreateCommand())
			{
				if (MethodGroup.HasValue)
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""MethodGroup""=@MethodGroup ORDER BY ""EntityId"" LIMIT(" + count + ")";
					_commandFactory.AddParameter(_command, "@MethodGroup", DbType.Int64);
					((IDataParameter)_command.Parameters["@MethodGroup"]).Value = MethodGroup;
				}
				else
				{
					_command.CommandText = @"SELECT * FROM ""MethodEntity"" WHERE ""MethodGroup"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
				}
				ExecuteReader(_command, _results);
			}
			return _results;
		}
	}
}
