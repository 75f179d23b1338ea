using System;
using System.Text.RegularExpressions;
using System.Reflection;

namespace ZenroVia
{
	/// <summary>
	/// Parses command line information according
	/// to the following rules:
	/// [Quote] exename [Quote] [Switch] [Switch] [Value]
	/// ("-" or "/") Switchname [(":" or "=") ["]Value["]]
	///  .... where Switchname can contain A-Z, a-z, 0-9, and _
	/// </summary>
	public class CommandLineParser
	{
		/// <summary>
		/// The options used for every regular expression of the parser.
		/// </summary>
		private RegexOptions _RegexOptions =
			RegexOptions.IgnoreCase |
			RegexOptions.ExplicitCapture |
			RegexOptions.Compiled |
			RegexOptions.Singleline |
			RegexOptions.IgnorePatternWhitespace;

		private string __ExecutableName;

		/// <summary>
		/// All writes go through this setter, so ExecutableNameChanged fires only when Parse finds
		/// a different name than the previous parse.
		/// </summary>
		protected string _ExecutableName
		{
			get
			{
				return __ExecutableName;
			}
			set
			{
				if (value == __ExecutableName)
				{
					return;
				}

				string mOldValue = __ExecutableName;

				__ExecutableName = value;

				OnExecutableNameChanged(mOldValue);
			}
		}

		/// <summary>
		/// The name of the executable part of the parsed
		/// command line.
		/// </summary>
		public string ExecutableName
		{
			get
			{
				return _ExecutableName;
			}
		}

		public delegate void ExecutableNameChangedEventHandler(object pSender, string pOldValue);

		private event ExecutableNameChangedEventHandler _ExecutableNameChanged;

