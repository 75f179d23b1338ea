using System;
using System.IO;
using SLib;
using ZenroVia.Collections;

namespace Example
{
	/// <summary>
	/// A short example of ZenroVia's sorters and SLib's level loading.
	/// </summary>
	class Program
	{
		/// <summary>
		/// Sorts a few numbers, then loads a level from two tile records and prints one tile.
		/// </summary>
		static void Main()
		{
			LinkedList mList = new LinkedList();
			foreach (int mNumber in new int[] { 42, 7, 19, 3, 25, 11 })
			{
				mList.Add(mNumber);
			}
			QuickSort.Default.Sort(mList, false);
			foreach (object mItem in mList)
			{
				Console.Write(mItem + " ");
			}
			Console.WriteLine();

			// A tile record holds X in bits 0-9, Y in bits 12-21 and the tile ID in bits 24-31.
			MemoryStream mStream = new MemoryStream();
			mStream.Write(BitConverter.GetBytes(512u | 512u << 12 | (uint)SSTile.LargeAsteroid << 24), 0, 4);
			mStream.Write(BitConverter.GetBytes(513u | 512u << 12 | 1u << 24), 0, 4);
			SSLevel mLevel = SSLevel.Load(mStream, false);
			byte mTile = mLevel.Tiles[512, 512];
			Console.WriteLine("Tile at 512,512: " + mTile + ", solid: " + SSTile.IsSolid(mTile) + ", big: " + SSTile.IsBig(mTile) + ", normal: " + SSTile.IsNormal(mTile));
		}
	}
}
