using System.Data;

namespace PRIRONOR.Spectra.Database
{
	/// <summary>
	/// The generated repositories set values as <c>command.Parameters["@Name"].Value</c>, while the
	/// indexer of <see cref="IDataParameterCollection"/> is typed <see cref="object"/>. The element it
	/// returns is the <see cref="IDataParameter"/> added by <see cref="ICommandFactory.AddParameter"/>;
	/// this gives it its <see cref="IDataParameter.Value"/>.
	/// </summary>
	public static class DataParameterExtensions
	{
		extension(object parameter)
		{
			public object Value
			{
				get { return ((IDataParameter)parameter).Value; }
				set { ((IDataParameter)parameter).Value = value; }
			}
		}
	}
}
