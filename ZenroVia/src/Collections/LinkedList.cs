using System;
using System.Collections;

namespace ZenroVia.Collections
{
	/// <summary>
	/// A linked list. Serves as an
	/// IList implementation to fulfill
	/// the needs of the custom sort
	/// algorithms included in ZenroVia.
	/// </summary>
	public class LinkedList : IList
	{
		#region Changed

		public delegate void ChangedEventHandler(object pSender);

		private event ChangedEventHandler _Changed = null;

		public event ChangedEventHandler Changed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_Changed += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_Changed -= value;
			}
		}

		/// <summary>
		/// Raised after every structural change, including index writes, which raise it twice: once
		/// for the remove and once for the insert.
		/// </summary>
		protected virtual void OnChanged()
		{
			if (_Changed != null)
			{
				_Changed(this);
			}
		}

		#endregion

		/// <summary>
		/// Returns the number of item in the IList.
		/// </summary>
		public int Count
		{
			get
			{
				return _Count;
			}
		}

		/// <summary>
		/// The field that holds the value of Count.
		/// </summary>
		private int _Count = 0;

		#region IsFixedSize

		public delegate void IsFixedSizeChangedEventHandler(object pSender, bool pOldValue);

		/// <summary>
		/// The field that holds the value of IsFixedSize.
		/// </summary>
		private bool _IsFixedSize = false;

		/// <summary>
		/// Returns true if the LinkedList is
		/// a fixed size list. Otherwise, false.
		/// </summary>
		public bool IsFixedSize
		{
			get
			{
				return _IsFixedSize;
			}
			set
			{
				if (value == _IsFixedSize)
				{
					return;
				}

				bool mOldValue = _IsFixedSize;

				_IsFixedSize = value;

				OnIsFixedSizeChanged(mOldValue);
			}
		}

		private event IsFixedSizeChangedEventHandler _IsFixedSizeChanged = null;

		public event IsFixedSizeChangedEventHandler IsFixedSizeChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_IsFixedSizeChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_IsFixedSizeChanged -= value;
			}
		}

		private void OnIsFixedSizeChanged(bool pOldValue)
		{
			if (_IsFixedSizeChanged != null)
			{
				_IsFixedSizeChanged(this, pOldValue);
			}
		}

		#endregion

		#region IsReadOnly

		public delegate void IsReadOnlyChangedEventHandler(object pSender, bool pOldValue);

		/// <summary>
		/// The field that holds the value of IsReadOnly.
		/// </summary>
		private bool _IsReadOnly = false;

		/// <summary>
		/// Returns true if the LinkedList is
		/// a read-only list. Otherwise, false.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return _IsReadOnly;
			}
			set
			{
				if (value == _IsReadOnly)
				{
					return;
				}

				bool mOldValue = _IsReadOnly;

				_IsReadOnly = value;

				OnIsReadOnlyChanged(mOldValue);
			}
		}

		private event IsReadOnlyChangedEventHandler _IsReadOnlyChanged = null;

		public event IsReadOnlyChangedEventHandler IsReadOnlyChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_IsReadOnlyChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_IsReadOnlyChanged -= value;
			}
		}

		private void OnIsReadOnlyChanged(bool pOldValue)
		{
			if (_IsReadOnlyChanged != null)
			{
				_IsReadOnlyChanged(this, pOldValue);
			}
		}

		#endregion

		/// <summary>
		/// Returns whether this
		/// IList implementation is thread-safe.
		/// Always false.
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns an enumerator that can be used to
		/// iterate the IList.
		/// </summary>
		/// <returns>
		/// An enumerator that can be used to
		/// iterate the IList.
		/// </returns>
		public IEnumerator GetEnumerator()
		{
			return new LinkedListEnumerator(this);
		}

		/// <summary>
		/// Returns an object that is guaranteed to be unique with
		/// respect to the IList as a whole so that it can be
		/// used to implement thread-safety.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Adjusts or retrieves the contents of the list items.
		/// </summary>
		/// <param name="pIndex">
		/// The zero-based index of the element to affect.
		/// </param>
		/// <returns>
		/// The contents of the list at the specified
		/// zero-based <paramref name="pIndex"/>.
		/// </returns>
		public object this[int pIndex]
		{
			get
			{
				if (pIndex < 0 || pIndex >= Count)
				{
					throw new ArgumentOutOfRangeException("pIndex");
				}
				
				return FindNode(pIndex).Item;
			}
			// An index equal to Count appends. Any lower index is replaced by a remove followed by
			// an insert.
			set
			{
				if (pIndex < 0 || pIndex > Count)
				{
					throw new ArgumentOutOfRangeException("pIndex");
				}

				// append the given item
				if (pIndex == Count)
				{
					Add(value);

					return;
				}

				RemoveAt(pIndex);
				Insert(pIndex, value);
			}
		}

		/// <summary>
		/// Copies the contents of the LinkedList to
		/// another array.
		/// </summary>
		/// <param name="pArray">
		/// The target array to copy items to.
		/// </param>
		/// <param name="pStartIndex">
		/// The zero-based index into the array to begin
		/// copying items into.
		/// </param>
		public void CopyTo(Array pArray, int pStartIndex)
		{
			if (pArray == null)
			{
				throw new ArgumentNullException("pArray", "Array was null!");
			}

			if (pStartIndex < 0)
			{
				throw new ArgumentOutOfRangeException("pStartIndex", "Index was less than zero!");
			}
			
			if (pArray.Rank != 1)
			{
				throw new ArgumentException("Array was multidimensional!", "pArray");
			}
			
			// An index equal to the array's length is allowed, as nothing is copied there when the
			// list is empty.
			if (pArray.GetLength(0) < pStartIndex)
			{
				throw new ArgumentException("Invalid index!", "pStartIndex");
			}
			
			if (pArray.GetLength(0) - pStartIndex < Count)
			{
				throw new ArgumentException("Not enough space in array!", "pArray");
			}

			int mCurrentIndex = pStartIndex;

			// Enumerates through this list's own enumerator, which throws if a Changed handler
			// changes the list during the copy.
			foreach (object o in this)
			{
				pArray.SetValue(o, mCurrentIndex++);
			}
		}

		/// <summary>
		/// Removes all items from the list.
		/// </summary>
		/// <exception cref="NotSupportedException">
		/// The list is read-only or is fixed-size.
		/// </exception>
		public void Clear()
		{
			if (IsFixedSize || IsReadOnly)
			{
				throw new NotSupportedException("The list is read-only or fixed-size. Cannot clear.");
			}

			// Only the head, tail and count are reset; the dropped nodes keep their links to each
			// other.
			_Count = 0;

			_FirstNode = _LastNode = null;

			OnChanged();
		}

		/// <summary>
		/// Appends an item to the list.
		/// </summary>
		/// <param name="pItem">
		/// The item to add.
		/// </param>
		/// <exception cref="NotSupportedException">
		/// The list is read only or has is fixed size.
		/// </exception>
		public int Add(object pItem)
		{
			if (IsReadOnly || IsFixedSize)
			{
				throw new NotSupportedException("The list is read-only or fixed-size. Cannot add item.");
			}
			
			LinkedListNode mNode = new LinkedListNode(pItem);

			if (Count == 0)
			{
				_FirstNode = _LastNode = mNode;
			}
			else
			{
				// The links are set on both sides by hand because setting a node's link does not
				// set the neighbour's.
				_LastNode.NextNode = mNode;

				mNode.PreviousNode = _LastNode;

				_LastNode = mNode;
			}

			_Count++;

			OnChanged();

			return Count - 1;
		}

		 /// <summary>
		  /// Inserts an item into the list.
		  /// </summary>
		  /// <param name="pIndex">
		  /// The position to insert the item.
		  /// </param>
		  /// <param name="pItem">
		  /// The item to insert.
		  /// </param>
		  /// <exception cref="NotSupportedException">
		  /// The list is read-only or is fixed-size.
		  /// </exception>
		  /// <exception cref="ArgumentOutOfRangeException">
		  /// <paramref name="pIndex"/> is out of range.
		  /// </exception>
		public void Insert(int pIndex, object pItem)
		{
			// The range is checked before the read-only and fixed-size checks, so a bad index on a
			// locked list throws ArgumentOutOfRangeException.
			if (pIndex < 0 || pIndex > Count)
			{
				throw new ArgumentOutOfRangeException("pIndex");
			}

			if (IsReadOnly || IsFixedSize)
			{
				throw new NotSupportedException("The list is read-only or fixed-size. Cannot insert an item.");
			}

			// simply add the item if need be			
			if (pIndex == Count)
			{
				Add(pItem);
				return;
			}

			LinkedListNode mOldNode = FindNode(pIndex);
			LinkedListNode mNewNode = new LinkedListNode(pItem);

			// adding to the first position
			if (mOldNode.IsFirstNode)
			{
				mOldNode.PreviousNode = mNewNode;
				mNewNode.NextNode = mOldNode;

				_FirstNode = mNewNode;
			}
			else
			{
				// The links must change in this order: the old node's PreviousNode is still read
				// on the next line, so it can only be replaced last.
				mNewNode.PreviousNode = mOldNode.PreviousNode;

				mOldNode.PreviousNode.NextNode = mNewNode;
				
				mNewNode.NextNode = mOldNode;

				mOldNode.PreviousNode = mNewNode;
			}

			_Count++;

			OnChanged();
		}
		
		/// <summary>
		/// Removes an item from the list.
		/// </summary>
		/// <param name="pItem">
		/// The item to remove.
		/// </param>
		/// <exception cref="NotSupportedException">
		/// The list is read-only or is fixed-size.
		/// </exception>
		public void Remove(object pItem)
		{
			if (IsFixedSize || IsReadOnly)
			{
				throw new NotSupportedException("The list is read-only or fixed-size. Cannot remove item.");
			}

			int mIndex = IndexOf(pItem);
			
			if (mIndex != -1)
			{
				RemoveAt(mIndex);
			}
		}

		  /// <summary>
		  /// Removes the item with the specified index.
		  /// </summary>
		  /// <param name="pIndex">
		  /// The index of the item in the list.
		  /// </param>
		  /// <exception cref="ArgumentOutOfRangeException">
		  /// <paramref name="pIndex"/> is out of range.
		  /// </exception>
		  /// <exception cref="NotSupportedException">
		  /// The list is read-only or has a fixed size.
		  /// </exception>
		public void RemoveAt(int pIndex)
		{
			if (pIndex < 0 || pIndex >= Count)
			{
				throw new ArgumentOutOfRangeException("pIndex");
			}

			if (IsFixedSize || IsReadOnly)
			{
				throw new NotSupportedException("The list is read-only or fixed-size. Cannot remove item.");
			}

			LinkedListNode mNode = FindNode(pIndex);
			
			// A one-item removal goes through Clear, so it raises Changed only once, from Clear.
			if (mNode.IsOnlyNode)
			{
				Clear();

				return;
			}
			
			if (mNode.IsFirstNode)
			{
				_FirstNode = mNode.NextNode;
			}
			else
			{
				// The removed node keeps its own links; only its neighbours and the head or tail
				// are updated.
				mNode.PreviousNode.NextNode = mNode.NextNode;
			}

			if (mNode.IsLastNode)
			{
				_LastNode = mNode.PreviousNode;
			}
			else
			{
				mNode.NextNode.PreviousNode = mNode.PreviousNode;
			}

			_Count--;

			OnChanged();
		}

		/// <summary>
		/// Determines whether the list contains a
		/// specific item.
		/// </summary>
		/// <param name="pItem">
		/// The item to locate in the list.
		/// </param>
		/// <returns>
		/// Returns true if <paramref name="pItem"/> is
		/// found in the collection; otherwise, false.
		/// </returns>
		public bool Contains(object pItem)
		{
			return IndexOf(pItem) != -1;
		}

		/// <summary>
		/// Locates a specific item within the list.
		/// </summary>
		/// <param name="pItem">
		/// The item to search for.
		/// </param>
		/// <returns>
		/// The zero-based index of the item found in the list;
		/// -1 if the item was not found.
		/// </returns>
		public int IndexOf(object pItem)
		{
			LinkedListNode mCurrentNode = _FirstNode;

			int mCurrentIndex = 0;

			// Matches by object.Equals, as an IList does, so an equal boxed value or string is
			// found. A null item matches the first null entry.
			while (mCurrentNode != null)
			{
				if (object.Equals(mCurrentNode.Item, pItem))
				{
					return mCurrentIndex;
				}

				mCurrentNode = mCurrentNode.NextNode;
				mCurrentIndex++;
			}

			return -1;
		}

		private LinkedListNode _FirstNode = null;
		private LinkedListNode _LastNode = null;

		/// <summary>
		/// Locates the node with the specified index.
		/// </summary>
		/// <param name="pIndex">
		/// The index of the node to find.
		/// </param>
		/// <returns>
		/// The node with the specified index.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// pIndex is less than zero or
		/// not less than <see cref="Count"/>.
		/// </exception>
		private LinkedListNode FindNode(int pIndex)
		{
			if (pIndex < 0 || pIndex >= Count)
			{
				throw new ArgumentOutOfRangeException("pIndex");
			}
			
			// Walks from the head every time, so reading index i costs i steps; the tail pointer
			// is never used for the walk.
			LinkedListNode mCurrentNode = _FirstNode;

			while (pIndex-- != 0)
			{
				mCurrentNode = mCurrentNode.NextNode;
			}

			return mCurrentNode;
		}

		/// <summary>
		/// Locates the node that contains
		/// the specified item.
		/// </summary>
		/// <param name="pItem">
		/// The item that is contained in the
		/// LinkedListNode to find.
		/// </param>
		/// <returns>
		/// The node that contains the specified
		/// item.
		/// </returns>
		private LinkedListNode FindNode(object pItem)
		{
			LinkedListNode mCurrentNode = _FirstNode;

			while (mCurrentNode != null)
			{
				if (mCurrentNode.Item == pItem)
				{
					return mCurrentNode;
				}

				mCurrentNode = mCurrentNode.NextNode;
			}

			return null;
		}
	}
}
