using System;
using System.Collections;

namespace ZenroVia.Collections
{
	/// <summary>
	/// Provides general-purpose list-manipulation routines.
	/// Static class. Do not create instances.
	/// </summary>
	public sealed class ListTool
	{
		private ListTool()
		{

		}

		/// <summary>
		/// Splits a source list into two target lists.
		/// The first target will be the same size as the second
		/// or one element shorter than the second (when the source
		/// has an odd number of elements). The target lists will have
		/// the same order as the source list once re-assembled.
		/// </summary>
		/// <param name="pSource">
		/// The source list to be split.
		/// </param>
		/// <param name="pFirst">
		/// The first target list.
		/// </param>
		/// <param name="pSecond">
		/// The second target list.
		/// </param>
		public static void Split(IList pSource, IList pFirst, IList pSecond)
		{
			if (pSource == null)
			{
				throw new ArgumentNullException("pSource");
			}

			// Fewer than two items is refused outright, so callers must check the count before
			// splitting.
			if (pSource.Count < 2)
			{
				throw new NotSupportedException("The source list must have at least two items.");
			}

			// clear both lists before splitting
			pFirst.Clear();
			pSecond.Clear();

			// the index over which the target lists will be split
			int mSplitIndex = pSource.Count / 2;

			foreach (object o in pSource)
			{
				if (pFirst.Count < mSplitIndex)
				{
					pFirst.Add(o);
				}
				else
				{
					pSecond.Add(o);
				}
			}
		}
	}
}
