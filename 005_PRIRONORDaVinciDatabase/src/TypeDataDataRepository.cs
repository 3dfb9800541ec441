namespace PRIRONOR.DaVinci.Database
{
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.Database;

    public class TypeDataDataRepository
	{
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public TypeDataDataRepository( ICommandFactory commandFactory )
		{
          this.TypeDataEntity = new TypeDataEntityRepository(commandFactory);
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public ITypeDataEntityRepository TypeDataEntity { get; private set; }
	}
}
