using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.VisualStudio.TextTemplating;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace RalvoLin.TagParseLanguage
{
	/// <summary>
	/// The directive processor base class for TagParse
	/// </summary>
	public class TagParseLanguageDirectiveProcessorBase : RequiresProvidesDirectiveProcessor
	{
		/// <summary>
		/// The name of this directive
		/// </summary>
		public const string TagParseLanguageDirectiveProcessorName = "TagParseLanguageDirectiveProcessor";
		
		/// <summary>
		/// The name of the required file argument
		/// </summary>
		private const string requiresFileParameter = "FileName";
		
		/// <summary>
		/// The name of the required Validation argument
		/// </summary>
		private const string requiresValidationParameter = "Validation";
		
		/// <summary>
		/// The name of the TagParse provided argument
		/// </summary>
		private const string providesModelParameter = "TagParse";
		
		/// <summary>
		/// The default name of the TagParse provided argument
		/// </summary>
		private const string defaultProvidesModelParameter = "TagParse";
		
		/// <summary>
		/// This specifies the directive that this processor supports
		/// </summary>
		private const string supportedDirectiveName = "TagParseLanguage";
			
		/// <summary>
		/// When overridden in a derived class, gets the friendly name of the directive processor.
		/// </summary>
		protected override string FriendlyName
		{
			get { return TagParseLanguageDirectiveProcessorName; }
		}

		/// <summary>
		/// Determines if the processor supports the specified directive.
		/// </summary>
		/// <param name="directiveName">The directive name.</param>
		/// <returns>
		/// 	<c>true</c> if the processor supports the specified directive; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsDirectiveSupported(string directiveName)
		{
			return StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0 ;
		}
		
		private bool oneTimeCodeGenerated;

		/// <summary>
		/// Informs the directive processor that a processing run is starting.
		/// </summary>
		/// <param name="languageProvider">The language provider.</param>
		/// <param name="templateContents">The template contents.</param>
		/// <param name="errors">A <see cref="CompilerErrorCollection"/> that can be populated with errors.</param>
		public override void StartProcessingRun(CodeDomProvider languageProvider, string templateContents, CompilerErrorCollection errors)
		{
			// reset the one time generation flag
			this.oneTimeCodeGenerated = false;
			
			base.StartProcessingRun(languageProvider, templateContents, errors);
		}

		/// <summary>
		/// Gets the required dictionary.
		/// </summary>
		/// <param name="requiresDictionary">The requires dictionary.</param>
		protected override void InitializeRequiresDictionary(string directiveName, IDictionary<string, string> requiresDictionary)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				requiresDictionary[requiresFileParameter] = null;
				requiresDictionary[requiresValidationParameter] = String.Empty;
			}
		}
		
		/// <summary>
		/// Gets the provided dictionary.
		/// </summary>
		/// <param name="providesDictionary">The provides dictionary.</param>
		protected override void InitializeProvidesDictionary(string directiveName, IDictionary<string, string> providesDictionary)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				providesDictionary[providesModelParameter] = defaultProvidesModelParameter;
			}
		}

		/// <summary>
		/// Generates the transform code.
		/// </summary>
		/// <param name="codeBuffer">The code buffer.</param>
		/// <param name="languageProvider">The language provider.</param>
		/// <param name="requiresArguments">The requires arguments.</param>
		/// <param name="providesArguments">The provides arguments.</param>
		protected override void GenerateTransformCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string,string> requiresArguments, IDictionary<string,string> providesArguments)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				if (languageProvider != null)
				{
					CodeMemberField field = new CodeMemberField();
					field.Name = providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Value";
					field.Type = new CodeTypeReference(typeof(TagParse));
					field.Attributes = MemberAttributes.Private;

					CodeMemberProperty property = new CodeMemberProperty();
					property.Name = providesArguments[providesModelParameter];
					property.Type = new CodeTypeReference(typeof(TagParse));
					property.Attributes = MemberAttributes.Private;
					property.HasSet = false;
					property.HasGet = true;
					property.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), field.Name)));				
					
					CodeMemberMethod method = null;
					if (oneTimeCodeGenerated == false && File.Exists(this.Host.TemplateFile))
					{
						method = new CodeMemberMethod();
						method.Name = "ConvertTagParseRelativePathToTemplateRelativePath";
						method.ReturnType = new CodeTypeReference(typeof(string));
						method.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "path"));
						method.Attributes = MemberAttributes.Public;

						CodeVariableDeclarationStatement vars = new CodeVariableDeclarationStatement(
							typeof(string),
							"modelPath",
							new CodePrimitiveExpression(requiresArguments[requiresFileParameter]));
						method.Statements.Add(vars);

						vars = new CodeVariableDeclarationStatement(
							typeof(string),
							"templatePath",
							new CodePrimitiveExpression(this.Host.TemplateFile));
						method.Statements.Add(vars);

						CodeMethodReturnStatement retStatement = new CodeMethodReturnStatement(new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(new CodeTypeReferenceExpression("Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation"), "ConvertModelRelativePathToTemplateRelativePath"),
							new CodeVariableReferenceExpression("modelPath"),
							new CodeVariableReferenceExpression("templatePath"),
							new CodeVariableReferenceExpression("path")));

						method.Statements.Add(retStatement);
					}

					CodeGeneratorOptions options = new CodeGeneratorOptions();
					options.BlankLinesBetweenMembers = true;
					options.IndentString = "    ";
					options.VerbatimOrder = true;
					options.BracingStyle = "C";

					using (StringWriter writer = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
					{
						languageProvider.GenerateCodeFromMember(field, writer, options);
						languageProvider.GenerateCodeFromMember(property, writer, options);
						
						if(method != null) 
						{
							languageProvider.GenerateCodeFromMember(method, writer, options);
						}
					}
					
					this.oneTimeCodeGenerated = true;
				}
			}
		}
		
		/// <summary>
		/// Generates the pre initialization code.
		/// </summary>
		/// <param name="codeBuffer">The code buffer.</param>
		/// <param name="languageProvider">The language provider.</param>
		/// <param name="requiresArguments">The requires arguments.</param>
		/// <param name="providesArguments">The provides arguments.</param>
		protected override void GeneratePreInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string,string> requiresArguments, IDictionary<string,string> providesArguments)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				if (languageProvider != null)
				{
					string[] domainModelNames = new string[] {
						"Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel",
						"RalvoLin.TagParseLanguage.TagParseLanguageDomainModel"};

					CodeGeneratorOptions options = new CodeGeneratorOptions();
					options.BlankLinesBetweenMembers = true;
					options.IndentString = "    ";
					options.VerbatimOrder = true;
					options.BracingStyle = "C";

					using (StringWriter writer = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
					{
							foreach (string modelName in domainModelNames)
							{
								CodeExpressionStatement statement = new CodeExpressionStatement(
									new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "AddDomainModel"),
										new CodeTypeOfExpression(modelName))); 
								languageProvider.GenerateCodeFromStatement(statement, writer, options);
							}
					}
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether to load the diagram data.
		/// </summary>
		/// <value><c>true</c> if the diagram data will be loaded; otherwise, <c>false</c>.</value>
		protected virtual bool LoadDiagramData { get { return false; } }

		/// <summary>
		/// Generates the post initialization code.
		/// </summary>
		/// <param name="codeBuffer">The code buffer.</param>
		/// <param name="languageProvider">The language provider.</param>
		/// <param name="requiresArguments">The requires arguments.</param>
		/// <param name="providesArguments">The provides arguments.</param>
		protected override void GeneratePostInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string,string> requiresArguments, IDictionary<string,string> providesArguments)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				string modelFileName = requiresArguments[requiresFileParameter];
				if (!String.IsNullOrEmpty(modelFileName) && File.Exists(modelFileName))
				{
					// Set the encoding for the output to match the input
					Host.SetOutputEncoding(EncodingHelper.GetEncoding(modelFileName), false);
				}
				
				if (languageProvider != null)
				{
					CodeMethodInvokeExpression invokeLoad;
					string transactionVariableName = providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Transaction";
					// A Transaction variable declaration  e.g. MyModelTransaction isTransaction = null;
					CodeVariableDeclarationStatement transactionVariable = new CodeVariableDeclarationStatement(new CodeTypeReference(typeof(Microsoft.VisualStudio.Modeling.Transaction)), transactionVariableName, new CodePrimitiveExpression(null));
					CodeBinaryOperatorExpression transactionIsNotNull = new CodeBinaryOperatorExpression(new CodeVariableReferenceExpression(transactionVariableName), CodeBinaryOperatorType.IdentityInequality, new CodePrimitiveExpression(null));
					CodeStatement disposeTransaction = new CodeConditionStatement(transactionIsNotNull, new CodeExpressionStatement(new CodeMethodInvokeExpression(new CodeVariableReferenceExpression(transactionVariableName), "Dispose")));
					List<CodeStatement> tryStatements = new List<CodeStatement>();
					// Generate the load statements into the template
					CodeVariableDeclarationStatement serializationResultVariable = new CodeVariableDeclarationStatement(new CodeTypeReference(typeof(SerializationResult)), "serializationResult", new CodeObjectCreateExpression(new CodeTypeReference(typeof(SerializationResult))));

					CodeMethodInvokeExpression enableDiagramRules = null;
					CodeVariableDeclarationStatement diagramFileVariable = null;
					CodeAssignStatement diagramFileAssignment = null;

					if (LoadDiagramData)
					{
						enableDiagramRules = new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(new CodeTypeReferenceExpression("TagParseLanguageDomainModel"), "EnableDiagramRules"), 
							new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"));

						// Ask for the Diagram, we don't care if it isn't there, the templates should guard but we want the code to build.
						diagramFileVariable = new CodeVariableDeclarationStatement(new CodeTypeReference("System.String"), "diagramFileName");
						diagramFileAssignment = new CodeAssignStatement(new CodeVariableReferenceExpression("diagramFileName"),
							new CodeBinaryOperatorExpression( new CodePrimitiveExpression(requiresArguments[requiresFileParameter]), CodeBinaryOperatorType.Add, new CodePrimitiveExpression(".diagram")));


						invokeLoad = new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(TagParseLanguageSerializationHelper)), "Instance"), "LoadModelAndDiagram"),
								new CodeVariableReferenceExpression("serializationResult"),
								new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
								new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
								new CodeVariableReferenceExpression("diagramFileName"),
								new CodePrimitiveExpression(null),
								new CodePrimitiveExpression(null));
					}
					else
					{
						invokeLoad = new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(TagParseLanguageSerializationHelper)), "Instance"), "LoadModel"),
							new CodeVariableReferenceExpression("serializationResult"),
							new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
							new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
							new CodePrimitiveExpression(null),
							new CodePrimitiveExpression(null));
					}

					CodeAssignStatement assignInvokeLoadResult = new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), (providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Value")), invokeLoad);

					tryStatements.Add(serializationResultVariable);
					tryStatements.Add(
						new CodeAssignStatement(
							new CodeVariableReferenceExpression(transactionVariableName), 
							new CodeMethodInvokeExpression(new CodePropertyReferenceExpression(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"), "TransactionManager"), "BeginTransaction", new CodePrimitiveExpression("Load"), new CodePrimitiveExpression(true))));
					tryStatements.Add(assignInvokeLoadResult);
					tryStatements.Add(
						new CodeConditionStatement(
							new CodePropertyReferenceExpression(new CodeVariableReferenceExpression("serializationResult"), "Failed"),
							new CodeStatement[] { new CodeThrowExceptionStatement(new CodeObjectCreateExpression(new CodeTypeReference(typeof(SerializationException)), new CodeVariableReferenceExpression("serializationResult"))) }));
					tryStatements.Add(new CodeExpressionStatement(new CodeMethodInvokeExpression(new CodeVariableReferenceExpression(transactionVariableName), "Commit")));

					CodeTryCatchFinallyStatement tryCatchFinally = new CodeTryCatchFinallyStatement(
						tryStatements.ToArray(),
						new CodeCatchClause[0],
						new CodeStatement[] { disposeTransaction });

					string requiresValidation = requiresArguments[requiresValidationParameter];
					CodeMethodInvokeExpression validateMethodInvoke = null;

					if (!string.IsNullOrEmpty(requiresValidation) )
					{
						validateMethodInvoke = new CodeMethodInvokeExpression(
							new CodeThisReferenceExpression(),
							"ValidateStore",
							new CodePrimitiveExpression(requiresValidation),
							new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Errors"));
					}

					CodeGeneratorOptions options = new CodeGeneratorOptions();
					options.BlankLinesBetweenMembers = true;
					options.IndentString = "    ";
					options.VerbatimOrder = true;
					options.BracingStyle = "C";


					using (StringWriter writer = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
					{
						if (enableDiagramRules != null)
						{
							languageProvider.GenerateCodeFromStatement(new CodeExpressionStatement(enableDiagramRules), writer, options);
						}

						if (diagramFileVariable != null)
						{
							languageProvider.GenerateCodeFromStatement(diagramFileVariable, writer, options);
							languageProvider.GenerateCodeFromStatement(diagramFileAssignment, writer, options);
						}
						
						// Add the transaction variable
						languageProvider.GenerateCodeFromStatement(transactionVariable, writer, options);
						// Then add the try block with the load code
						languageProvider.GenerateCodeFromStatement(tryCatchFinally, writer, options);

						if (validateMethodInvoke != null)
						{
							languageProvider.GenerateCodeFromStatement(new CodeExpressionStatement(validateMethodInvoke), writer, options);
						}
					}
				}			
			}
		}

		/// <summary>
		/// Post-processes the argument values.
		/// </summary>
		/// <param name="requiresArguments">The requires arguments.</param>
		/// <param name="providesArguments">The provides arguments.</param>
		/// <remarks>
		/// The model file path is resolved relative to the template file.
		/// </remarks>
		protected override void PostProcessArguments(string directiveName, IDictionary<string,string> requiresArguments, IDictionary<string,string> providesArguments)
		{
			if(StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				requiresArguments[requiresFileParameter] = this.Host.ResolvePath(requiresArguments[requiresFileParameter]);
			}
		}

		/// <summary>
		/// Gets any imports that are required for the code in the processing run.
		/// </summary>
		/// <returns>An array of strings representing the namespace names to import.</returns>
		public override string[] GetImportsForProcessingRun()
		{
			List<String> imports = new List<string>(base.GetImportsForProcessingRun());

			imports.Add("Microsoft.VisualStudio.Modeling");
			imports.Add("System.CodeDom.Compiler");
			imports.Add("RalvoLin.TagParseLanguage");
			return imports.ToArray();
		}
		
		/// <summary>
		/// Gets any assemblies that are required for the code in the processing run.
		/// </summary>
		/// <returns>An array of strings representing the assemblies that should be loaded.</returns>
		/// <remarks>
		/// 	These assemblies are loaded in the same way that assemblies are loaded for references in the project.
		/// <para>References can be paths (either relative to the solution or absolute) to an assemblies file or a strong name.</para>
		/// </remarks>
		public override string[] GetReferencesForProcessingRun()
		{
			List<String> references = new List<string>(base.GetReferencesForProcessingRun());
			references.Add(this.GetType().Assembly.Location);
			references.Add(typeof(Diagram).Assembly.Location);
			references.Add(typeof(Microsoft.VisualStudio.Modeling.Store).Assembly.Location);
			return references.ToArray();
		}
	}

	/// <summary>
	/// This class is the directive processor for TagParseLanguage.
	/// </summary>
	/// <remarks>
	/// 	Note:  The implementation is provided in a base class so that it can be overriden if required.
	/// </remarks>
	public sealed class TagParseLanguageDirectiveProcessor : TagParseLanguageDirectiveProcessorBase
	{
	}
}
