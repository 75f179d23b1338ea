using System;

namespace ZenroVia
{
	/// <summary>
	/// A delegate definition for the Disposed event.
	/// </summary>
	/// <param name="pSender">
	/// The object that was sent a Dispose message.
	/// </param>
	public delegate void DisposedEventHandler(IDisposableEx pSender);
    
	/// <summary>
	/// An interface definition for a disposable object. Used in
	/// the declaration of DisposableEx, which creates
	/// an best-practices concrete implementation
	/// </summary>
	public interface IDisposableEx : IDisposable
	{
		/// <summary>
		/// True if the object has been disposed.
		/// </summary>
		bool IsDisposed
		{
			get;
		}

		/// <summary>
		/// Called when the object is disposed.
		/// Calling Dispose or User disposal (due to IsDisposed set in true)
		/// will cause this event to fire.
		/// </summary>
		event DisposedEventHandler Disposed;
	}

	/// <summary>
	/// A partial implementation of the IDisposable interface
	/// that follows best practices for memory management.
	/// Derive from this to build IDisposable classes.
	/// </summary>
	/// <remarks>
	/// <para>Useful links:</para>
	/// <list type="bullet">
	/// <item><a href="http://msdn.microsoft.com/library/en-us/cpref/html/frlrfsystemiddisposableclassdispose.asp">
	/// http://msdn.microsoft.com/library/en-us/cpref/html/frlrfsystemiddisposableclassdispose.asp</a>
	/// </item>
	/// <item><a href="http://msdn.microsoft.com/library/en-us/cpgenref/html/cpconfinalizedispose.asp">
	/// http://msdn.microsoft.com/library/en-us/cpgenref/html/cpconfinalizedispose.asp</a>
	/// </item>
	/// </list>
	/// </remarks>
	public abstract class DisposableEx : IDisposableEx
	{
		/// <summary>
		/// The field that holds the value of IsDisposed.
		/// </summary>
		private bool _IsDisposed = false;

		/// <summary>
		/// The field that holds the value of Disposed.
		/// </summary>
		private event DisposedEventHandler _Disposed;

		/// <summary>
		/// True if the object has been disposed.
		/// </summary>
		public bool IsDisposed
		{
			get
			{
				return _IsDisposed;
			}
		}

		/// <summary>
		/// Called when the object is disposed.
		/// Calling Dispose or User disposal (due to IsDisposed set in true)
		/// will cause this event to fire.
		/// </summary>
		public event DisposedEventHandler Disposed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_Disposed += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_Disposed -= value;
			}
		}

		/// <summary>
		/// Fires the Disposed event.
		/// </summary>
		private void OnDisposed()
		{
			if (_Disposed != null)
			{
				_Disposed(this);
			}
		}

		/// <summary>
		/// Destructor. Frees unmanaged resources by calling
		/// <see cref="Dispose(bool)"/> without allowing
		/// managed resources to be freed. This also sets
		/// <see cref="IsDisposed"/> to true.
		/// </summary>
		~DisposableEx()
		{
			Dispose(false);
		}

		/// <summary>
		/// Frees managed and unmanaged resources.
		/// Calls <see cref="Dispose(bool)"/> in order
		/// to free managed resources as well.
		/// </summary>
		public void Dispose()
		{
			// Dispose(true) runs before SuppressFinalize; if an override throws, finalization is
			// not suppressed and the finalizer still calls Dispose(false) later.
			Dispose(true);

			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Frees unmanaged resources. This also sets
		/// <see cref="IsDisposed"/> to true. Optionally
		/// frees managed resources as well. Allows the
		/// dual-state bool(AllowManaged) to be used
		/// in opt-out finalization.
		/// </summary>
		/// <param name="pAllowManaged">
		/// True to free managed resources; false to
		/// leave them for the garbage collector.
		/// </param>
		protected virtual void Dispose(bool pAllowManaged)
		{
			if (!IsDisposed)
			{
				_IsDisposed = true;

				OnDisposed();
			}
		}

		/// <summary>
		/// Tests the status of the object and
		/// throws an ObjectDisposedException
		/// if it has been disposed.
		/// </summary>
		/// <exception cref="ObjectDisposedException">
		/// The object has been disposed.
		/// </exception>
		protected void TestDisposed()
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
		}
	}
}
