using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
  public partial class MethodEntityRepository : IMethodEntityRepository, IRepository<MethodEntity>
  {
    [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
    public void Save(MethodEntity item)
    {
      if (item.IsNew)
      {
        Create(item);
      }
      else
      {
        Update(item);
      }
    }

    [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
    public void Save(IEnumerable<MethodEntity> items)
    {
      Update(items
        .Where(i => !i.IsNew));
      Create(items
        .Where(i => i.IsNew));
    }

    [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
    public int Count()
    {
      using (var command = _commandFactory.CreateCommand())
      {
        command.CommandText = "SELECT COUNT(*) FROM \"MethodEntity\"";
        return Convert.ToInt32(command.ExecuteScalar());
      }
    }
  }
}
