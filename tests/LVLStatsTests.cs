/*
 * Runs the built LVLStats.exe under mono against level files written to a fresh temporary folder.
 * It checks the printed statistics, the switch warnings, the help text and the load errors. Levels
 * come from SLibTests.Level and SLibTests.Tile, and the folder is removed whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
	public class LVLStatsTests
	{
		/// <summary>
		/// Starts the built LVLStats.exe under mono and returns what it printed.
		/// </summary>
		private static string Run(string pArguments)
		{
			// The executable path is quoted because the base directory may contain spaces.
			ProcessStartInfo mInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LVLStats.exe") + "\" " + pArguments);
			mInfo.UseShellExecute = false;
			mInfo.RedirectStandardOutput = true;
			using (Process mProcess = Process.Start(mInfo))
			{
				// Output is read to the end before waiting, so a full output pipe cannot stall the
				// child while the test waits for it to exit.
				string mOutput = mProcess.StandardOutput.ReadToEnd();
				mProcess.WaitForExit();
				return mOutput;
			}
		}

		[Fact]
		public void StartPrintsStatisticsUsageAndErrors()
		{
			// The Guid keeps each run in its own folder, and the space in the name puts spaces
			// into every level path.
			string mFolder = Path.Combine(Path.GetTempPath(), "lvl stats " + Guid.NewGuid());
			Directory.CreateDirectory(mFolder);
			try
			{
				string mCustom = Path.Combine(mFolder, "custom level.lvl");
				File.WriteAllBytes(mCustom, SLibTests.Level(304, 160,
					SLibTests.Tile(0, 0, 1), SLibTests.Tile(1, 0, 161), SLibTests.Tile(2, 0, 162), SLibTests.Tile(3, 0, 173),
					SLibTests.Tile(4, 0, 217), SLibTests.Tile(5, 0, 216), SLibTests.Tile(6, 0, 220), SLibTests.Tile(7, 0, 170),
					SLibTests.Tile(8, 0, 171), SLibTests.Tile(9, 0, 172), SLibTests.Tile(9, 9, 172)));
				Assert.Contains("Tileset: custom\nTiles: 11\nNormal tiles: 2\nSolid tiles: 4\nDoors: 1\nFly-over/under tiles: 1\n" +
					"Big tiles: 2\nTurf flags: 1\nSafety zones: 1\nGoals: 2\n", Run("/x \"" + mCustom + "\""));

				string mStandard = Path.Combine(mFolder, "standard.lvl");
				File.WriteAllBytes(mStandard, SLibTests.Level(0, 0, SLibTests.Tile(1, 2, 3)));
				string mOutput = Run("/x /q " + mStandard);
				Assert.Contains("Unknown command line switch ignored: /q", mOutput);
				Assert.Contains("Tileset: standard\nTiles: 1\nNormal tiles: 1\n", mOutput);

				mOutput = Run("/x /h " + mStandard);
				Assert.Contains("/?, /help, /h", mOutput);
				Assert.DoesNotContain("Tiles:", mOutput);

				// One extra byte makes the tile data size invalid, yet with /e the same file still
				// reports its one tile.
				File.AppendAllText(mStandard, "!");
				Assert.Contains("Error: Unable to load level. Tile data had an invalid size.", Run("/x " + mStandard));
				Assert.Contains("Tiles: 1\n", Run("/x /e " + mStandard));
			}
			finally
			{
				Directory.Delete(mFolder, true);
			}
		}
	}
}
