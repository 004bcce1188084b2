// Stand-in for the CommandLine parser library (namespaces CommandLine and CommandLine.Text, the 1.9
// attribute API): option attributes on properties, a parser that fills them from the arguments, and
// the help text built from the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CommandLine.Text;

namespace CommandLine
{
	/// <summary>
	/// Common part of the option attributes: a one-letter name (-x) and a long name (--name).
	/// </summary>
	public abstract class BaseOptionAttribute : Attribute
	{
		protected BaseOptionAttribute(char shortName, string longName)
		{
			this.ShortName = shortName;
			this.LongName = longName;
		}

		public char ShortName { get; }

		public string LongName { get; }

		public string HelpText { get; set; }

		public object DefaultValue { get; set; }
	}

	/// <summary>
	/// A single value (string, number) or a switch (bool, true when given).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class OptionAttribute : BaseOptionAttribute
	{
		public OptionAttribute(char shortName, string longName) : base(shortName, longName)
		{
		}
	}

	/// <summary>
	/// A string[] taking every following argument up to the next option.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class OptionArrayAttribute : BaseOptionAttribute
	{
		public OptionArrayAttribute(char shortName, string longName) : base(shortName, longName)
		{
		}
	}

	/// <summary>
	/// An IList&lt;string&gt; from one argument split at Separator (':' by default).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class OptionListAttribute : BaseOptionAttribute
	{
		public OptionListAttribute(char shortName, string longName) : base(shortName, longName)
		{
			this.Separator = ':';
		}

		public char Separator { get; set; }
	}

	/// <summary>
	/// Marks the IParserState property that receives the errors of the last parse.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ParserStateAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks the method that returns the help text.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class HelpOptionAttribute : Attribute
	{
	}

	public interface IParserState
	{
		IList<string> Errors { get; }
	}

	public sealed class ParserState : IParserState
	{
		public IList<string> Errors { get; } = new List<string>();
	}

	public sealed class Parser
	{
		public static Parser Default { get; } = new Parser();

		/// <summary>
		/// Fills the options object from args: defaults first, then each option in turn
		/// (-x value, -xvalue, --name value, --name=value; switches take no value and short switches
		/// may be grouped, -qv). Returns false, with the messages in the [ParserState] property,
		/// when an option is unknown, lacks its value or has a value that does not convert.
		/// </summary>
		public bool ParseArguments(string[] args, object options)
		{
			List<KeyValuePair<BaseOptionAttribute, PropertyInfo>> known = Describe(options);
			ParserState state = new ParserState();
			foreach (KeyValuePair<BaseOptionAttribute, PropertyInfo> option in known)
			{
				if (option.Key.DefaultValue != null)
				{
					Assign(option.Value, options, option.Key.DefaultValue, state);
				}
			}
			int i = 0;
			while (i < args.Length)
			{
				string arg = args[i++];
				if (!IsOption(arg))
				{
					state.Errors.Add("Unexpected value '" + arg + "'.");
					continue;
				}
				string inlineValue = null;
				KeyValuePair<BaseOptionAttribute, PropertyInfo> match;
				if (arg.StartsWith("--", StringComparison.Ordinal))
				{
					string name = arg.Substring(2);
					int equals = name.IndexOf('=');
					if (equals >= 0)
					{
						inlineValue = name.Substring(equals + 1);
						name = name.Substring(0, equals);
					}
					match = known.FirstOrDefault(o => string.Equals(o.Key.LongName, name, StringComparison.Ordinal));
				}
				else
				{
					match = known.FirstOrDefault(o => o.Key.ShortName == arg[1]);
					if (arg.Length > 2)
					{
						inlineValue = arg.Substring(2);
						// -qv: a run of switches rather than a switch with a value.
						if (match.Value != null && match.Value.PropertyType == typeof(bool) && inlineValue.All(c => known.Any(o => o.Key.ShortName == c && o.Value.PropertyType == typeof(bool))))
						{
							foreach (char c in inlineValue)
							{
								known.First(o => o.Key.ShortName == c).Value.SetValue(options, true, null);
							}
							inlineValue = null;
						}
					}
				}
				if (match.Value == null)
				{
					state.Errors.Add("Unknown option '" + arg + "'.");
					continue;
				}
				PropertyInfo property = match.Value;
				if (property.PropertyType == typeof(bool) && inlineValue == null)
				{
					property.SetValue(options, true, null);
					continue;
				}
				if (match.Key is OptionArrayAttribute)
				{
					List<string> values = new List<string>();
					if (inlineValue != null)
					{
						values.Add(inlineValue);
					}
					while (i < args.Length && !IsOption(args[i]))
					{
						values.Add(args[i++]);
					}
					if (values.Count == 0)
					{
						state.Errors.Add("Option '" + arg + "' needs at least one value.");
						continue;
					}
					property.SetValue(options, values.ToArray(), null);
					continue;
				}
				string value = inlineValue;
				if (value == null)
				{
					if (i >= args.Length || IsOption(args[i]))
					{
						state.Errors.Add("Option '" + arg + "' needs a value.");
						continue;
					}
					value = args[i++];
				}
				OptionListAttribute list = match.Key as OptionListAttribute;
				if (list != null)
				{
					property.SetValue(options, new List<string>(value.Split(list.Separator)), null);
					continue;
				}
				Assign(property, options, value, state);
			}
			PropertyInfo stateProperty = options.GetType().GetProperties().FirstOrDefault(p => p.IsDefined(typeof(ParserStateAttribute), false));
			if (stateProperty != null)
			{
				stateProperty.SetValue(options, state, null);
			}
			return state.Errors.Count == 0;
		}

