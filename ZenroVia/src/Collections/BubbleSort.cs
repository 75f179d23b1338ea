using System;
using System.Collections;

namespace ZenroVia.Collections
{
	/// <summary>
	/// A simple bubble sort.
	/// </summary>
	public class BubbleSort : IListSorter
	{

		/// <summary>
		/// A generic instance of BubbleSort.
		/// </summary>
		private static BubbleSort _Default;

		/// <summary>
		/// A generic instance of BubbleSort.
		/// </summary>
		public static BubbleSort Default
		{
			// Created lazily on first access and never replaced afterwards; nothing here makes two
			// threads that race on the first access share one instance.
			get
			{
				if (_Default == null)
				{
					_Default = new BubbleSort();
				}

				return _Default;
			}
		}

		#region IListSorter Members

		public void Sort(IList pList, bool pDescending)
		{
			if (pList == null)
			{
				throw new ArgumentNullException("pList");
			}

			// test the entire source list for elements that do not implement IComparable
			foreach (object i in pList)
			{
				if (!(i is IComparable))
				{
					throw new NotSupportedException(
						"An item in the list does not implement IComparable!");
				}
			}

			// From here on out, we'll assume that we can cast any item in pSource to IComparable
			Sort(pList, pDescending, Comparer.Default);
		}

		/// <summary>
		/// Repeats full passes until a pass makes no swap, so a list already in order costs one
		/// pass. Items the comparer calls equal are never swapped, so their order is kept.
		/// </summary>
		public void Sort(IList pList, bool pDescending, IComparer pComparer)
		{
			if (pList == null)
			{
				throw new ArgumentNullException("pList");
			}

			if (pComparer == null)
			{
				throw new ArgumentNullException("pComparer");
			}

			// Starts true only so the loop body runs at least once.
			bool mSwapped = true;

			while (mSwapped)
			{
				mSwapped = false;

				// Count - 1 stops at the second to last index because each step compares i with i
				// + 1. An empty list makes the bound -1 and the loop never runs.
				for (int i = 0; i < pList.Count - 1; i++)
				{
					if (pDescending)
					{
						if (pComparer.Compare(pList[i], pList[i + 1]) < 0)
						{
							// a < b -> swap the two!
							SwapWithNext(pList, i);

							// since we swapped elements, we need to
							// keep searching for elements that we haven't checked
							mSwapped = true;
						}
					}
					else
					{
						if (pComparer.Compare(pList[i], pList[i + 1]) > 0)
						{
							// a > b -> swap the two!
							SwapWithNext(pList, i);

							// since we swapped elements, we need to
							// keep searching for elements that we haven't checked
							mSwapped = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Done as a remove and insert rather than two index writes, so the list's own RemoveAt and
		/// Insert rules apply, including their refusal on read-only or fixed-size lists.
		/// </summary>
		private void SwapWithNext(IList pList, int pIndex)
		{
			object mTempObject = pList[pIndex];
			pList.RemoveAt(pIndex);
			pList.Insert(pIndex + 1, mTempObject);
		}

		#endregion
	}
}
