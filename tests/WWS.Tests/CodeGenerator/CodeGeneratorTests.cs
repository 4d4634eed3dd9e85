using System.IO;
using System.Runtime.InteropServices;
using de.BrileTia.CodeGenerator;
using de.BrileTia.CodeGenerator.CCpp;
using de.BrileTia.CodeGenerator.CSharp;
using Xunit;

namespace WWS.Tests.CodeGenerator
{
    public class CodeGeneratorTests
    {
        /// <summary>
        /// Static, so all tests of the class share one random temp folder per run.
        /// </summary>
        private static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        [Fact]
        public void GenerateWritesTheExamplesEnumIntoTheDirFolder()
        {
            // The working directory is the temp folder, and the output folder is passed as dir=.
            var output = ProcessRunner.Run(ProcessRunner.Runtime, ProcessRunner.OutputFile("CodeGeneratorExample.exe") + " dir=" + Dir, Path.GetTempPath());

            Assert.Contains("Found 1 generators", output);
            var code = File.ReadAllText(Path.Combine(Dir, "BelegStatus.cs"));
            // Carriage returns are removed, so the check holds for either line ending.
            Assert.Contains("namespace Beispiel.Generiert\n{\n\tpublic enum BelegStatus\n\t{\n\t\tOffen = 0,\n\n\t\tErledigt = 1\n\t}\n}", code.Replace("\r", ""));
        }

        private sealed class TypesHeader : CGenerator
        {
            public override string FilePath => Path.Combine(Dir, "inc", "types.h");
            protected override void WriteBody(TextWriter writer, int indents) => writer.WriteLine("typedef int id_t;");
        }

        private sealed class ApiHeader : CGenerator
        {
            public override string FilePath => Path.Combine(Dir, "api.h");
            protected override void WriteBody(TextWriter writer, int indents) => writer.WriteLine("id_t next(void);");
        }

        private sealed class ConfigHeader : CGenerator
        {
            public override string FilePath => Path.Combine(Dir, "config.h");
            protected override void WriteBody(TextWriter writer, int indents) { }
        }

        [Fact]
        public void IncludeOfHeaderInTheSameFolderIsItsFileName()
        {
            var writer = new StringWriter();
            new IncludeOtherGenerator(new ApiHeader(), new ConfigHeader()).WriteValue(writer, 0);
            // Both headers lie in Dir, so the include is the bare file name in quotes.
            Assert.Equal("#include \"config.h\"", writer.ToString());
        }

        [Fact]
        public void StructLayoutWithoutCharSetWritesAnsi()
        {
            var writer = new StringWriter();
            new StructLayoutAttributeWriter(new StructLayoutAttribute(LayoutKind.Sequential)).WriteValue(writer, 0);
            // Only the start is checked; the Pack value is left out.
            Assert.StartsWith("StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = ", writer.ToString());
        }

        [Fact]
        public void CHeaderWritesPragmaIncludesAndExternCBlock()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "inc"));
            var header = new ApiHeader();
            header.Includes.Add(new Include("stdint.h"));
            header.Includes.Add(new Include("local.h", IncludeSyntaxType.Quotes));
            // The include path is relative to api.h's folder, so it reads inc/types.h.
            header.Includes.Add(new IncludeOtherGenerator(header, new TypesHeader()));

            header.Generate();

            var code = File.ReadAllText(header.FilePath).Replace("\r", "");
            Assert.StartsWith("#pragma once\n/****", code);
            // Includes are written in the order they were added, before the extern "C" block.
            Assert.Contains("#include <stdint.h>\n#include \"local.h\"\n#include \"inc/types.h\"\n\n#if defined(__cplusplus)\nextern \"C\"\n{\n#endif\n\nid_t next(void);\n\n#if defined(__cplusplus)\n};\n#endif\n", code);
        }
    }
}
