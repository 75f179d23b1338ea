using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;

namespace SLib {
	/// <summary>
	/// Represents a SubSpace level in an uncompressed format.
	/// </summary>
	public class SSLevel {
		/// <summary>
		/// A reference to the tileset graphics of this SSLevel or null if standard tileset is used.
		/// </summary>
		private Bitmap _Tileset;
		/// <summary>
		/// Gets or sets a reference to the tileset graphics of this level.
		/// </summary>
		/// <exception cref="ArgumentException">The tileset is not exactly 304x160 pixels big.</exception>
		public Bitmap Tileset {
			// Null means no custom tileset, and it skips the size check so it can always be
			// assigned.
			get { return this._Tileset; }
			set {
				// Assigning the same reference again returns early, so TilesetChanged fires only
				// on a real change.
				if(value == this._Tileset)
					return;

				if(value != null)
					if(value.Width != 304 || value.Height != 160)
						throw new ArgumentException("Tileset must be exactly 304x160 pixels big.");

				// The previous bitmap is handed to listeners and not disposed here, so whoever set
				// it still owns it.
				Bitmap OldValue = this._Tileset;
				this._Tileset = value;
				this.OnTilesetChanged(OldValue);
			}
		}

		/// <summary>
		/// Fires when the tileset of this level was changed.
		/// </summary>
		public delegate void TilesetChangedEventHandler(object pSender, Bitmap pOldValue);
		/// <summary>
		/// Fires when the tileset of this level was changed.
		/// </summary>
		public event TilesetChangedEventHandler TilesetChanged;
		/// <summary>
		/// Fires the TilesetChanged event.
		/// </summary>
		protected virtual void OnTilesetChanged(Bitmap pOldValue) {
			// The event is read twice, so a handler removed between the check and the call from
			// another thread can still race.
			if(this.TilesetChanged != null)
				TilesetChanged(this, pOldValue);
		}

		/// <summary>
		/// A reference to the 1024x1024 array of tiles of this SSLevel.
		/// </summary>
		private byte[,] __Tiles;
		protected byte[,] _Tiles {
			get { return this.__Tiles; }
			set {
				// The event fires only when the reference changes; writes into the existing array
				// through Tiles raise nothing.
				if(value == this.__Tiles)
					return;

				byte[,] OldValue = this.__Tiles;
				this.__Tiles = value;
				this.OnTilesChanged(OldValue);
			}
		}
		/// <summary>
		/// Gets the tiles of this level.
		/// </summary>
		public byte[,] Tiles { get { return this._Tiles; } }

		/// <summary>
		/// Fires when one or more of the tiles of this level change.
		/// </summary>
		public delegate void TilesChangedEventHandler(object pSender, byte[,] pOldValue);
		/// <summary>
		/// Fires when one or more of the tiles of this level change.
		/// </summary>
		public event TilesChangedEventHandler TilesChanged;
		/// <summary>
		/// Fires the TilesChanged event.
		/// </summary>
		protected virtual void OnTilesChanged(byte[,] pOldValue) {
			if(this.TilesChanged != null)
				TilesChanged(this, pOldValue);
		}

		/// <summary>
		/// Initializes a new instance of the SSLevel class with empty 1024x1024 tiles and no tileset.
		/// </summary>
		public SSLevel() {
			// Indexed [x, y], matching the 10-bit X and Y fields of each tile record, so every
			// decoded coordinate fits.
			this.__Tiles = new byte[1024, 1024];
		}