		internal static List<KeyValuePair<BaseOptionAttribute, PropertyInfo>> Describe(object options)
		{
			List<KeyValuePair<BaseOptionAttribute, PropertyInfo>> known = new List<KeyValuePair<BaseOptionAttribute, PropertyInfo>>();
			foreach (PropertyInfo property in options.GetType().GetProperties())
			{
				BaseOptionAttribute attribute = (BaseOptionAttribute)Attribute.GetCustomAttribute(property, typeof(BaseOptionAttribute));
				if (attribute != null)
				{
					known.Add(new KeyValuePair<BaseOptionAttribute, PropertyInfo>(attribute, property));
				}
			}
			return known;
		}

		/// <summary>
		/// An option is "-x..." or "--name..."; a lone "-" and negative numbers are values.
		/// </summary>
		private static bool IsOption(string arg)
		{
			double number;
			return arg.Length > 1 && arg[0] == '-' && !double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		private static void Assign(PropertyInfo property, object options, object value, ParserState state)
		{
			try
			{
				property.SetValue(options, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture), null);
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
			{
				state.Errors.Add("Value '" + value + "' does not suit option --" + ((BaseOptionAttribute)Attribute.GetCustomAttribute(property, typeof(BaseOptionAttribute))).LongName + ".");
			}
		}
	}
}

namespace CommandLine.Text
{
	/// <summary>
	/// The usage text: one line per option with its names, help text and default, preceded by the
	/// errors of the last parse when the error handler added them.
	/// </summary>
	public sealed class HelpText
	{
		private readonly List<string> errorLines = new List<string>();

		private readonly List<string> optionLines = new List<string>();

		/// <summary>
		/// Builds the text from the option attributes of options. When its [ParserState] property
		/// holds errors, onError is called so that it can add them (see DefaultParsingErrorsHandler).
		/// </summary>
		public static HelpText AutoBuild(object options, Action<HelpText> onError, bool verbsIndex)
		{
			HelpText help = new HelpText();
			foreach (KeyValuePair<BaseOptionAttribute, PropertyInfo> option in Parser.Describe(options))
			{
				string names = (option.Key.ShortName != '\0' ? "-" + option.Key.ShortName + ", " : "    ") + "--" + option.Key.LongName;
				string text = option.Key.HelpText ?? string.Empty;
				if (option.Key.DefaultValue != null)
				{
					text += " (Default: " + Convert.ToString(option.Key.DefaultValue, CultureInfo.InvariantCulture) + ")";
				}
				help.optionLines.Add(("  " + names.PadRight(24) + " " + text.Trim()).TrimEnd());
			}
			IParserState state = LastState(options);
			if (onError != null && state != null && state.Errors.Count > 0)
			{
				onError(help);
			}
			return help;
		}

		/// <summary>
		/// Adds the errors of the last parse of options to current.
		/// </summary>
		public static void DefaultParsingErrorsHandler(object options, HelpText current)
		{
			IParserState state = LastState(options);
			if (state == null || state.Errors.Count == 0)
			{
				return;
			}
			current.errorLines.Add("ERROR(S):");
			foreach (string error in state.Errors)
			{
				current.errorLines.Add("  " + error);
			}
		}

		private static IParserState LastState(object options)
		{
			PropertyInfo property = options.GetType().GetProperties().FirstOrDefault(p => p.IsDefined(typeof(ParserStateAttribute), false));
			return property == null ? null : property.GetValue(options, null) as IParserState;
		}

		public override string ToString()
		{
			List<string> lines = new List<string>(this.errorLines);
			if (lines.Count > 0)
			{
				lines.Add(string.Empty);
			}
			lines.AddRange(this.optionLines);
			return string.Join(Environment.NewLine, lines);
		}
	}
}
