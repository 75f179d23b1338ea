using System;

namespace ZenroVia
{
	/// <summary>
	/// Represents errors that occur from impossible code paths, conditional violations, etc.
	/// </summary>
	public sealed class ImpossibleException : Exception
	{
		/// <summary>
		/// Creates a new ImpossibleException.
		/// </summary>
		public ImpossibleException()
		{

		}
	}
}
