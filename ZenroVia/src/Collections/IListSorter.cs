using System;
using System.Collections;

namespace ZenroVia.Collections
{
	/// <summary>
	/// Sorts an IList.
	/// </summary>
	public interface IListSorter
	{
		/// <summary>
		/// Sorts a list.
		/// </summary>
		/// <param name="pList">
		/// The list to be sorted. The list is sorted in place.
		/// </param>
		/// <param name="pDescending">
		/// If true, the list is sorted in descending order. Otherwise,
		/// ascending.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// pList is null.
		/// </exception>
		/// <exception cref="NotSupportedException">
		/// An item in the list could not be cast to IComparable.
		/// </exception>
		void Sort(IList pList, bool pDescending);

		/// <summary>
		/// Sorts a list.
		/// </summary>
		/// <param name="pList">
		/// The list to be sorted. The list is sorted in place.
		/// </param>
		/// <param name="pDescending">
		/// If true, the list is sorted in descending order. Otherwise,
		/// ascending.
		/// </param>
		/// <param name="pComparer">
		/// An object that can compare two items of the list.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// pList or pComparer is null.
		/// </exception>
		void Sort(IList pList, bool pDescending, IComparer pComparer);
	}
}
