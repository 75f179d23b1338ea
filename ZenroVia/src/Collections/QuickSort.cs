using System;
using System.Collections;

namespace ZenroVia.Collections
{
	/// <summary>
	/// A simple quick sort.
	/// </summary>
	public class QuickSort : IListSorter
	{
		/// <summary>
		/// The number of items in a list that we
		/// will actually split and sort recursively.
		/// Lists with this many items or fewer will
		/// simply be sorted with a bubble sort.
		/// </summary>
		private const int _SplitThreshold = 4;

		/// <summary>
		/// A generic instance of QuickSort.
		/// </summary>
		private static QuickSort _Default;

		/// <summary>
		/// A generic instance of QuickSort.
		/// </summary>
		public static QuickSort Default
		{
			get
			{
				if (_Default == null)
				{
					_Default = new QuickSort();
				}

				return _Default;
			}
		}

		#region IListSorter Members

		/// <summary>
		/// Every item is checked before sorting, so a list with one item that cannot be compared
		/// throws with the list unchanged. A null item fails the `is` test.
		/// </summary>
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

			// Lists of at most 4 items go to the bubble sort. Larger ones are halved, each half is
			// sorted, and the halves are merged back into pList, so each call builds two
			// LinkedLists.
			if (pList.Count > _SplitThreshold)
			{
				// perform the quick sort algorithm and split it into
				// two parts. recursively quick sort those parts...
				// once the parts are sorted, merge the sorted elements
				// into the target list.
				IList mFirst = new LinkedList();
				IList mSecond = new LinkedList();

				// split the list
				ListTool.Split(pList, mFirst, mSecond);

				// sort each element recursively
				Sort(mFirst, pDescending, pComparer);
				Sort(mSecond, pDescending, pComparer);

				// reassemble the two pieces and store the result in the target list
				Merge(mFirst, mSecond, pList, pDescending, pComparer);
			}
			else
			{
				// plain ol' bubble sort...let the bubble sort sort out the stuff...hee hee
				BubbleSort.Default.Sort(pList, pDescending, pComparer);
			}
		}

		#endregion

		/// <summary>
		/// Merges two sorted lists into the target list.
		/// The items are removed from both source lists.
		/// </summary>
		/// <param name="pFirst">
		/// The first sorted list.
		/// </param>
		/// <param name="pSecond">
		/// The second sorted list.
		/// </param>
		/// <param name="pTarget">
		/// The list that receives the merged items. It is cleared first.
		/// </param>
		/// <param name="pDescending">
		/// If true, the items are merged in descending order.
		/// </param>
		/// <param name="pComparer">
		/// An object that can compare two items of the lists.
		/// </param>
		private void Merge(IList pFirst, IList pSecond, IList pTarget, bool pDescending, IComparer pComparer)
		{
			// make absolutely sure it is empty...
			pTarget.Clear();	

			while (pFirst.Count != 0 || pSecond.Count != 0)
			{
				if (pFirst.Count == 0)
				{
					// the first list is empty, we can only take the smallest from the second list
					object mNext = pSecond[0];
					pSecond.RemoveAt(0);
					pTarget.Add(mNext);
				}
				else if (pSecond.Count == 0)
				{
					// the second list is empty, we can only take the smallest from the first list
					object mNext = pFirst[0];
					pFirst.RemoveAt(0);
					pTarget.Add(mNext);
				}
				else
				{
					object mNextFromFirst = pFirst[0];
					object mNextFromSecond = pSecond[0];
						
					// both lists contain elements - take the smallest from the two and place in the target
					if (pDescending)
					{
						// On ties the item from the first list is taken, so items the comparer
						// calls equal keep their order from the source list.
						if (pComparer.Compare(mNextFromFirst, mNextFromSecond) < 0)
						{
							// mNextFromFirst < mNextFromSecond, and we're ordering the set in descending order...take mNextFromSecond
							pSecond.RemoveAt(0);
							pTarget.Add(mNextFromSecond);
						}
						else
						{
							// mNextFromFirst == mNextFromSecond || mNextFromFirst > mNextFromSecond, and we're ordering the set in descending order...take mNextFromFirst
							pFirst.RemoveAt(0);
							pTarget.Add(mNextFromFirst);
						}
					}
					else
					{
						if (pComparer.Compare(mNextFromFirst, mNextFromSecond) > 0)
						{
							// mNextFromFirst > mNextFromSecond, and we're ordering the set in ascending order...take mNextFromSecond
							pSecond.RemoveAt(0);
							pTarget.Add(mNextFromSecond);
						}
						else
						{
							// mNextFromFirst == mNextFromSecond || mNextFromFirst < mNextFromSecond, and we're ordering the set in ascending order...take mNextFromFirst
							pFirst.RemoveAt(0);
							pTarget.Add(mNextFromFirst);
						}
					}
				}
			}
		}
	}
}
