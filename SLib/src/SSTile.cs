namespace SLib {
	/// <summary>
	/// Represents an individual SubSpace tile and contains predefined constants and functions to work with them.
	/// </summary>
	public sealed class SSTile {
		/// <summary>
		/// The private constructor stops instances; the type only holds constants and checks.
		/// </summary>
		private SSTile() { }

		/// <summary>
		/// An empty tile.
		/// </summary>
		public static readonly byte Empty = 0;
		/// <summary>
		/// The border tile.
		/// </summary>
		public static readonly byte Border = 20;
		/// <summary>
		/// A vertical door (passable in a vertical direction).
		/// </summary>
		public static readonly byte VDoor1 = 162;
		/// <summary>
		/// A vertical door (passable in a vertical direction).
		/// </summary>
		public static readonly byte VDoor2 = 163;
		/// <summary>
		/// A vertical door (passable in a vertical direction).
		/// </summary>
		public static readonly byte VDoor3 = 164;
		/// <summary>
		/// A vertical door (passable in a vertical direction).
		/// </summary>
		public static readonly byte VDoor4 = 165;
		/// <summary>
		/// A horizontal door (passable in a horizontal direction).
		/// </summary>
		public static readonly byte HDoor1 = 166;
		/// <summary>
		/// A horizontal door (passable in a horizontal direction).
		/// </summary>
		public static readonly byte HDoor2 = 167;
		/// <summary>
		/// A horizontal door (passable in a horizontal direction).
		/// </summary>
		public static readonly byte HDoor3 = 168;
		/// <summary>
		/// A horizontal door (passable in a horizontal direction).
		/// </summary>
		public static readonly byte HDoor4 = 169;
		/// <summary>
		/// A flag tile that grants that team ownership over the tiles that it is in when it is picked up.
		/// </summary>
		public static readonly byte TurfFlag = 170;
		/// <summary>
		/// Safety zone.
		/// </summary>
		public static readonly byte SafetyZone = 171;
		/// <summary>
		/// The goal.
		/// </summary>
		public static readonly byte Goal = 172;
		/// <summary>
		/// A small (and impassable) asteroid.
		/// </summary>
		public static readonly byte SmallAsteroid = 216;
		/// <summary>
		/// A large (and impassable) asteroid.
		/// </summary>
		public static readonly byte LargeAsteroid = 217;
		/// <summary>
		/// A station.
		/// </summary>
		public static readonly byte Station = 219;
		/// <summary>
		/// A wormhole (that is not linked to any other wormholes yet).
		/// </summary>
		/// <remarks>
		/// A wormhole is treated by players as if it was a switch or prize upgrade tile.
		/// </remarks>
		public static readonly byte Wormhole = 220;

		/// <summary>
		/// Determines whether the specified value is a valid SSTile ID.
		/// </summary>
		/// <param name="pValue">The value to test.</param>
		/// <returns>True if the value is a valid SSTile ID.</returns>
		public static bool IsValid(byte pValue) {
			// Valid IDs are 0-190, 216, 217, 219 and 220; for example 191-215 and 218 are
			// rejected.
			if((pValue > 190 && pValue < SmallAsteroid) || pValue == 218 || pValue > Wormhole)
				return false;
			return true;
		}

		/// <summary>
		/// Determines whether the specified value is a door tile ID.
		/// </summary>
		/// <param name="pValue">The value to test.</param>
		/// <returns>True if the value is a door tile ID.</returns>
		public static bool IsDoor(byte pValue) {
			// Covers 162-169, all four vertical and all four horizontal doors.
			return (pValue >= VDoor1 && pValue <= HDoor4);
		}

		/// <summary>
		/// Determines whether the specified value is an ID of a tile which is physically solid.
		/// </summary>
		/// <param name="pValue">The value to test.</param>
		/// <returns>True if the value is an ID of a tile which is physically solid.</returns>
		/// <remarks>
		/// A wormhole is treated by players as if it was a switch or prize upgrade tile and therefore it
		/// is NOT solid, however in fact all wormholes have _TINY_ physical footprint which no player can pass.
		/// </remarks>
		public static bool IsSolid(byte pValue) {
			// Solid means 1-161 (the normal tiles) plus asteroids and stations; doors, flags,
			// safety, goal, fly-over/under tiles and wormholes are not solid.
			if((pValue > 0 && pValue < VDoor1) || pValue == SmallAsteroid || pValue == LargeAsteroid || pValue == Station)
				return true;
			return false;
		}

		/// <summary>
		/// Determines whether the specified value is a big asteroid tile, station or a wormhole.
		/// </summary>
		/// <param name="pValue">The value to test.</param>
		/// <returns>True if the value is an ID of a big asteroid tile, station or a wormhole.</returns>
		public static bool IsBig(byte pValue) {
			// SmallAsteroid is left out because it is not a big tile.
			if(pValue == LargeAsteroid || pValue == Station || pValue == Wormhole)
				return true;
			return false;
		}

		/// <summary>
		/// Determines whether the specified value is an ID of a fly-under or fly-over tile.
		/// </summary>
		/// <param name="pValue">The value to test.</param>
		/// <returns>True if the value is an ID of a fly-under or fly-over tile.</returns>
		public static bool IsFlyUnderOver(byte pValue) {
			// 173-190 lie between Goal (172) and the top valid ID (190).
			return (pValue >= 173 && pValue <= 190);
		}

		/// <summary>
		/// Determines whether the specified value is an ID of a basic tile - green/yellow/blue/red tile.
		/// </summary>
		/// <param name="pValue">The value to test.</param>
		/// <returns>True if the value is an ID of a basic tile.</returns>
		public static bool IsNormal(byte pValue) {
			// 1-161, everything below VDoor1 apart from Empty; in IsSolid this is the same range.
			return (pValue > 0 && pValue <= 161);
		}
	}
}
