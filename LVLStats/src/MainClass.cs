/*
 * Reads command-line switches into one static instance through ZenroVia's CommandLineParser, then
 * either prints usage or loads an SLib level file and prints counts of its tile kinds. Parse fills
 * the attributed properties, whose setters raise changed events only when a value actually
 * changes. The parser handlers only write to the console. Main must create _Cls before anything
 * else, because ExitCleanup reads it at the end. Any exception from opening, loading or counting
 * is printed as a single line, and the enter-key pause still follows.
 */
namespace LVLStats {
	using ZenroVia;
	using System;

	/// <summary>
	/// Serves both as the object the parser fills and as the program's entry point.
	/// </summary>
	class MainClass {
		/// <summary>
		/// Three switch names map to the same flag; any of /?, /help or /h sets it.
		/// </summary>
		[CommandLineSwitch("?")]
		[CommandLineSwitch("help")]
		[CommandLineSwitch("h")]
		public bool ShowHelp { get {return _ShowHelp; } set { if (value != _ShowHelp) { bool lOldValue = _ShowHelp; _ShowHelp = value; OnShowHelpChanged(lOldValue); } } }
		private bool _ShowHelp = false;
		
		[CommandLineSwitch("x")]
		public bool ImmediateExit { get { return _ImmediateExit; } set { if (value != _ImmediateExit) { System.Console.WriteLine("Exiting without enter key: " + value.ToString()); bool lOldValue = _ImmediateExit; _ImmediateExit = value; OnImmediateExitChanged(lOldValue); } } }
		private bool _ImmediateExit = false;
		
		[CommandLineSwitch("e")]
		public bool IgnoreErrors { get { return _IgnoreErrors; } set { if (value != _IgnoreErrors) { System.Console.WriteLine("Ignoring errors when possible: " + value.ToString()); bool lOldValue = _IgnoreErrors; _IgnoreErrors = value; OnIgnoreErrorsChanged(lOldValue); } } }
		private bool _IgnoreErrors = false;
		
		/// <summary>
		/// An empty switch name takes the bare argument, so the level file path is given without a
		/// slash.
		/// </summary>
		[CommandLineSwitch("")]
		public string Filename { get { return _Filename; } set { if (value != _Filename) { string lOldValue = _Filename; _Filename = value; OnFilenameChanged(lOldValue); } } }
		/// <summary>
		/// Stays null when no bare argument is given, which makes Main print usage.
		/// </summary>
		private string _Filename = null;
		
		
		/// <summary>
		/// Static so that the static Main, ExitCleanup and parser handlers can share the parsed
		/// settings.
		/// </summary>
		private static MainClass _Cls;
		private static CommandLineParser _Parser;

		public delegate void ShowHelpChangedEventHandler(object pSender, bool pOldValue);
		public event ShowHelpChangedEventHandler ShowHelpChanged;
		protected virtual void OnShowHelpChanged(bool pOldValue) {
			// Raising is skipped when no handler is attached.
			if (ShowHelpChanged != null) {
				ShowHelpChanged(this, pOldValue);
			}
		}

		public delegate void ImmediateExitChangedEventHandler(object pSender, bool pOldValue);
		public event ImmediateExitChangedEventHandler ImmediateExitChanged;
		protected virtual void OnImmediateExitChanged(bool pOldValue) {
			if (ImmediateExitChanged != null) {
				ImmediateExitChanged(this, pOldValue);
			}
		}

		public delegate void IgnoreErrorsChangedEventHandler(object pSender, bool pOldValue);
		public event IgnoreErrorsChangedEventHandler IgnoreErrorsChanged;
		protected virtual void OnIgnoreErrorsChanged(bool pOldValue) {
			if (IgnoreErrorsChanged != null) {
				IgnoreErrorsChanged(this, pOldValue);
			}
		}

		public delegate void FilenameChangedEventHandler(object pSender, string pOldValue);
		public event FilenameChangedEventHandler FilenameChanged;
		protected virtual void OnFilenameChanged(string pOldValue) {
			if (FilenameChanged != null) {
				FilenameChanged(this, pOldValue);
			}
		}
		
