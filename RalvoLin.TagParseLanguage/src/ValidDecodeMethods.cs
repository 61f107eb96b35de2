/*
 * Enumerates three decode methods, each tagged with a description resource key that the modeling
 * framework resolves from the domain model's generated resource file.
 */
namespace RalvoLin.TagParseLanguage
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	
   /// <summary>
    /// Enumeration ValidDecodeMethods
    /// </summary>
    [CLSCompliant(true)]
	public enum ValidDecodeMethods
	{
		/// <summary>
		/// Explicit numbering keeps each member's integer value fixed even if members are
		/// reordered; this member is 0, so it is also the enum's default value.
		/// </summary>
		[DescriptionResource("RalvoLin.TagParseLanguage.ValidDecodeMethods/Long4Byte.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		Long4Byte = 0,
		/// <summary>
		/// Description keys follow the pattern enum name, slash, member name, then .Description.
		/// </summary>
		[DescriptionResource("RalvoLin.TagParseLanguage.ValidDecodeMethods/Boolean.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		Boolean = 1,
		/// <summary>
		/// The highest defined value is 2, but C# still allows casting any other integer to this
		/// enum without error.
		/// </summary>
		[DescriptionResource("RalvoLin.TagParseLanguage.ValidDecodeMethods/TirePosition.Description", typeof(global::RalvoLin.TagParseLanguage.TagParseLanguageDomainModel), "RalvoLin.TagParseLanguage.GeneratedCode.DomainModelResx")]
		TirePosition = 2,
	}
	
}