		/// <summary>
		/// Record layout, low bit first: X in bits 0-9, 2 padding bits, Y in bits 12-21, 2 padding
		/// bits, tile ID in bits 24-31.
		/// </summary>
		private static readonly BitVector32.Section SectionX = BitVector32.CreateSection(1023);
		private static readonly BitVector32.Section SectionXPadding = BitVector32.CreateSection(3, SectionX);
		private static readonly BitVector32.Section SectionY = BitVector32.CreateSection(1023, SectionXPadding);
		private static readonly BitVector32.Section SectionYPadding = BitVector32.CreateSection(3, SectionY);
		private static readonly BitVector32.Section SectionTileID = BitVector32.CreateSection(255, SectionYPadding);
		/// <summary>
		/// Loads an SSLevel from a stream.
		/// </summary>
		/// <param name="pStream">The stream to load data from.</param>
		/// <param name="pIgnoreErrors">Whether to ignore any errors and continue loading.</param>
		/// <exception cref="ArgumentNullException">The stream is null.</exception>
		/// <exception cref="ApplicationException">There was an error loading the level (and the pIgnoreErrors argument was set to false).</exception>
		/// <returns>The loaded SSLevel.</returns>
		public static SSLevel Load(Stream pStream, bool pIgnoreErrors) {
			if(pStream == null)
				throw new ArgumentNullException("pStream");

			// Loading always starts from the beginning, whatever the caller's position was.
			pStream.Position = 0;
			SSLevel Result = new SSLevel();

			// The bytes 66 and 77 are the "BM" bitmap signature; only then is a leading tileset
			// assumed.
			if(pStream.Length >= 6 && pStream.ReadByte() == 66 && pStream.ReadByte() == 77) {
				pStream.Position = 0;
				Bitmap UncorruptedTileset = null;
				try {
					// GDI+ may keep reading the stream during the Bitmap's life, so the loaded
					// image is only used to make a copy.
					UncorruptedTileset = new Bitmap(pStream);
				} catch(Exception e) {
					throw new ApplicationException("Unable to load level. Tileset was detected but loading the tileset failed.", e);
				}

				byte[] TileDataHeader = new byte[4];
				// The bitmap header's 32-bit field at offset 2 gives the bitmap's total size, so
				// the tile records start right after it.
				pStream.Position = 2;
				pStream.Read(TileDataHeader, 0, 4);
				Int32 TileDataOffset = BitConverter.ToInt32(TileDataHeader, 0);
				// An offset equal to the length is accepted and simply leaves no tile records.
				if(TileDataOffset > pStream.Length) {
					UncorruptedTileset.Dispose();
					throw new ApplicationException("Unable to load level. Tileset was loaded successfully but its header was corrupted so the tile data could not be loaded.");
				}
				pStream.Position = TileDataOffset;
				// With pIgnoreErrors a wrong-sized tileset is disposed and dropped, and the level
				// loads with no tileset.
				if(UncorruptedTileset.Width != 304 || UncorruptedTileset.Height != 160) {
					UncorruptedTileset.Dispose();
					if(!pIgnoreErrors) {
						throw new ApplicationException("Unable to load level. Tileset had invalid size.");
					}
				} else {
					// Copying detaches the kept bitmap from the stream, so the loaded one can be
					// disposed at once.
					Result.Tileset = new Bitmap(UncorruptedTileset);
					UncorruptedTileset.Dispose();
				}
			} else
				pStream.Position = 0;

			// Each record is 4 bytes; with pIgnoreErrors a trailing 1-3 bytes are skipped by the
			// loop condition.
			if(!pIgnoreErrors)
				if((pStream.Length - pStream.Position) % 4 != 0)
					throw new ApplicationException("Unable to load level. Tile data had an invalid size.");

			byte[] TileData = new byte[4];
			while(pStream.Length - pStream.Position >= 4) {
				// The return value of Read is not checked; the loop condition assumes 4 bytes are
				// always there.
				pStream.Read(TileData, 0, 4);
				// BitConverter uses the machine's byte order, so this reads the records as
				// little-endian only on little-endian hosts.
				BitVector32 Tile = new BitVector32(BitConverter.ToInt32(TileData, 0));
				// Bad records are only skipped when errors are ignored; a later record for the
				// same cell overwrites an earlier one.
				if(Tile[SectionXPadding] != 0 || Tile[SectionYPadding] != 0) {
					if(!pIgnoreErrors)
						throw new ApplicationException("Unable to load level. Tile data had a deformed tile (nonzero padding).");
				} else if(!SSTile.IsValid((byte)Tile[SectionTileID])) {
					if(!pIgnoreErrors)
						throw new ApplicationException("Unable to load level. Tile data had a deformed tile (invalid tile ID).");
				} else
					Result.Tiles[Tile[SectionX], Tile[SectionY]] = (byte)Tile[SectionTileID];
			}

			return Result;
		}
	}
}