		public event ExecutableNameChangedEventHandler ExecutableNameChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_ExecutableNameChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_ExecutableNameChanged -= value;
			}
		}

		protected virtual void OnExecutableNameChanged(string pOldValue)
		{
			if (_ExecutableNameChanged != null)
			{
				_ExecutableNameChanged(this, pOldValue);
			}
		}

		/// <summary>
		/// Parses the command line in pCommandLine.
		/// </summary>
		/// <param name="pCommandLine">
		/// The full command line, including the executable name.
		/// </param>
		/// <param name="pReceiver">
		/// The object whose switch properties are populated; may be null.
		/// </param>
		public void Parse(string pCommandLine, object pReceiver)
		{
			if (pCommandLine == null)
			{
				throw new ArgumentNullException("pCommandLine");
			}

			// used to abort parsing (i.e. you got a /h switch or something in your code...
			AbortParse = false;

			// make sure no white space is between a potential quote and the executable name...
			pCommandLine = pCommandLine.Trim();

			// we are only looking for the executable and the remainder (argument) list
			Regex mExecutableRegex = new Regex(
				@"^
				  (
				  (""(?<exe>[^""]+)"")
				  | (?<exe>\S+) 
				  )
				  (\s*)
				  (?<remainder>.*)
				",
				_RegexOptions);

			// initially match the executable
			Match mMatch = mExecutableRegex.Match(pCommandLine);

			if (!mMatch.Success)
			{
				throw new ArgumentException(
					"The given command line string was invalid (no executable name)");
			}

			// set the new executable name
			_ExecutableName = mMatch.Groups["exe"].Value;

			// reset the stuff we want to search...
			pCommandLine = mMatch.Groups["remainder"].Value;

			while (true)
			{
				// match a switch without a parameter...
				mMatch = new Regex(
						@"^
						  ((-{1,2})|(/))
						  (?<name>((\w+) | (\?)))
						  (($)|(\s+))
						  (?<remainder>.*)",
						_RegexOptions).Match(pCommandLine);

				if (mMatch.Success)
				{
					ProcessSwitch(
						mMatch.Groups["name"].Value,
						null,
						pReceiver);

					if (AbortParse)
					{
						break;
					}

					// match the next values - the switch and the value (if any)
					pCommandLine = mMatch.Groups["remainder"].Value;

					continue;
				}

				// match a switch with a parameter
				mMatch = new Regex(
						@"^
						  ((-{1,2})|(/))
						  (?<name>((\w+) | (\?)))
						  ([:=])
						  (
						  (""(?<parameter>[^""]*)"")
						  | (?<parameter>\S*) 
						  )
						  (($)|(\s+))
						  (?<remainder>.*)",
						_RegexOptions).Match(pCommandLine);

				if (mMatch.Success)
				{
					ProcessSwitch(
						mMatch.Groups["name"].Value,
						mMatch.Groups["parameter"].Value,
						pReceiver);

					if (AbortParse)
					{
						break;
					}

					// match the next values - the switch and the value (if any)
					pCommandLine = mMatch.Groups["remainder"].Value;

					continue;
				}
				
				// whatever is left is the value...
				ProcessSwitch("", pCommandLine.Trim('"'), pReceiver);

				break;
			}
		}

		public bool AbortParse
		{
			get
			{
				return _AbortParse;
			}
			set
			{
				if (value == _AbortParse)
				{
					return;
				}

				bool mOldValue = _AbortParse;

				_AbortParse = value;

				OnAbortParseChanged(mOldValue);
			}
		}

		private bool _AbortParse = false;

		public delegate void AbortParseChangedEventHandler(object pSender, bool pOldValue);

		private event AbortParseChangedEventHandler _AbortParseChanged = null;

		public event AbortParseChangedEventHandler AbortParseChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_AbortParseChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_AbortParseChanged -= value;
			}
		}

		protected virtual void OnAbortParseChanged(bool pOldValue)
		{
			if (_AbortParseChanged != null)
			{
				_AbortParseChanged(this, pOldValue);
			}
		}

		public delegate void InvalidSwitchTypeEventHandler(
			object pSender, string pName, string pParameter, string pErrorMessage);

		private event InvalidSwitchTypeEventHandler _InvalidSwitchType;

		public event InvalidSwitchTypeEventHandler InvalidSwitchType
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_InvalidSwitchType += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_InvalidSwitchType -= value;
			}
		}

		protected virtual void OnInvalidSwitchType(string pName, string pParameter, string pErrorMessage)
		{
			if (_InvalidSwitchType != null)
			{
				_InvalidSwitchType(this, pName, pParameter, pErrorMessage);
			}
		}

		/// <summary>
		/// Processes a switch, setting the matching switch property
		/// of the receiver if there is one.
		/// </summary>
		/// <param name="pName">
		/// The name of the switch.
		/// </param>
		/// <param name="pParameter">
		/// The value of the switch.
		/// </param>
		/// <param name="pReceiver">
		/// The object whose switch properties are populated; may be null.
		/// </param>
		/// <remarks>
		/// Example: /h /s:4 (pName = h, pParameter == null; pName = s, pParameter = 4)
		/// </remarks>
		protected void ProcessSwitch(string pName, string pParameter, object pReceiver)
		{
			if (pName == null)
			{
				throw new ArgumentNullException("pName");
			}

			bool mAutoHandled = false;

			// do some fun reflection stuff...
			if (pReceiver != null)
			{
				// get the type...
				Type mType = pReceiver.GetType();

				// enumerate through the members
				MemberInfo[] mMemberInfo = mType.GetMembers();

				foreach (MemberInfo memberInfo in mMemberInfo)
				{
					// Is there a custom attribute on the member?
					object[] mAttribute = memberInfo.GetCustomAttributes(false);

					foreach (System.Attribute attribute in mAttribute)
					{
						// using RTTI to determine specific custom attributes:
						// is it a Command Line Switch Attribute?
						if (attribute is CommandLineSwitchAttribute)
						{
							CommandLineSwitchAttribute mSwitchAttribute = (CommandLineSwitchAttribute)attribute;

							// The name must match exactly, case included, even though the regexes
							// ignore case.
							if (mSwitchAttribute.Name == pName)
							{
								// found our man...

								// if it's not a property, we have to throw an exception...
								if (!(memberInfo is PropertyInfo))
								{
									throw new InvalidOperationException("CommandLineSwitchAttribute applied to non-property?!?");
								}
								
								// now, convert it to a property, so we can actually use it...
								PropertyInfo mPropertyInfo = (PropertyInfo)memberInfo;

								// get the property "set" accessor
								MethodInfo mSetAccessor = mPropertyInfo.GetSetMethod();

								// we can't do anything with a null set accessor...
								if (mSetAccessor == null)
								{
									OnInvalidSwitchType(pName,
										pParameter,
										"Set accessor not found on auto-switch!");
									return;
								}

								// try to find one parameter we can call the accessor with...
								ParameterInfo[] mParameterInformation = mSetAccessor.GetParameters();
							
								// not one parameter...can't call it...
								if (mParameterInformation.Length != 1)
								{
									OnInvalidSwitchType(pName,
										pParameter,
										"Set accessor had an invalid parameter count (some way...)");
									return;
								}

								// if the type is bool and no parameter is here...it means that
								// this is an indicator switch...
								if (mParameterInformation[0].ParameterType == typeof(bool) && pParameter == null)
								{
									// that's cool, indicator switches rule...
									pParameter = true.ToString();
								}

								// cast the parameter to the correct type
								object mNewSwitchParameter = null;

								// ChangeType uses the current culture, so a value like 1.5 for a
								// double depends on the machine's locale.
								try
								{
									mNewSwitchParameter = Convert.ChangeType(
										pParameter,
										mParameterInformation[0].ParameterType);
								}
								catch (Exception mE)
								{
									// convert error...or maybe the user actually put the wrong string in there?!?
									OnInvalidSwitchType(pName,
										pParameter,
										"Type mismatch for auto-switch! Details: " + mE.Message);
									return;
								}

								// call the accessor with our new value
								try
								{
									mSetAccessor.Invoke(pReceiver, new object[] {mNewSwitchParameter});
								}
								catch (Exception mE)
								{
									// Set accessor generated an exception...suck...
									OnInvalidSwitchType(pName, pParameter, "Set accessor generated an exception! Details: " + mE.Message);
									return;
								}

								// switch handled automatically...
								mAutoHandled = true;

								// Only the first matching property is set; the outer break below
								// stops the member scan too.
								break;
							}
						}
					}

					if (mAutoHandled)
					{
						break;
					}
				}
			}

			// Not raised when an InvalidSwitchType event was raised for the switch, because those
			// paths return early.
			OnGotSwitch(pName, pParameter, mAutoHandled);
		}

		public delegate void GotSwitchEventHandler(
			object pSender, string pName, string pParameter, bool pAutoHandled);

		private event GotSwitchEventHandler _GotSwitch;

		public event GotSwitchEventHandler GotSwitch
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_GotSwitch += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_GotSwitch -= value;
			}
		}

		protected virtual void OnGotSwitch(string pName, string pParameter, bool pAutoHandled)
		{
			if (_GotSwitch != null)
			{
				_GotSwitch(this, pName, pParameter, pAutoHandled);
			}
		}
	}

	/// <summary>
	/// A custom attribute signifying that a specified property
	/// is a switch. The command line parser will try to
	/// automatically populate it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public sealed class CommandLineSwitchAttribute : System.Attribute
	{
		/// <summary>
		/// The field that stores the value of <see cref="Name"/>.
		/// </summary>
		private string _Name;

		/// <summary>
		/// The name of the switch.
		/// </summary>
		public string Name
		{
			get
			{
				return _Name;
			}
		}

		/// <summary>
		/// Creates a new CommandLineSwitchAttribute.
		/// </summary>
		/// <param name="pName">
		/// The name of the switch.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// pName is null.
		/// </exception>
		public CommandLineSwitchAttribute(string pName)
		{
			if (pName == null)
			{
				throw new ArgumentNullException("pName");
			}

			_Name = pName;
		}
	}
}
