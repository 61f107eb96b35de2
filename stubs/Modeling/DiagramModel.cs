// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Diagrams): the diagram
// library's domain model, its copy and delete closures, and the core diagram serialization that the
// generated shape serializers leave to their bases (bounds, the presented element, child shapes,
// a connector's two ends).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	[DomainObjectId("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000010")]
	public class CoreDesignSurfaceDomainModel : DomainModel
	{
		public static readonly Guid DomainModelId = new Guid("5c1f5a0e-9b2d-4d8e-8f7e-3e1f2a000010");

		public CoreDesignSurfaceDomainModel(Store store)
			: base(store, DomainModelId)
		{
		}

		protected override Type[] GetGeneratedDomainModelTypes() => new[]
		{
			typeof(PresentationElement), typeof(ShapeElement), typeof(NodeShape), typeof(Compartment), typeof(SwimlaneShape),
			typeof(LinkShape), typeof(BinaryLinkShape), typeof(Diagram), typeof(PresentationViewsSubject), typeof(ParentShapeContainsNestedChildShapes),
		};

		protected override DomainMemberInfo[] GetGeneratedDomainProperties() => new[]
		{
			new DomainMemberInfo(typeof(ShapeElement), "AbsoluteBounds", ShapeElement.AbsoluteBoundsDomainPropertyId, typeof(ShapeElement.AbsoluteBoundsPropertyHandler)),
		};

		protected override DomainRolePlayerInfo[] GetGeneratedDomainRoles() => new[]
		{
			new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Subject", PresentationViewsSubject.SubjectDomainRoleId),
			new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Presentation", PresentationViewsSubject.PresentationDomainRoleId),
			new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "ParentShape", ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId),
			new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "NestedChildShapes", ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId),
		};

		public override IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
			=> type == ClosureType.DeleteClosure ? (IElementVisitorFilter)new CoreDesignSurfaceDeleteClosure() : new CoreDesignSurfaceCopyClosure();
	}

	/// <summary>A deleted element takes its shapes along, and a deleted shape its nested shapes.</summary>
	public class CoreDesignSurfaceDeleteClosure : IElementVisitorFilter
	{
		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
			=> VisitorFilterResult.DoNotCare;

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
			=> targetDomainRole.Id == PresentationViewsSubject.PresentationDomainRoleId || targetDomainRole.Id == ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId
				? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
	}

	/// <summary>Shapes are not copied with their elements: the diagram makes new ones for the copies.</summary>
	public class CoreDesignSurfaceCopyClosure : IElementVisitorFilter
	{
		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
			=> VisitorFilterResult.DoNotCare;

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
			=> VisitorFilterResult.DoNotCare;
	}

	public class CoreDesignSurfaceSerializationBehavior : DomainXmlSerializationBehavior
	{
		public static CoreDesignSurfaceSerializationBehavior Instance { get; } = new CoreDesignSurfaceSerializationBehavior();

		/// <summary>
		/// This stub lists no serializers at all, unlike the Modeling SDK, whose behavior supplies
		/// the serializers of the diagram classes.
		/// </summary>
		public override ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers => new List<DomainXmlSerializerDirectoryEntry>().AsReadOnly();
	}

	public class CoreDesignSurfaceSerializationBehaviorMonikerResolver : SimpleMonikerResolver
	{
		private readonly DomainXmlSerializerDirectory directory;

		public CoreDesignSurfaceSerializationBehaviorMonikerResolver(Store store, DomainXmlSerializerDirectory directory)
			: base(store)
		{
			this.directory = directory;
		}

		protected override bool CanBeMonikerized(DomainClassInfo domainClassInfo) => !string.IsNullOrEmpty(directory.GetSerializer(domainClassInfo.Id)?.MonikerTagName);

		protected override string CalculateQualifiedName(ModelElement element) => directory.GetSerializer(element.GetDomainClass().Id)?.CalculateQualifiedName(directory, element) ?? string.Empty;

		protected override void OnUnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
			=> serializationResult?.AddMessage(new SerializationMessage(SerializationMessageKind.Error, UnresolvedMonikerExceptionMessage + " " + moniker, moniker.Location, moniker.Line, moniker.Column));

		protected override string UnresolvedMonikerExceptionMessage => "A diagram element refers to an element that cannot be found:";
	}

	/// <summary>Reads and writes what every shape has: its bounds, the element it presents, its nested shapes and, for a connector, its two ends.</summary>
	public abstract class ShapeElementSerializer : DomainClassXmlSerializer
	{
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			string bounds = reader.GetAttribute("absoluteBounds");
			RectangleD rectangle;
			if (bounds != null && RectangleD.TryParse(bounds, out rectangle))
				((ShapeElement)element).AbsoluteBounds = rectangle;
			else if (bounds != null)
				SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, "The value '" + bounds + "' of absoluteBounds is not four numbers.", reader);
		}

		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
			=> writer.WriteAttributeString("absoluteBounds", ((ShapeElement)element).AbsoluteBounds.ToString());

		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			ShapeElement shape = (ShapeElement)element;
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				if (name != "subject" && name != "nestedChildShapes" && name != "nodes")
					return;
				if (reader.IsEmptyElement)
				{
					SerializationUtilities.Skip(reader);
					continue;
				}
				SerializationUtilities.SkipToFirstChild(reader);
				List<Guid> ends = new List<Guid>();
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					if (name == "subject")
						ReadSubject(serializationContext, shape, reader);
					else if (name == "nestedChildShapes")
						ReadChildShape(serializationContext, shape, reader);
					else
					{
						Guid id;
						if (Guid.TryParse(reader.GetAttribute("Id"), out id))
							ends.Add(id);
						SerializationUtilities.Skip(reader);
					}
				}
				LinkShape link = shape as LinkShape;
				if (link != null && ends.Count == 2)
				{
					link.FromShapeId = ends[0];
					link.ToShapeId = ends[1];
				}
				SerializationUtilities.Skip(reader);
			}
		}

		private static void ReadSubject(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
		{
			DomainClassXmlSerializer serializer = serializationContext.Directory.FindSerializerByMonikerTag(reader.LocalName);
			Moniker moniker = serializer?.TryCreateMonikerInstance(serializationContext, reader, shape, PresentationViewsSubject.DomainClassId, shape.Partition);
			if (moniker != null)
				new PresentationViewsSubject(shape.Partition, new[] { new RoleAssignment(PresentationViewsSubject.SubjectDomainRoleId, moniker), new RoleAssignment(PresentationViewsSubject.PresentationDomainRoleId, shape) }, null);
			SerializationUtilities.Skip(reader);
		}

		private static void ReadChildShape(SerializationContext serializationContext, ShapeElement parent, XmlReader reader)
		{
			DomainClassXmlSerializer serializer = serializationContext.Directory.FindSerializerByTag(reader.LocalName);
			ShapeElement child = serializer?.TryCreateInstance(serializationContext, reader, parent.Partition) as ShapeElement;
			if (child == null)
			{
				SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, "The element '" + reader.LocalName + "' is not a shape and was skipped.", reader);
				SerializationUtilities.Skip(reader);
				return;
			}
			parent.NestedChildShapes.Add(child);
			serializationContext.Directory.GetSerializer(child.GetDomainClass().Id).Read(serializationContext, child, reader);
		}

		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			ShapeElement shape = (ShapeElement)element;
			ModelElement subject = shape.ModelElement;
			DomainClassXmlSerializer subjectSerializer = subject == null ? null : serializationContext.Directory.GetSerializer(subject.GetDomainClass().Id);
			if (subjectSerializer != null && !string.IsNullOrEmpty(subjectSerializer.MonikerTagName))
			{
				writer.WriteStartElement("subject");
				writer.WriteStartElement(subjectSerializer.MonikerTagName);
				writer.WriteAttributeString(subjectSerializer.MonikerAttributeName, subjectSerializer.CalculateQualifiedName(serializationContext.Directory, subject));
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			LinkShape link = shape as LinkShape;
			if (link != null && link.FromShape != null && link.ToShape != null)
			{
				writer.WriteStartElement("nodes");
				foreach (NodeShape end in new[] { link.FromShape, link.ToShape })
				{
					writer.WriteStartElement(serializationContext.Directory.GetSerializer(end.GetDomainClass().Id).MonikerTagName);
					writer.WriteAttributeString("Id", end.Id.ToString("D", CultureInfo.CurrentCulture));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			List<ShapeElement> children = shape.NestedChildShapes.Where(c => serializationContext.Directory.GetSerializer(c.GetDomainClass().Id) != null).ToList();
			if (children.Count > 0)
			{
				writer.WriteStartElement("nestedChildShapes");
				foreach (ShapeElement child in children)
					serializationContext.Directory.GetSerializer(child.GetDomainClass().Id).Write(serializationContext, child, writer);
				writer.WriteEndElement();
			}
		}
	}

	public abstract class NodeShapeSerializer : ShapeElementSerializer
	{
	}

	public abstract class DiagramSerializer : NodeShapeSerializer
	{
	}

	public abstract class BinaryLinkShapeSerializer : ShapeElementSerializer
	{
	}
}