		/// <summary>
		/// Parses the command line, then prints the usage or the statistics of the level file.
		/// </summary>
		static void Main() {
			_Cls = new MainClass();
			_Parser = new CommandLineParser();
			// Both handlers are attached before Parse, so unknown or badly typed switches are
			// reported during parsing.
			_Parser.GotSwitch += new CommandLineParser.GotSwitchEventHandler(_Parser_GotSwitch);
			_Parser.InvalidSwitchType += new CommandLineParser.InvalidSwitchTypeEventHandler(_Parser_InvalidSwitchType);
			_Parser.Parse(Environment.CommandLine, _Cls);
			// A missing level path also shows usage, so running with no arguments prints the
			// switch list.
			if (_Cls.ShowHelp || string.IsNullOrEmpty(_Cls.Filename)) {
				System.Console.WriteLine("/?, /help, /h  Show this usage.");
				System.Console.WriteLine("/x             Exit without waiting for the enter key.");
				System.Console.WriteLine("/e             Ignore errors in the level where possible.");
				System.Console.WriteLine("levelfile      The level file to show the statistics of.");
			} else {
				try {
					SLib.SSLevel lLevel;
					// The stream is closed as soon as Load returns, before any counting.
					using (System.IO.FileStream lStream = System.IO.File.OpenRead(_Cls.Filename)) {
						// With /e, a damaged level may still load, with damaged records skipped,
						// instead of throwing.
						lLevel = SLib.SSLevel.Load(lStream, _Cls.IgnoreErrors);
					}
					// The categories overlap, so the counts need not add up: a tile with ID 1 adds
					// to Tiles, Normal tiles and Solid tiles.
					int lTiles = 0, lNormal = 0, lSolid = 0, lDoors = 0, lFlyUnderOver = 0, lBig = 0, lTurfFlags = 0, lSafetyZones = 0, lGoals = 0;
					// The loop visits every cell of the grid, including empty ones, which only the
					// first test excludes.
					foreach (byte lTile in lLevel.Tiles) {
						if (lTile != SLib.SSTile.Empty) lTiles++;
						if (SLib.SSTile.IsNormal(lTile)) lNormal++;
						if (SLib.SSTile.IsSolid(lTile)) lSolid++;
						if (SLib.SSTile.IsDoor(lTile)) lDoors++;
						if (SLib.SSTile.IsFlyUnderOver(lTile)) lFlyUnderOver++;
						if (SLib.SSTile.IsBig(lTile)) lBig++;
						if (lTile == SLib.SSTile.TurfFlag) lTurfFlags++;
						if (lTile == SLib.SSTile.SafetyZone) lSafetyZones++;
						if (lTile == SLib.SSTile.Goal) lGoals++;
					}
					// A null Tileset means the file held only tile records, with no bitmap.
					System.Console.WriteLine("Tileset: " + (lLevel.Tileset != null ? "custom" : "standard"));
					System.Console.WriteLine("Tiles: " + lTiles);
					System.Console.WriteLine("Normal tiles: " + lNormal);
					System.Console.WriteLine("Solid tiles: " + lSolid);
					System.Console.WriteLine("Doors: " + lDoors);
					System.Console.WriteLine("Fly-over/under tiles: " + lFlyUnderOver);
					System.Console.WriteLine("Big tiles: " + lBig);
					System.Console.WriteLine("Turf flags: " + lTurfFlags);
					System.Console.WriteLine("Safety zones: " + lSafetyZones);
					System.Console.WriteLine("Goals: " + lGoals);
				} catch (Exception lE) {
					// Only the message is printed and the run goes on to ExitCleanup.
					System.Console.WriteLine("Error: " + lE.Message);
				}
			}
			ExitCleanup();
		}
		
		private static void ExitCleanup() {
			// The pause is skipped only when /x was given; it runs after everything else, so _Cls
			// must already be set or this throws.
			if (!_Cls.ImmediateExit) {
				System.Console.WriteLine("Press enter to exit");
				System.Console.ReadLine();
			}
		}
		
		/// <summary>
		/// The parameter value is unused here; only the name is printed.
		/// </summary>
		private static void _Parser_GotSwitch(object pSender, string pName, string pParameter, bool pAutoHandled) {
			// Switches ZenroVia already mapped to a property arrive with pAutoHandled set; only the
			// rest are reported, and none stop the run.
			if (!pAutoHandled) System.Console.WriteLine("Unknown command line switch ignored: /" + pName);
		}
		
		/// <summary>
		/// A badly typed parameter leaves the property at its prior value.
		/// </summary>
		static void _Parser_InvalidSwitchType(object pSender, string pName, string pParameter, string pErrorMessage) {
			System.Console.WriteLine("Invalid switch parameter type for switch /" + pName + "! Switch was ignored. Details: " + pErrorMessage);
		}
	}
}
