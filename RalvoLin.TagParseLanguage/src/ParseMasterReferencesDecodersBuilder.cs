#pragma warning disable 1591

namespace RalvoLin.TagParseLanguage
{
	#region ParseMasterReferencesDecoders link
	/// <summary>
	/// RelationshipDescriptor for ParseMasterReferencesDecoders.
	/// </summary>
	public static class ParseMasterReferencesDecodersBuilder
	{
		/// <summary>
		/// Determines whether the model element <paramref name="candidate"/> can be accepted as a source for the relationship ParseMasterReferencesDecoders.
		/// </summary>
		/// <param name="candidate">The candidate source element for the relationship.</param>
		/// <returns>true if source element is valid; false otherwise.</returns>
		public static bool CanAcceptSource(global::Microsoft.VisualStudio.Modeling.ModelElement candidate)
		{
			return (candidate != null) && 
				(candidate is global::RalvoLin.TagParseLanguage.ParseMaster);
		}
		/// <summary>
		/// Determines whether the model element <paramref name="candidate"/> can be accepted as a target for the relationship ParseMasterReferencesDecoders.
		/// </summary>
		/// <param name="candidate">The candidate target element for the relationship.</param>
		/// <returns>true if target element is valid; false otherwise.</returns>
		public static bool CanAcceptTarget(global::Microsoft.VisualStudio.Modeling.ModelElement candidate)
		{
			return (candidate != null) && 
				(candidate is global::RalvoLin.TagParseLanguage.Decoder);
		}
		/// <summary>
		/// Determines whether the model elements <paramref name="candidateSource"/> and <paramref name="candidateTarget"/> are valid for the relationship ParseMasterReferencesDecoders.
		/// </summary>
		/// <param name="candidateSource">The candidate source element for the relationship.</param>
		/// <param name="candidateTarget">The candidate target element for the relationship.</param>
		/// <returns>true if the element pair is valid; false otherwise.</returns>
		public static bool CanAcceptSourceAndTarget(global::Microsoft.VisualStudio.Modeling.ModelElement candidateSource, global::Microsoft.VisualStudio.Modeling.ModelElement candidateTarget)
		{
			if (candidateSource == null)
			{
				if (candidateTarget != null)
					throw new global::System.ArgumentNullException("candidateSource");
				return false;
			}
			if (!CanAcceptSource( candidateSource))
				return false;
			if (candidateTarget == null)
				return true;
			if (candidateSource is global::RalvoLin.TagParseLanguage.ParseMaster)
			{
				if (candidateTarget is global::RalvoLin.TagParseLanguage.Decoder)
				{
			
					global::RalvoLin.TagParseLanguage.ParseMaster modelElementSource = (global::RalvoLin.TagParseLanguage.ParseMaster)candidateSource;
					global::RalvoLin.TagParseLanguage.Decoder modelElementTarget = (global::RalvoLin.TagParseLanguage.Decoder)candidateTarget;
					if (modelElementTarget != null && global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.GetLinkToParseMaster(modelElementTarget) != null)
						return false;
					if (modelElementTarget != null && modelElementSource != null && global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders.GetLinks(modelElementSource, modelElementTarget).Count > 0)
						return false;
			
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Creates a ParseMasterReferencesDecoders connection between the specified source and target if they are valid.
		/// </summary>
		/// <param name="source">The source element of the connection.</param>
		/// <param name="target">The target element of the connection.</param>
		/// <returns>The new connection instance.</returns>
		/// <exception cref="System.InvalidOperationException">If the source and target items are null or represent an invalid connection.</exception>
		public static global::Microsoft.VisualStudio.Modeling.ElementLink Connect(global::Microsoft.VisualStudio.Modeling.ModelElement source, global::Microsoft.VisualStudio.Modeling.ModelElement target)
		{
			if (source == null)
			{
				throw new global::System.ArgumentNullException("source");
			}
			if (target == null)
			{
				throw new global::System.ArgumentNullException("target");
			}
			if (CanAcceptSourceAndTarget(source, target))
			{
				if (source is global::RalvoLin.TagParseLanguage.ParseMaster)
				{
					if (target is global::RalvoLin.TagParseLanguage.Decoder)
					{
			
						global::RalvoLin.TagParseLanguage.ParseMaster modelElementSource = (global::RalvoLin.TagParseLanguage.ParseMaster)source;
						global::RalvoLin.TagParseLanguage.Decoder modelElementTarget = (global::RalvoLin.TagParseLanguage.Decoder)target;
						global::Microsoft.VisualStudio.Modeling.ElementLink linkInstance = new global::RalvoLin.TagParseLanguage.ParseMasterReferencesDecoders(modelElementSource, modelElementTarget);
						if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(linkInstance))
						{
							global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(linkInstance);
						}
						return linkInstance;
					}
				}
			}
			global::System.Diagnostics.Debug.Fail("Having agreed that the connection can be accepted we should never fail to make one.");
			throw new global::System.InvalidOperationException();
		}
	}
	#endregion
}

#pragma warning restore 1591
