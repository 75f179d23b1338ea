namespace ZenroVia.Collections
{
	/// <summary>
	/// This node forms the collections that LinkedList is based on.
	/// </summary>
	internal class LinkedListNode
	{
		#region NextNode

		/// <summary>
		/// The handler receives the node's earlier NextNode; the new value is read from the sender.
		/// </summary>
		public delegate void NextNodeChangedEventHandler(object pSender, LinkedListNode pOldValue);

		/// <summary>
		/// The field that holds the value of NextNode.
		/// </summary>
		private LinkedListNode _NextNode = null;

		/// <summary>
		/// Holds the next node of the linked list.
		/// </summary>
		public LinkedListNode NextNode
		{
			get
			{
				return _NextNode;
			}
			// Assigning the current value raises no event. Only this node's link changes here; the
			// other node's PreviousNode is not touched, so callers must set both sides.
			set
			{
				if (value == _NextNode)
				{
					return;
				}

				LinkedListNode mOldValue = _NextNode;

				_NextNode = value;

				OnNextNodeChanged(mOldValue);
			}
		}

		/// <summary>
		/// The add and remove accessors are synchronized, but raising the event is not.
		/// </summary>
		private event NextNodeChangedEventHandler _NextNodeChanged = null;

		public event NextNodeChangedEventHandler NextNodeChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_NextNodeChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_NextNodeChanged -= value;
			}
		}

		private void OnNextNodeChanged(LinkedListNode pOldValue)
		{
			if (_NextNodeChanged != null)
			{
				_NextNodeChanged(this, pOldValue);
			}
		}

		#endregion

		#region PreviousNode

		public delegate void PreviousNodeChangedEventHandler(object pSender, LinkedListNode pOldValue);

		/// <summary>
		/// The field that holds the value of PreviousNode.
		/// </summary>
		private LinkedListNode _PreviousNode = null;

		/// <summary>
		/// Holds the previous node of the linked list.
		/// </summary>
		public LinkedListNode PreviousNode
		{
			get
			{
				return _PreviousNode;
			}
			set
			{
				if (value == _PreviousNode)
				{
					return;
				}

				LinkedListNode mOldValue = _PreviousNode;

				_PreviousNode = value;

				OnPreviousNodeChanged(mOldValue);
			}
		}

		private event PreviousNodeChangedEventHandler _PreviousNodeChanged = null;

		public event PreviousNodeChangedEventHandler PreviousNodeChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_PreviousNodeChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_PreviousNodeChanged -= value;
			}
		}

		private void OnPreviousNodeChanged(LinkedListNode pOldValue)
		{
			if (_PreviousNodeChanged != null)
			{
				_PreviousNodeChanged(this, pOldValue);
			}
		}

		#endregion

		/// <summary>
		/// The field that holds the value of Item.
		/// </summary>
		private readonly object _Item = null;

		/// <summary>
		/// The contents of the node.
		/// </summary>
		public object Item
		{
			get
			{
				return _Item;
			}
		}

		/// <summary>
		/// Creates a new LinkedListNode.
		/// </summary>
		/// <param name="pItem">
		/// The contents of the new node.
		/// </param>
		/// <param name="pNextNode">
		/// The next node of the new node.
		/// </param>
		/// <param name="pPreviousNode">
		/// The previous node of the new node.
		/// </param>
		public LinkedListNode(object pItem,
							  LinkedListNode pNextNode,
							  LinkedListNode pPreviousNode)
		{
			_Item = pItem;
			_NextNode = pNextNode;
			_PreviousNode = pPreviousNode;
		}

		/// <summary>
		/// Creates a new LinkedListNode.
		/// </summary>
		/// <param name="pItem">
		/// The contents of the new node.
		/// </param>
		public LinkedListNode(object pItem) : this(pItem, null, null)
		{

		}

		/// <summary>
		/// True if this node is first in its linked list.
		/// </summary>
		public bool IsFirstNode
		{
			// Only true if whoever linked the nodes left PreviousNode null on the head; nothing in
			// the node checks this.
			get
			{
				return PreviousNode == null;
			}
		}

		/// <summary>
		/// True if this node is last in its linked list.
		/// </summary>
		public bool IsLastNode
		{
			get
			{
				return NextNode == null;
			}
		}

		/// <summary>
		/// True if this node is the only node in the linked list.
		/// </summary>
		public bool IsOnlyNode
		{
			// True for a node linked to nothing, including one never added to a list.
			get
			{
				return IsFirstNode && IsLastNode;
			}
		}
	}
}
