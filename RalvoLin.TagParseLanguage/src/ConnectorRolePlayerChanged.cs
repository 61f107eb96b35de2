namespace RalvoLin.TagParseLanguage
{
	using System;
	using System.Collections.ObjectModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	/// <summary>
    /// Role player changed Connector Rule
    /// 
    /// This class is called by the Visualstudio framework when any role player for ParseMasterReferencesDecoders
    /// is changed.
	/// </summary>
	[RuleOn(typeof(ParseMasterReferencesDecoders), FireTime=TimeToFire.TopLevelCommit, Priority=300100, InitiallyDisabled=true)]
	internal sealed class ConnectorRolePlayerChanged : RolePlayerChangeRule
	{
		/// <summary>
		/// Rule called when a role player of a ParseMasterReferencesDecoders instance is changed.
		/// </summary>
		/// <param name="e">RolePlayerChangeEventArgs instance containing the event data.</param>
		public override void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");

            // For each shape linked to the relationship, go through the
			// shape and update only those shapes which are attached to the role.
			ReadOnlyCollection<PresentationViewsSubject> presentationLinks = PresentationViewsSubject.GetLinksToPresentation(e.ElementLink);
			foreach (PresentationViewsSubject data in presentationLinks)
			{
				BinaryLinkShape binaryLinkShape = data.Presentation as BinaryLinkShape;
				if (binaryLinkShape == null)
				{
					// The shape already get deleted. Nothing needs to be done here.
					continue;
				}

				TagParseLanguageDiagram diagram = binaryLinkShape.Diagram as TagParseLanguageDiagram;
				if (diagram == null)
				{
					continue;
				}
	
				//update from shape		
				if (e.NewRolePlayer != null)
				{
					NodeShape from;
					NodeShape to;
					// Get the from and to shapes from the new element link
					diagram.GetSourceAndTargetForConnector(binaryLinkShape, out from, out to);

					if (from != null && to != null)
					{
						if (!object.Equals(from, binaryLinkShape.FromShape))
						{
							binaryLinkShape.FromShape = from;
						}
						if (!object.Equals(binaryLinkShape.ToShape, to))
						{
							binaryLinkShape.ToShape = to;
						}
					}
					else
					{
						// If the connector did not find both connected nodes, then destroy it
						binaryLinkShape.Delete();
					}
				}
				else
				{
					// If MRU reused the ElementLink with a NULL value then we need to remove the link shape
					// representing this connection since the underlying ElementLink instance is no longer valid
					// and doesn't represent the same kind of relationship it did when the first connection was
					// made. We cannot simply remove the connector when it is deleted because MRU restoration sequences
					// add and remove the same instance of a connector an arbitrary number of times without reusing the
					// original instance of the ElementLink.
					binaryLinkShape.Delete();
				}
			}
		}
	}
}
