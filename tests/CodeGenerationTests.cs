/*
 * Tests the custom tool aliased here as CodeGenerator, and the text-templating path that reads a
 * saved model. Each test class instance makes its own temporary folder, and Dispose deletes that
 * folder with everything in it. SaveModel writes the tyre model from SerializationTests into the
 * folder after letting a test alter it. The first test compiles the tool's C# output and runs the
 * generated parser on a message. The others check null output for tiny input, a .tt template that
 * reads a model through the directive processor and reports validation warnings, and the registry
 * key that RegisterClass writes and UnregisterClass removes.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.CSharp;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using Microsoft.Win32;
using CodeGenerator = Ralvolin.TagParseLanguage.CodeGenerator;
using Xunit;

namespace RalvoLin.TagParseLanguage.Tests
{
	/// <summary>The custom tool TclFileCodeGenerator, text templates that read models, and the tool's registration.</summary>
	public class CodeGenerationTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own folder, named by a
		/// GUID in "N" form so that runs do not clash.
		/// </summary>
		private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tpl-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose() => Directory.Delete(folder, true);

		/// <summary>Visual Studio's custom tool for .tt files.</summary>
		private sealed class TextTemplatingFileGenerator : TemplatedCodeGenerator
		{
		}

		/// <summary>
		/// The change runs inside the same transaction that built the model, and the file is
		/// written before the transaction and the store are disposed.
		/// </summary>
		private string SaveModel(string name, Action<TagParse> change)
		{
			string file = Path.Combine(folder, name);
			using (Store store = SerializationTests.NewStore())
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
			{
				TagParse root = SerializationTests.NewTyreModel(store);
				change(root);
				TagParseLanguageSerializationHelper.Instance.SaveModel(new SerializationResult(), root, file);
			}
			return file;
		}

		[Fact]
		public void GeneratedTyreParserCompilesAndParsesAMessage()
		{
			CodeGenerator generator = new CodeGenerator();
			byte[] code = generator.Generate(SaveModel("tyre.tpl2", root => { }));

			Assert.Empty(generator.Errors);
			// The first byte must be '/', so the tool's output starts without the UTF-8 byte-order
			// mark that TemplatedCodeGenerator prepends.
			Assert.Equal((byte)'/', code[0]);
			CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateInMemory = true }, Encoding.UTF8.GetString(code));
			// On failure the compiler errors, one per line, become the assertion message.
			Assert.False(compiled.Errors.HasErrors, string.Join("\n", compiled.Errors.Cast<CompilerError>()));
			Type tyre = compiled.CompiledAssembly.GetType("Tyre");
			object parser = Activator.CreateInstance(tyre);
			tyre.GetMethod("Parse").Invoke(parser, new object[] { new byte[] { 0, 0, 0, 0, 0, 0, 0x01, 0x02, 0x05 } });
			Assert.Equal(258L, tyre.GetField("pressure").GetValue(parser));
			Assert.Equal(true, tyre.GetField("flat").GetValue(parser));
			// MessageLength is static, so it is read with a null instance; the message above is
			// nine bytes long.
			Assert.Equal(9, tyre.GetField("MessageLength").GetValue(null));
		}

		[Fact]
		public void InputUnderTenBytesGivesNoOutput()
		{
			string file = Path.Combine(folder, "tiny.tpl2");
			File.WriteAllText(file, "<a/>");

			// A four-byte file gives null, not an empty array.
			Assert.Null(new CodeGenerator().Generate(file));
		}

		[Fact]
		public void TemplateReadsModelThroughDirectiveAndReportsValidation()
		{
			// Moving the second decoder's StartPoint to 9 keeps the model loadable, but makes the
			// Open validation report the two warnings checked below.
			SaveModel("gapped.tpl2", root => { root.ParseMaster.Decoders[1].StartPoint = 9; });
			string template = Path.Combine(folder, "list.tt");
			// The fileName is relative; it resolves beside the template because GenerateCode
			// passes the template's own path, and Validation='Open' becomes the category that
			// ValidateStore checks.
			File.WriteAllText(template, "<#@ template inherits=\"Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation\" #>\n"
				+ "<#@ TagParseLanguage processor=\"TagParseLanguageDirectiveProcessor\" requires=\"fileName='gapped.tpl2';Validation='Open'\" #>\n"
				+ "<# foreach (Decoder d in this.TagParse.Decoders) { #><#= d.DecoderName #>;<# } #>");
			// With nothing overridden, GenerateCode registers every processor that a loaded
			// assembly marks with ProvideDirectiveProcessorAttribute, including the one the
			// template names.
			TextTemplatingFileGenerator generator = new TextTemplatingFileGenerator();

			// GenerateCode prepends a UTF-8 byte-order mark, which GetString keeps as U+FEFF.
			string output = Encoding.UTF8.GetString(generator.Generate(template)).TrimStart('\uFEFF');

			Assert.Equal("pressure;flat;", output.Trim());
			Assert.Equal(new[] { "TP001", "TP002" }, generator.Errors.Cast<CompilerError>().Select(e => e.ErrorNumber));
			Assert.All(generator.Errors.Cast<CompilerError>(), e => Assert.True(e.IsWarning));
		}

		[Fact]
		public void RegisterClassWritesAndUnregisterClassDeletesGeneratorKey()
		{
			// Writing under HKEY_LOCAL_MACHINE needs rights to that hive; the key's default value,
			// read with "", holds the generator's name.
			const string key = @"SOFTWARE\Microsoft\VisualStudio\9.0\Generators\{fae04ec1-301f-11d3-bf4b-00c04f79efbc}\.tpl2\";

			CodeGenerator.RegisterClass(typeof(CodeGenerator));
			using (RegistryKey registered = Registry.LocalMachine.OpenSubKey(key))
				Assert.Equal("TclFileCodeGenerator", registered.GetValue(""));

			CodeGenerator.UnregisterClass(typeof(CodeGenerator));
			// OpenSubKey gives null for a key that no longer exists.
			Assert.Null(Registry.LocalMachine.OpenSubKey(key));
		}
	}
}
