using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenroVia
{
	/// <summary>
	/// Static class for all of our library wide math functions. 
	/// </summary>
	public sealed class MathEx
	{
		private MathEx()
		{

		}

		/// <summary>
		/// Simple calculation that scales the position and size of a rectangle by a zoom factor.
		/// </summary>
		/// <param name="pSource">
		/// The rectangle to be zoomed.
		/// </param>
		/// <param name="pZoom">
		/// The zoom factor.
		/// </param>
		/// <returns>
		/// The zoomed rectangle.
		/// </returns>
		public static Rectangle ZoomRectangle(Rectangle pSource, double pZoom)
		{
			// Each part is scaled separately and cut toward zero, so the right edge can differ by
			// one from the scaled right edge. For example, X = 3, Width = 3, zoom 0.5 gives X = 1,
			// Width = 1, right edge 2, not 3.
			return new Rectangle((int)(pSource.X * pZoom),
								 (int)(pSource.Y * pZoom),
								 (int)(pSource.Width * pZoom),
								 (int)(pSource.Height * pZoom));
		}

		/// <summary>
		/// Returns the real effective maximum for an adjustable value using a
		/// ScrollBar. Take into account that the Value can be only be LargeChange
		/// decreased from the Maximum value.
		/// </summary>
		/// <param name="pScrollBar">
		/// The scroll bar.
		/// </param>
		/// <returns>
		/// The effective maximum for an adjustable value using a ScrollBar.
		/// </returns>
		public static int GetRealMax(ScrollBar pScrollBar)
		{
			if (pScrollBar == null)
			{
				throw new ArgumentNullException("pScrollBar");
			}

			// Take into account that the Value can be only be LargeChange
			// decreased from the Maximum value.
			return pScrollBar.Maximum - (pScrollBar.LargeChange - 1);
		}

		/// <summary>
		/// Sets a real Maximum of the specified ScrollBar. Take into account
		/// that the Value will be only be LargeChange decreased from this
		/// value.
		/// </summary>
		/// <param name="pScrollBar">
		/// The scroll bar.
		/// </param>
		/// <param name="pMax">
		/// The maximum value.
		/// </param>
		public static void SetRealMax(ScrollBar pScrollBar, int pMax)
		{
			// Take into account that the Value can be only be LargeChange
			// decreased from the Maximum value.
			pScrollBar.Maximum = pMax + (pScrollBar.LargeChange - 1);
		}
	}
}
