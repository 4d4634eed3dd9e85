using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace de.BrileTia.Core
{
	/// <summary>
	/// The arguments of the process's command line as "key=value" or "key" (a leading '-' or '/' is
	/// left out of the key; keys compare case-insensitively). The first entry is the program itself.
	/// </summary>
	public static class CommandLineArgument
	{
		public sealed class Argument
		{
			public Argument(string key, string value)
			{
				this.Key = key;
				this.Value = value;
			}

			public string Key { get; }
			public string Value { get; }
			public bool HasValue => this.Value != null;

			public override string ToString() => this.HasValue ? this.Key + "=" + this.Value : this.Key;
		}

		private static ReadOnlyCollection<Argument> parsedCommands;

		public static ReadOnlyCollection<Argument> ParsedCommands => parsedCommands ??= Parse(Environment.GetCommandLineArgs());

		internal static ReadOnlyCollection<Argument> Parse(string[] args)
		{
			return args.Select((arg, index) =>
			{
				if (index == 0)
				{
					return new Argument(arg, null);
				}

				var separator = arg.IndexOf('=');
				var key = (separator < 0 ? arg : arg.Substring(0, separator)).TrimStart('-', '/');
				return new Argument(key, separator < 0 ? null : arg.Substring(separator + 1));
			}).ToReadOnlyCollection();
		}

		public static bool ContainsKey(string key) => TryGet(key, out _);

		public static bool TryGet(string key, out Argument argument)
		{
			argument = ParsedCommands.Skip(1).FirstOrDefault(arg => string.Equals(arg.Key, key, StringComparison.OrdinalIgnoreCase));
			return argument != null;
		}

		/// <summary>
		/// The value of the argument converted to T; false when the argument or its value is missing.
		/// </summary>
		public static bool TryGetValue<T>(string key, out T value)
		{
			if (TryGet(key, out var argument) && argument.HasValue)
			{
				value = argument.Value.ChangeType<T>();
				return true;
			}

			value = default(T);
			return false;
		}
	}
}
