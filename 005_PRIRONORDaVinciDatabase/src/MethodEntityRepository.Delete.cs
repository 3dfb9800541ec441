using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public partial class MethodEntityRepository : IMethodEntityRepository, IRepository<MethodEntity>
    {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
    public void Delete(PRIRONOR.DaVinci.Database.MethodEntity item)
    {
        if (item.IsNew)
            throw new System.ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
        
        using (var command = _commandFactory.CreateCommand())
        {
            command.CommandText = "DELETE" + " " + "FROM \"MethodEntity\" WHERE \"EntityId\" = @EntityId"; 
            _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                 
            ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue? (System.Object)item.EntityId : System.DBNull.Value;
            
            command.ExecuteNonQuery();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
    public void Delete(IEnumerable<PRIRONOR.DaVinci.Database.MethodEntity> items)
    {
        if (!items.Any())
            return;
        if (items.Any(i => i.IsNew))
        throw new System.ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
        
        using (var command = _commandFactory.CreateCommand())
        {
            command.CommandText = "DELETE" + " " + "FROM \"MethodEntity\" WHERE \"EntityId\" = @EntityId";
            _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
            command.Prepare();
            
            foreach (PRIRONOR.DaVinci.Database.MethodEntity o in items)
            {
                ((IDataParameter)command.Parameters["@EntityId"]).Value = o.EntityId.HasValue? (System.Object)o.EntityId : System.DBNull.Value;
                command.ExecuteNonQuery();
            }
        }
    }
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
    public int DeleteByEntityId(long EntityId)
    {
        using (var command = _commandFactory.CreateCommand())
        {
            command.CommandText = "DELETE" + " " + "FROM \"MethodEntity\"" + " " + "WHERE \"EntityId\"=@EntityId"; 
            _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
            
            ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId; 
            
            return command.ExecuteNonQuery(); 
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
    public int DeleteByStatus(int Status)
    {
        using (var command = _commandFactory.CreateCommand())
        {
            command.CommandText = "DELETE" + " " + "FROM \"MethodEntity\"" + " " + "WHERE \"Status\"=@Status"; 
            _commandFactory.AddParameter(command, "@Status", DbType.Int32);
            
            ((IDataParameter)command.Parameters["@Status"]).Value = Status; 
            
            return command.ExecuteNonQuery(); 
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
    public int DeleteByMethodName(string MethodName)
    {
        using (var command = _commandFactory.CreateCommand())
        {
            command.CommandText = "DELETE" + " " + "FROM \"MethodEntity\"" + " " + "WHERE \"MethodName\"=@MethodName"; 
            _commandFactory.AddParameter(command, "@MethodName", DbType.String);
            
            ((IDataParameter)command.Parameters["@MethodName"]).Value = MethodName; 
            
            return command.ExecuteNonQuery(); 
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
    public int DeleteByMethodGroup(long MethodGroup)
    {
        using (var command = _commandFactory.CreateCommand())
        {
            command.CommandText = "DELETE" + " " + "FROM \"MethodEntity\"" + " " + "WHERE \"MethodGroup\"=@MethodGroup"; 
            _commandFactory.AddParameter(command, "@MethodGroup", DbType.Int64);
            
            ((IDataParameter)command.Parameters["@MethodGroup"]).Value = MethodGroup; 
            
            return command.ExecuteNonQuery(); 
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
    public int Purge()
    {
        using (var command = _commandFactory.CreateCommand())
        {
            command.CommandText = "DELETE"+ " " + "FROM \"MethodEntity\"";
            return command.ExecuteNonQuery(); 
        }
    }

    
    }
}
