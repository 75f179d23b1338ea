using System;
using System.Collections;

namespace ZenroVia.Collections
{
	/// <summary>
	/// Enumerates the items of a LinkedList in the order
	/// that the list items are ordered in.
	/// </summary>
	internal class LinkedListEnumerator : DisposableEx, IEnumerator
	{
		/// <summary>
		/// The list to be enumerated.
		/// </summary>
		private LinkedList _List;

		/// <summary>
		/// The enumerator's current item.
		/// </summary>
		private object _Current = null;

		/// <summary>
		/// Creates a new LinkedListEnumerator.
		/// </summary>
		/// <param name="pList">
		/// The list to be enumerated.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// pList is null.
		/// </exception>
		public LinkedListEnumerator(LinkedList pList)
		{
			if (pList == null)
			{
				throw new ArgumentNullException("pList");
			}

			// there is no need to reference count
			// since no one else will ever be enumerating the collection.
			_List = pList;
			
			// watch for changes to the list
			_List.Changed += new LinkedList.ChangedEventHandler(OnChanged);
		}

		/// <summary>
		/// Unsubscribes only on the first call. On the finalizer path the list is probably already
		/// unreachable, and a new delegate built from the same target and method still removes the
		/// earlier one.
		/// </summary>
		protected override void Dispose(bool pAllowManaged)
		{
			if (!IsDisposed)
			{
				// as of now, we're no longer interested in ever enumerating
				// this collection. we can stop paying attention to it.
				_List.Changed -= new LinkedList.ChangedEventHandler(OnChanged);
			}

			base.Dispose (pAllowManaged);
		}

		private bool _Invalidated = false;

		private void OnChanged(object pSender)
		{
			// Any change to the list, including one made through this enumerator's own list, makes
			// every later MoveNext and Reset throw.
			_Invalidated = true;
		}

		/// <summary>
		/// The enumerator's current item.
		/// </summary>
		public object Current
		{
			get
			{
				// -1 is before the first item and -2 is past the end, so both fall into this
				// check.
				if (_CurrentIndex < 0)
				{
					throw new InvalidOperationException(
						"Enumerator is not at a valid position.");
				}

				return _Current;
			}
		}

		private int _CurrentIndex = -1;

		/// <summary>
		/// Puts the list state (including the index)
		/// back into its initial state.
		/// </summary>
		public void Reset()
		{
			if (_Invalidated)
			{
				throw new InvalidOperationException(
					"The enumerator has been invalidated by a change in the collection!");
			}

			// first position...
			_CurrentIndex = -1;
			_Current = null;
		}

		/// <summary>
		/// Moves the index to the next list item.
		/// </summary>
		/// <returns>
		/// False if the end of the list has been reached.
		/// </returns>
		public bool MoveNext()
		{
			if (_Invalidated)
			{
				throw new InvalidOperationException(
					"The enumerator has been invalidated by a change in the collection!");
			}

			// we're at the end of the list...going further will
			// cause MoveNext to return false; Current will also be wrong...
			if (_CurrentIndex == -2)
			{
				return false;
			}

			// Each step reads the item by index, which walks the list from its head, so a full
			// pass costs about n * n / 2 node steps.
			_CurrentIndex++;

			// we just hit the end of the list
			if (_CurrentIndex >= _List.Count)
			{
				_CurrentIndex = -2;

				return false;
			}

			_Current = _List[_CurrentIndex];

			return true;
		}
	}
}
