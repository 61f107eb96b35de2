// Stand-in for Visual Studio's RequiresProvidesDirectiveProcessor (Microsoft.VisualStudio.TextTemplating).
// Mono.TextTemplating 3.0.0 has the class, but under Mono it cannot serve the language's directive
// processor: it puts the processor's defaults over the template's requires arguments, keeps the '=' and
// quotes of their values, changes a dictionary while enumerating it (which Mono's collections refuse) and
// gives null imports and references for the processor to extend. So this file is compiled into the
// language's assembly (see its project file), where the source type is the base the processor binds to.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Microsoft.VisualStudio.TextTemplating
{
	/// <summary>
	/// A directive processor that declares the values a directive requires and provides; the template
	/// gives them as requires="Name='value';..." and provides="Name='value'", and the host may supply
	/// those it leaves out.
	/// </summary>
	public abstract class RequiresProvidesDirectiveProcessor : DirectiveProcessor
	{
		private readonly StringBuilder preInitializationCode = new StringBuilder();
		private readonly StringBuilder postInitializationCode = new StringBuilder();
		private readonly StringBuilder classCode = new StringBuilder();
		private CodeDomProvider languageProvider;

		protected RequiresProvidesDirectiveProcessor()
		{
		}

		protected ITextTemplatingEngineHost Host { get; private set; }
		protected abstract string FriendlyName { get; }

		protected abstract void InitializeRequiresDictionary(string directiveName, IDictionary<string, string> requiresDictionary);
		protected abstract void InitializeProvidesDictionary(string directiveName, IDictionary<string, string> providesDictionary);
		protected abstract void GeneratePreInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments);
		protected abstract void GeneratePostInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments);
		protected abstract void GenerateTransformCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments);

		protected virtual void PostProcessArguments(string directiveName, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
		}

		public override void Initialize(ITextTemplatingEngineHost host)
		{
			base.Initialize(host);
			Host = host;
		}

		public override void StartProcessingRun(CodeDomProvider languageProvider, string templateContents, CompilerErrorCollection errors)
		{
			base.StartProcessingRun(languageProvider, templateContents, errors);
			this.languageProvider = languageProvider;
			preInitializationCode.Length = 0;
			postInitializationCode.Length = 0;
			classCode.Length = 0;
		}

		public override void FinishProcessingRun()
		{
		}

		public override string GetPreInitializationCodeForProcessingRun() => preInitializationCode.ToString();
		public override string GetPostInitializationCodeForProcessingRun() => postInitializationCode.ToString();
		public override string GetClassCodeForProcessingRun() => classCode.ToString();
		public override string[] GetImportsForProcessingRun() => new string[0];
		public override string[] GetReferencesForProcessingRun() => new string[0];

		/// <summary>Fills the declared values from the directive's arguments, then from the host, and generates the directive's code.</summary>
		public override void ProcessDirective(string directiveName, IDictionary<string, string> arguments)
		{
			Dictionary<string, string> requires = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			Dictionary<string, string> provides = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			InitializeRequiresDictionary(directiveName, requires);
			InitializeProvidesDictionary(directiveName, provides);
			Fill(directiveName, arguments, "requires", requires);
			Fill(directiveName, arguments, "provides", provides);
			string missing = requires.Where(pair => pair.Value == null).Select(pair => pair.Key).FirstOrDefault();
			if (missing != null)
				throw new DirectiveProcessorException("The " + directiveName + " directive requires a value for " + missing + ".");
			PostProcessArguments(directiveName, requires, provides);
			GeneratePreInitializationCode(directiveName, preInitializationCode, languageProvider, requires, provides);
			GeneratePostInitializationCode(directiveName, postInitializationCode, languageProvider, requires, provides);
			GenerateTransformCode(directiveName, classCode, languageProvider, requires, provides);
		}

		private void Fill(string directiveName, IDictionary<string, string> arguments, string argumentName, Dictionary<string, string> values)
		{
			string text = arguments.Where(a => string.Equals(a.Key, argumentName, StringComparison.OrdinalIgnoreCase)).Select(a => a.Value).FirstOrDefault();
			foreach (string pair in (text ?? string.Empty).Split(';'))
			{
				int equals = pair.IndexOf('=');
				if (equals > 0)
					values[pair.Substring(0, equals).Trim()] = pair.Substring(equals + 1).Trim().Trim('\'', '"');
			}
			foreach (string name in values.Where(pair => pair.Value == null).Select(pair => pair.Key).ToList())
				values[name] = Host.ResolveParameterValue(directiveName, FriendlyName, name);
		}
	}
}
