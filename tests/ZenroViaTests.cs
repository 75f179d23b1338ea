/*
 * Exercises the ZenroVia library: CommandLineParser filling the attributed properties of a
 * receiver, the non-generic LinkedList with its sorters and ListTool.Split, DisposableEx, the
 * MathEx helpers and embedded resource loading. List builds a LinkedList from its arguments and
 * Join flattens any enumerable to space-separated text, so most checks compare a single string.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using ZenroVia;
using ZenroVia.Collections;

namespace Tests
{
	public class ZenroViaTests
	{
		private class Receiver
		{
			/// <summary>
			/// A switch may carry several names, so /a and /alpha both set A.
			/// </summary>
			[CommandLineSwitch("a")]
			[CommandLineSwitch("alpha")]
			public string A { get; set; }

			[CommandLineSwitch("b")]
			public string B { get; set; }

			[CommandLineSwitch("f")]
			public bool F { get; set; }

			[CommandLineSwitch("n")]
			public int N { get; set; }

			/// <summary>
			/// The empty name receives arguments given without a switch prefix.
			/// </summary>
			[CommandLineSwitch("")]
			public string Value { get; set; }
		}

		private class Disposable : DisposableEx
		{
			public void Test()
			{
				TestDisposed();
			}
		}

		/// <summary>
		/// Compares strings by their first character only.
		/// </summary>
		private class FirstCharComparer : IComparer
		{
			/// <summary>
			/// Items with the same first character compare equal, which lets the sort tests see
			/// whether equal items keep their input order.
			/// </summary>
			public int Compare(object pX, object pY)
			{
				return ((string)pX)[0].CompareTo(((string)pY)[0]);
			}
		}

		private static LinkedList List(params object[] pItems)
		{
			LinkedList mList = new LinkedList();
			foreach (object mItem in pItems)
			{
				mList.Add(mItem);
			}
			return mList;
		}

		private static string Join(IEnumerable pItems)
		{
			string mResult = "";
			foreach (object mItem in pItems)
			{
				// A null item adds only a space, so List(null, 7) joins to " 7" once the trailing
				// space is trimmed.
				mResult += mItem + " ";
			}
			return mResult.TrimEnd();
		}

		[Fact]
		public void ParseEndsQuotedPartsAtNextQuote()
		{
			CommandLineParser mParser = new CommandLineParser();
			Receiver mReceiver = new Receiver();
			// The leading quoted token becomes ExecutableName, and each quoted part ends at the
			// next quote, so spaces stay inside values.
			mParser.Parse("\"C:\\Program Files\\x.exe\" /a:\"one two\" /b:\"three\" \"c d.lvl\"", mReceiver);
			Assert.Equal("C:\\Program Files\\x.exe", mParser.ExecutableName);
			Assert.Equal("one two|three|c d.lvl", mReceiver.A + "|" + mReceiver.B + "|" + mReceiver.Value);

			mReceiver = new Receiver();
			mParser.Parse("x.exe /a:\"one two\" /b:\"three\" v", mReceiver);
			Assert.Equal("one two|three|v", mReceiver.A + "|" + mReceiver.B + "|" + mReceiver.Value);

			mParser.Parse("x.exe \"c d.lvl\"", mReceiver);
			Assert.Equal("c d.lvl", mReceiver.Value);
		}

		[Fact]
		public void ParseSetsSwitchesByPrefixAndName()
		{
			Receiver mReceiver = new Receiver();
			// The prefixes -, -- and / and the separators : and = are all accepted, and a bool
			// switch given without a parameter becomes true.
			new CommandLineParser().Parse("x.exe -f --n:5 /b=x /alpha:y level", mReceiver);
			Assert.Equal("True 5 x y level", mReceiver.F + " " + mReceiver.N + " " + mReceiver.B + " " + mReceiver.A + " " + mReceiver.Value);
		}

		[Fact]
		public void ParseReportsUnknownAndInvalidSwitchesAndAborts()
		{
			CommandLineParser mParser = new CommandLineParser();
			Receiver mReceiver = new Receiver();
			string mEvents = "";
			mParser.GotSwitch += (pSender, pName, pParameter, pAutoHandled) =>
			{
				mEvents += pName + pAutoHandled + " ";
				mParser.AbortParse = pName == "b";
			};
			mParser.InvalidSwitchType += (pSender, pName, pParameter, pErrorMessage) => mEvents += "invalid " + pName + " ";
			// Trace: /n:4 is auto-handled and /u is not. /n:four fails conversion and raises only
			// InvalidSwitchType, leaving N at 4. /b sets AbortParse, so /a:z is never applied.
			mParser.Parse("x.exe /n:4 /u /n:four /b /a:z", mReceiver);
			Assert.Equal("nTrue uFalse invalid n bTrue ", mEvents);
			Assert.Equal(4, mReceiver.N);
			Assert.Null(mReceiver.A);
			Assert.Throws<ArgumentNullException>(() => mParser.Parse(null, mReceiver));
		}

		[Fact]
		public void IndexOfMatchesEqualItems()
		{
			// The lookups use a separately boxed 5 and a string built at run time, so matching
			// goes by equality rather than by reference, and null is found as well.
			LinkedList mList = List(5, "s1", null, 7);
			Assert.True(mList.Contains(5));
			Assert.Equal(1, mList.IndexOf("s" + 1));
			Assert.Equal(2, mList.IndexOf(null));
			mList.Remove(5);
			mList.Remove("s" + 1);
			Assert.Equal(" 7", Join(mList));
		}

		[Fact]
		public void CopyToCopiesEmptyListsAndRefusesShortRoom()
		{
			// An empty list copies without error, even at an index equal to the array length.
			new LinkedList().CopyTo(new object[0], 0);
			new LinkedList().CopyTo(new object[2], 2);

			object[] mArray = new object[4];
			List(1, 2).CopyTo(mArray, 1);
			Assert.Equal(new object[] { null, 1, 2, null }, mArray);

			// Two items from index 3 need slots 3 and 4 of a four-slot array, so the copy is
			// refused.
			ArgumentException mE = Assert.Throws<ArgumentException>(() => List(1, 2).CopyTo(mArray, 3));
			Assert.StartsWith("Not enough space in array!", mE.Message);
			Assert.Equal("pArray", mE.ParamName);
		}

		[Fact]
		public void SortersSortBothWaysWithEitherComparer()
		{
			foreach (IListSorter mSorter in new IListSorter[] { BubbleSort.Default, QuickSort.Default })
			{
				LinkedList mList = List(5, 3, 9, 1, 7, 2, 8);
				mSorter.Sort(mList, false);
				Assert.Equal("1 2 3 5 7 8 9", Join(mList));
				mSorter.Sort(mList, true);
				Assert.Equal("9 8 7 5 3 2 1", Join(mList));

				// The expected results keep b1, b2 and b3 in input order in both directions, so
				// both sorters are checked for stability.
				mList = List("b1", "a1", "c1", "b2", "a2", "c2", "b3");
				mSorter.Sort(mList, false, new FirstCharComparer());
				Assert.Equal("a1 a2 b1 b2 b3 c1 c2", Join(mList));
				mSorter.Sort(mList, true, new FirstCharComparer());
				Assert.Equal("c1 c2 b1 b2 b3 a1 a2", Join(mList));
			}
		}

		[Fact]
		public void SortersRefuseBadLists()
		{
			foreach (IListSorter mSorter in new IListSorter[] { BubbleSort.Default, QuickSort.Default })
			{
				Assert.Throws<ArgumentNullException>(() => mSorter.Sort(null, false));
				Assert.Throws<ArgumentNullException>(() => mSorter.Sort(List(1), false, null));

				// An item that cannot be compared makes both sorters fail, and the list is left in
				// its original order.
				LinkedList mList = List(3, 2, 1, 5, 4, new object());
				Assert.Throws<NotSupportedException>(() => mSorter.Sort(mList, false));
				Assert.Equal("3 2 1 5 4 System.Object", Join(mList));

				mList.RemoveAt(5);
				mList.IsReadOnly = true;
				Assert.Throws<NotSupportedException>(() => mSorter.Sort(mList, false));
			}
		}

		[Fact]
		public void LinkedListAddsInsertsAndRemoves()
		{
			LinkedList mList = List(1, 2, 3);
			// Trace: the list becomes 0 1 2 3, then 0 1 m 2 3. Next, 4 is appended at Count, and
			// finally index 1 is replaced by w.
			mList.Insert(0, 0);
			mList.Insert(2, "m");
			mList.Insert(mList.Count, 4);
			mList[1] = "w";
			Assert.Equal("0 w m 2 3 4", Join(mList));

			mList.RemoveAt(0);
			mList.RemoveAt(mList.Count - 1);
			Assert.Equal("w m 2 3", Join(mList));
			Assert.Equal(3, mList[3]);

			mList.Clear();
			Assert.Empty(mList);
			mList.Add(5);
			mList.RemoveAt(0);
			mList.Add(6);
			Assert.Equal("6", Join(mList));
		}

		[Fact]
		public void LinkedListRefusesChangesAndBadIndexes()
		{
			LinkedList mList = List(1, 2);
			IEnumerator mEnumerator = mList.GetEnumerator();
			Assert.True(mEnumerator.MoveNext());
			mList.Add(3);
			// Any change made after the enumerator is created invalidates it for both MoveNext and
			// Reset.
			Assert.Throws<InvalidOperationException>(() => mEnumerator.MoveNext());
			Assert.Throws<InvalidOperationException>(() => mEnumerator.Reset());

			Assert.Throws<ArgumentOutOfRangeException>(() => mList[3]);
			Assert.Throws<ArgumentOutOfRangeException>(() => mList[-1] = 0);
			Assert.Throws<ArgumentOutOfRangeException>(() => mList.RemoveAt(3));
			Assert.Throws<ArgumentOutOfRangeException>(() => mList.Insert(4, 0));

			mList.IsReadOnly = true;
			Assert.Throws<NotSupportedException>(() => mList.Add(4));
			mList.IsReadOnly = false;
			// A fixed-size list refuses every call that changes its length, and the refused calls
			// leave its items intact.
			mList.IsFixedSize = true;
			Assert.Throws<NotSupportedException>(() => mList.Insert(0, 0));
			Assert.Throws<NotSupportedException>(() => mList.Remove(1));
			Assert.Throws<NotSupportedException>(() => mList.RemoveAt(0));
			Assert.Throws<NotSupportedException>(() => mList.Clear());
			Assert.Equal("1 2 3", Join(mList));
		}

		[Fact]
		public void SplitHalvesInOrder()
		{
			LinkedList mFirst = List(9), mSecond = new LinkedList();
			// The odd item goes to the second half. The earlier 9 is gone from mFirst, so the
			// targets are emptied before they are filled. A one-item list is refused.
			ListTool.Split(List(1, 2, 3, 4, 5), mFirst, mSecond);
			Assert.Equal("1 2|3 4 5", Join(mFirst) + "|" + Join(mSecond));
			ListTool.Split(List(1, 2, 3, 4), mFirst, mSecond);
			Assert.Equal("1 2|3 4", Join(mFirst) + "|" + Join(mSecond));
			Assert.Throws<NotSupportedException>(() => ListTool.Split(List(1), mFirst, mSecond));
		}

		[Fact]
		public void DisposeRaisesDisposedOnce()
		{
			Disposable mDisposable = new Disposable();
			int mCount = 0;
			mDisposable.Disposed += pSender => mCount++;
			mDisposable.Test();
			mDisposable.Dispose();
			mDisposable.Dispose();
			Assert.Equal(1, mCount);
			Assert.True(mDisposable.IsDisposed);
			Assert.Throws<ObjectDisposedException>(() => mDisposable.Test());
		}

		[Fact]
		public void MathExZoomsAndKeepsScrollBarRealMax()
		{
			// Each value is halved and rounded down, so 3, 4, 3 and 11 become 1, 2, 1 and 5.
			Assert.Equal(new Rectangle(1, 2, 1, 5), MathEx.ZoomRectangle(new Rectangle(3, 4, 3, 11), 0.5));

			using (HScrollBar mBar = new HScrollBar())
			{
				mBar.LargeChange = 10;
				// A scroll bar's Value stops at Maximum - LargeChange + 1. A reachable maximum of
				// 100 is therefore stored as 100 + 10 - 1 = 109, and GetRealMax reverses this.
				MathEx.SetRealMax(mBar, 100);
				Assert.Equal(109, mBar.Maximum);
				Assert.Equal(100, MathEx.GetRealMax(mBar));
			}
			Assert.Throws<ArgumentNullException>(() => MathEx.GetRealMax(null));
		}

		[Fact]
		public void GetResourceStreamReadsEmbeddedResource()
		{
			using (StreamReader mReader = new StreamReader(Res.GetResourceStream(typeof(ZenroViaTests).Assembly, "Tests.Res.txt")))
			{
				Assert.Equal("ZenroVia", mReader.ReadToEnd());
			}
			// A missing resource name yields null rather than an exception.
			Assert.Null(Res.GetResourceStream(typeof(ZenroViaTests).Assembly, "Tests.Missing.txt"));
		}
	}
}
