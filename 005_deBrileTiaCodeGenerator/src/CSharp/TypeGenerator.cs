/*
 * Emits the declaration and the closing brace of a generated C# type around a body that subclasses
 * write. WriteHeader first runs the base header and then writes the attributes, the access
 * keyword, the type keyword, the name and the base list, followed by an opening brace. It then
 * raises bodyIdents by one so the body sits one level deeper. WriteFooter undoes that step.
 * Attributes also feed the using list through AddAdditionalUsings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using de.BrileTia.CodeGenerator.CCpp;
using de.BrileTia.Core;

namespace de.BrileTia.CodeGenerator.CSharp
{
	public abstract class TypeGenerator : CSharpGeneratorBase, ICSharpMember
	{
		private List<MemberAttribute>? _Attributes;
		private List<Type>? _Interfaces;

		public abstract string Name { get; }

		public virtual AccessModifier AccessModifier => AccessModifier.Public;

		public List<MemberAttribute> Attributes { get => _Attributes ??= new(); set => _Attributes = value; }

		/// <summary>
		/// Only one base class supprt
		/// </summary>
		public virtual Type? BaseType => null;

		public string Comment { get; set; }

		/// <summary>
		/// Default: Class. Mark with abstarct, static, sealed etc.
		/// </summary>
		public virtual ObjectType ObjectType => ObjectType.Class;


		/// <summary>
		/// Only multiple interface support
		/// </summary>
		public List<Type> Interfaces { get => _Interfaces ??= new(); set => _Interfaces = value; }


		protected override void AddAdditionalUsings(CSharpGeneratorBase.Usings usings)
		{
			base.AddAdditionalUsings(usings);
			usings.AddRange(Attributes);
		}

		/// <summary>
		/// Writes nothing when there is neither a base type nor any interfaces. Otherwise it writes
		/// " : ", then the base type, then the interfaces separated by ", ". An enum that has
		/// interfaces throws.
		/// </summary>
		protected virtual void WriteBaseTypeValue(TextWriter writer, int indents)
		{
			if (BaseType == null && Interfaces.Count == 0)
				return;

			writer.Write(" : "); //for base tye
			if (BaseType != null)
			{
				var typeStr = GetNameOfDotNetType(BaseType);
				writer.Write(typeStr);
			}

			if (Interfaces.Count > 0)
			{
				if (ObjectType == ObjectType.Enum)
					throw new InvalidOperationException($"Enum does not support Interfaces!");

				if (BaseType != null)
					writer.Write(", ");
				writer.Join(Interfaces, ", ", GetNameOfDotNetType);
			}
		}

		/// <summary>
		/// Decrements indents so the brace lines up with the declaration. The base footer then
		/// receives the reduced level.
		/// </summary>
		protected override void WriteFooter(TextWriter writer, int indents)
		{
			indents--;
			writer.WriteIndents(indents);
			writer.WriteLine('}');

			base.WriteFooter(writer, indents);
		}

		/// <summary>
		/// Only Internal writes "internal"; every other value writes "public". For a SealedClass
		/// named Foo that implements one interface, this writes "public sealed class Foo : "
		/// followed by the interface name and a line with "{".
		/// </summary>
		protected override void WriteHeader(TextWriter writer, ref int bodyIdents)
		{
			base.WriteHeader(writer, ref bodyIdents);

			//Write Attributes if
			MemberAttibuteWriter.WriteAttributes(this, writer, bodyIdents);

			writer.WriteIndents(bodyIdents);
			if (AccessModifier == AccessModifier.Internal)
				writer.Write("internal");
			else
				writer.Write("public");
			writer.Write(' ');

			WriteObjectType(writer);
			writer.Write(' ');
			writer.Write(Name);

			WriteBaseTypeValue(writer, bodyIdents);

			writer.WriteLine();
			writer.WriteIndents(bodyIdents);
			writer.WriteLine('{');
			bodyIdents++;
		}

		/// <summary>
		/// The class variants write their modifier and then fall through to "class". Struct,
		/// interface and enum return early with their own keyword.
		/// </summary>
		private void WriteObjectType(TextWriter writer)
		{
			switch (ObjectType)
			{
				case ObjectType.AbstactClass:
					writer.Write("abstract ");
					break;
				case ObjectType.SealedClass:
					writer.Write("sealed ");
					break;
				case ObjectType.StaticClass:
					writer.Write("static ");
					break;
				case ObjectType.Class:
					break;
				case ObjectType.Struct:
					writer.Write("struct");
					return;
				case ObjectType.Interface:
					writer.Write("interface");
					return;
				case ObjectType.Enum:
					writer.Write("enum");
					return;
				default:
					throw new InvalidOperationException($"Unknown Object type {ObjectType}");
			}

			writer.Write("class"); //all call this way write class
		}
	}
}
