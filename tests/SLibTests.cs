using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SLib;
using Xunit;

namespace Tests
{
	public class SLibTests
	{
		/// <summary>
		/// Builds a tile record: X in bits 0-9, Y in bits 12-21, the tile ID in bits 24-31.
		/// </summary>
		internal static uint Tile(int pX, int pY, int pID)
		{
			return (uint)pX | (uint)pY << 12 | (uint)pID << 24;
		}

		/// <summary>
		/// Builds level bytes: a BMP tileset of the given size (none where pWidth is 0), then the
		/// tile records.
		/// </summary>
		internal static byte[] Level(int pWidth, int pHeight, params uint[] pRecords)
		{
			MemoryStream mStream = new MemoryStream();
			if (pWidth != 0)
			{
				using (Bitmap mBitmap = new Bitmap(pWidth, pHeight))
				{
					mBitmap.Save(mStream, ImageFormat.Bmp);
				}
			}
			foreach (uint mRecord in pRecords)
			{
				mStream.Write(BitConverter.GetBytes(mRecord), 0, 4);
			}
			return mStream.ToArray();
		}

		private static SSLevel Load(byte[] pData, bool pIgnoreErrors)
		{
			return SSLevel.Load(new MemoryStream(pData), pIgnoreErrors);
		}

		[Fact]
		public void LoadReadsTileRecordsAlone()
		{
			SSLevel mLevel = Load(Level(0, 0, Tile(0, 0, 1), Tile(1023, 1023, 220), Tile(5, 6, 2), Tile(5, 6, 3)), false);

			Assert.Null(mLevel.Tileset);
			Assert.Equal(1, mLevel.Tiles[0, 0]);
			Assert.Equal(220, mLevel.Tiles[1023, 1023]);
			Assert.Equal(3, mLevel.Tiles[5, 6]);
			Assert.Equal(0, mLevel.Tiles[6, 5]);
		}

		[Fact]
		public void LoadReadsTilesetAndRecords()
		{
			SSLevel mLevel = Load(Level(304, 160, Tile(10, 20, 217), Tile(11, 20, 162)), false);

			Assert.Equal(new Size(304, 160), mLevel.Tileset.Size);
			Assert.Equal(217, mLevel.Tiles[10, 20]);
			Assert.Equal(162, mLevel.Tiles[11, 20]);
		}

		[Fact]
		public void LoadRefusesDamagedLevels()
		{
			Assert.Throws<ArgumentNullException>(() => SSLevel.Load(null, true));

			// Tile data whose size is no multiple of four: with pIgnoreErrors the trailing bytes
			// are skipped.
			byte[] mShort = Level(0, 0, Tile(1, 1, 1), Tile(2, 2, 2));
			Array.Resize(ref mShort, mShort.Length - 2);
			Assert.Throws<ApplicationException>(() => Load(mShort, false));
			Assert.Equal(1, Load(mShort, true).Tiles[1, 1]);

			// Nonzero padding and an invalid tile ID: with pIgnoreErrors the record is skipped.
			foreach (uint mBad in new uint[] { Tile(2, 2, 2) | 1u << 10, Tile(2, 2, 2) | 1u << 22, Tile(2, 2, 191), Tile(2, 2, 218) })
			{
				byte[] mData = Level(0, 0, Tile(1, 1, 1), mBad);
				Assert.Throws<ApplicationException>(() => Load(mData, false));
				SSLevel mLevel = Load(mData, true);
				Assert.Equal(1, mLevel.Tiles[1, 1]);
				Assert.Equal(0, mLevel.Tiles[2, 2]);
			}

			// A tileset of another size: with pIgnoreErrors the level loads without it.
			byte[] mSmall = Level(16, 16, Tile(1, 1, 1));
			Assert.Throws<ApplicationException>(() => Load(mSmall, false));
			SSLevel mNoTileset = Load(mSmall, true);
			Assert.Null(mNoTileset.Tileset);
			Assert.Equal(1, mNoTileset.Tiles[1, 1]);

			// A tileset header whose size points past the end is refused even with pIgnoreErrors.
			byte[] mPastEnd = Level(304, 160);
			BitConverter.GetBytes(mPastEnd.Length + 1).CopyTo(mPastEnd, 2);
			Assert.Throws<ApplicationException>(() => Load(mPastEnd, true));

			Assert.Throws<ArgumentException>(() => new SSLevel().Tileset = new Bitmap(304, 161));
		}

		[Fact]
		public void TileRangesEndAtTheirEdges()
		{
			Assert.Equal("TTFFTTFTTF", Flags(SSTile.IsValid, 0, 190, 191, 215, 216, 217, 218, 219, 220, 221));
			Assert.Equal("FTTF", Flags(SSTile.IsDoor, 161, 162, 169, 170));
			Assert.Equal("FTTFFTTFTF", Flags(SSTile.IsSolid, 0, 1, 161, 162, 215, 216, 217, 218, 219, 220));
			Assert.Equal("FTFTTF", Flags(SSTile.IsBig, 216, 217, 218, 219, 220, 221));
			Assert.Equal("FTTF", Flags(SSTile.IsFlyUnderOver, 172, 173, 190, 191));
			Assert.Equal("FTTF", Flags(SSTile.IsNormal, 0, 1, 161, 162));
		}

		private static string Flags(Func<byte, bool> pTest, params byte[] pValues)
		{
			string mResult = "";
			foreach (byte mValue in pValues)
			{
				mResult += pTest(mValue) ? "T" : "F";
			}
			return mResult;
		}
	}
}
