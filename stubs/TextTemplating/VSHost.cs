// Stand-in for Visual Studio's text templating host (Microsoft.VisualStudio.TextTemplating.VSHost): the
// custom-tool base that runs a template through the T4 engine (Mono.TextTemplating) with the directive
// processors that packages register, and the base class of templates that read models.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;
using Mono.TextTemplating;

namespace Microsoft.VisualStudio.TextTemplating.VSHost
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ProvideCodeGeneratorAttribute : Attribute
	{
		public ProvideCodeGeneratorAttribute(Type type, string name, string description, bool generatesDesignTimeSource)
		{
			Type = type;
			Name = name;
		}

		public Type Type { get; }
		public string Name { get; }
		public string ProjectSystem { get; set; }
	}

	/// <summary>Registers a directive processor under a name, as a package does in Visual Studio.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ProvideDirectiveProcessorAttribute : Attribute
	{
		public ProvideDirectiveProcessorAttribute(Type type, string name, string description)
		{
			Type = type;
			Name = name;
		}

		public Type Type { get; }
		public string Name { get; }
	}

	/// <summary>A custom tool that runs its input as a text template.</summary>
	public abstract class TemplatedCodeGenerator
	{
		protected TemplatedCodeGenerator()
		{
		}

		/// <summary>The errors and warnings of the last run, as the host's error list shows them.</summary>
		public CompilerErrorCollection Errors { get; } = new CompilerErrorCollection();

		/// <summary>What the host calls: the generated file's bytes for the input file, or null for none.</summary>
		public byte[] Generate(string inputFilePath)
		{
			Errors.Clear();
			return GenerateCode(inputFilePath, File.ReadAllText(inputFilePath));
		}

		/// <summary>
		/// Runs the content as a template whose file is the input file, so that relative paths resolve
		/// beside it, with every directive processor that a loaded package registers.
		/// Returns the output as UTF-8 with its byte-order mark.
		/// </summary>
		protected virtual byte[] GenerateCode(string inputFileName, string inputFileContent)
		{
			TemplateGenerator generator = new TemplateGenerator();
			foreach (ProvideDirectiveProcessorAttribute processor in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => a.GetTypes())
				.SelectMany(t => t.GetCustomAttributes(typeof(ProvideDirectiveProcessorAttribute), false).Cast<ProvideDirectiveProcessorAttribute>()))
				generator.AddDirectiveProcessor(processor.Name, processor.Type.FullName, processor.Type.Assembly.Location);
			generator.Refs.Add(typeof(ModelingTextTransformation).Assembly.Location);
			string outputFile = Path.ChangeExtension(inputFileName, ".cs");
			string output;
			generator.ProcessTemplate(Path.GetFullPath(inputFileName), inputFileContent, ref outputFile, out output);
			Errors.AddRange(generator.Errors);
			return Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(output ?? string.Empty)).ToArray();
		}
	}

	/// <summary>The base class of templates that read models: it keeps the store the directive processors load into.</summary>
	public abstract class ModelingTextTransformation : TextTransformation
	{
		private readonly List<Type> domainModels = new List<Type>();
		private Store store;

		/// <summary>The store, made with the domain models added so far on first use.</summary>
		protected Store Store
		{
			get
			{
				if (store == null)
				{
					store = new Store(null);
					store.LoadDomainModels(domainModels.ToArray());
				}
				return store;
			}
		}

		protected void AddDomainModel(Type domainModelType) => domainModels.Add(domainModelType);

		/// <summary>Validates the store for the categories named ("Open|Load", ...), reporting errors and warnings.</summary>
		protected void ValidateStore(string validationCategories, CompilerErrorCollection errors)
		{
			ValidationCategories categories = validationCategories.Split(new[] { '|', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
				.Aggregate(ValidationCategories.None, (all, name) => all | (ValidationCategories)Enum.Parse(typeof(ValidationCategories), name, true));
			ValidationController controller = new ValidationController();
			controller.Validate(Store, categories);
			foreach (ValidationMessage message in controller.ValidationMessages)
				errors.Add(new CompilerError(message.File, message.Line, message.Column, message.Code, message.Description) { IsWarning = message.Type != ViolationType.Error });
		}

		/// <summary>Turns a path relative to the model into one relative to the template.</summary>
		public static string ConvertModelRelativePathToTemplateRelativePath(string modelPath, string templatePath, string path)
		{
			string full = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(modelPath)), path));
			Uri templateFolder = new Uri(Path.GetDirectoryName(Path.GetFullPath(templatePath)) + Path.DirectorySeparatorChar);
			return Uri.UnescapeDataString(templateFolder.MakeRelativeUri(new Uri(full)).ToString()).Replace('/', Path.DirectorySeparatorChar);
		}
	}
}
