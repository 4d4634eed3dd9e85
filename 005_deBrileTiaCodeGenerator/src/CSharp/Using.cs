/*
 * Represents a using directive as the namespace it names. Three private subclasses resolve that
 * namespace from a NamespaceDefinition, from a Type's namespace, or from a generator's Namespace.
 * Callers create instances only through the From factories or the implicit conversions from Type,
 * NamespaceDefinition and CSharpGeneratorBase.
 */
using System;
using System.Diagnostics;

namespace de.BrileTia.CodeGenerator.CSharp
{
	[DebuggerDisplay("{Namespace}")]
	public abstract class Using
	{
		private sealed class UsingFromNamepsace: Using
		{
			public UsingFromNamepsace(NamespaceDefinition ns)
			{
				Namespace = ns;
			}

			public override NamespaceDefinition Namespace { get; }
		}

		private sealed class UsingFromType : Using
		{
			public UsingFromType(Type t)
			{
				Type = t ?? throw new ArgumentNullException(nameof(t));
			}

			public override NamespaceDefinition Namespace => Type.Namespace;

			public Type Type { get; }
		}

		private sealed class UsingFromCodeGenerator : Using
		{
			public UsingFromCodeGenerator(CSharpGeneratorBase generator)
			{
				Generator = generator ?? throw new ArgumentNullException(nameof(generator));
			}

			public CSharpGeneratorBase Generator { get; }

			/// <summary>
			/// The namespace is resolved only when this property is read, so a generator without a
			/// namespace throws then and not at construction.
			/// </summary>
			public override NamespaceDefinition Namespace =>
				Generator.Namespace ?? throw new InvalidOperationException($"{Generator.GetType()} does not define a valid namespace!");
		}

		public static Using From(Type type) =>
			new UsingFromType(type);

		/// <summary>
		/// Reads Type once at creation. A null Type throws ArgumentNullException.
		/// </summary>
		public static Using From(IHaveType haveType) =>
			new UsingFromType(haveType.Type);

		public static Using From<T>() =>
			From(typeof(T));

		public static Using From(NamespaceDefinition ns) =>
			new UsingFromNamepsace(ns);

		public static Using From(string ns) =>
			new UsingFromNamepsace(new NamespaceDefinition(ns));

		public static Using From(CSharpGeneratorBase generator) =>
			new UsingFromCodeGenerator(generator);

		/// <summary>
		/// Builds a fresh generator instance only to read its namespace.
		/// </summary>
		public static Using FromCodeGenerator<T>() where T: CSharpGeneratorBase, new() =>
			new UsingFromCodeGenerator(new T());

		public static implicit operator Using(Type type) =>
			From(type);

		public static implicit operator Using(NamespaceDefinition ns) =>
			From(ns);

		public static implicit operator Using(CSharpGeneratorBase generator) =>
			From(generator);

		public abstract NamespaceDefinition Namespace { get; }
	}
}
