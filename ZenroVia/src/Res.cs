using System.IO;
using System.Reflection;

namespace ZenroVia
{
	/// <summary>
	///		Provides utility functions for loading resources.
	/// </summary>
	public sealed class Res
	{
		private Res()
		{

		}

		/// <summary>
		/// Loads a manifest resource stream from an assembly.
		/// </summary>
		/// <param name="pAssembly">
		/// The assembly that holds the resource.
		/// </param>
		/// <param name="pResourceName">
		/// The name of the resource.
		/// </param>
		/// <returns>
		/// The resource stream, or null if the resource was not found.
		/// </returns>
		public static Stream GetResourceStream(Assembly pAssembly, string pResourceName)
		{
			// try to get a resource stream
			return pAssembly.GetManifestResourceStream(pResourceName);
		}
	}
}
