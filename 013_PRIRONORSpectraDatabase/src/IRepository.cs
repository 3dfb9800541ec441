using System.Collections.Generic;

namespace PRIRONOR.Spectra.Database
{
	/// <summary>
	/// Basic operations of a repository over one table.
	/// </summary>
	public interface IRepository<T>
	{
		ICollection<T> ToList();

		/// <summary>
		/// Creates the item when it is new, else updates it.
		/// </summary>
		void Save(T item);

		void Save(IEnumerable<T> items);

		void Delete(IEnumerable<T> items);

		/// <summary>
		/// Deletes all rows and returns their number.
		/// </summary>
		int Purge();

		int Count();
	}
}
