// Stand-in for the old OData library's Microsoft.Data.Edm (ODataLib 5.x): the model classes behind the interfaces,
// filled by EdmxReader.
namespace Microsoft.Data.Edm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal sealed class EdmModel : IEdmModel
    {
        private readonly List<IEdmSchemaElement> elements = new List<IEdmSchemaElement>();
        private readonly Dictionary<IEdmElement, Dictionary<string, string>> annotations = new Dictionary<IEdmElement, Dictionary<string, string>>();

        public IEnumerable<IEdmSchemaElement> SchemaElements
        {
            get { return this.elements; }
        }

        public void Add(IEdmSchemaElement element)
        {
            this.elements.Add(element);
        }

        public IEdmSchemaType FindDeclaredType(string qualifiedName)
        {
            if (qualifiedName == null)
            {
                return null;
            }

            // Falls back to the built-in primitive types, so a name such as Edm.Int32 resolves
            // here. The library's FindDeclaredType finds only types declared in the model, and
            // primitives come from its core model.
            return this.elements.OfType<IEdmSchemaType>().FirstOrDefault(t => t.Namespace + "." + t.Name == qualifiedName)
                   ?? EdmPrimitiveType.Find(qualifiedName);
        }

        public IEdmEntityContainer FindDeclaredEntityContainer(string name)
        {
            return this.elements.OfType<IEdmEntityContainer>().FirstOrDefault(c => c.Name == name || c.Namespace + "." + c.Name == name);
        }

        public string GetAnnotationValue(IEdmElement element, string name)
        {
            Dictionary<string, string> values;
            string value;
            // Values are keyed by element and a single name and hold strings, whereas the library
            // keys them by namespace and local name and holds objects.
            return this.annotations.TryGetValue(element, out values) && values.TryGetValue(name, out value) ? value : null;
        }

        public void SetAnnotationValue(IEdmElement element, string name, string value)
        {
            Dictionary<string, string> values;
            if (!this.annotations.TryGetValue(element, out values))
            {
                this.annotations[element] = values = new Dictionary<string, string>();
            }

            values[name] = value;
        }
    }

    internal sealed class EdmPrimitiveType : IEdmPrimitiveType
    {
        private static readonly Dictionary<string, EdmPrimitiveType> all =
            Enum.GetValues(typeof(EdmPrimitiveTypeKind)).Cast<EdmPrimitiveTypeKind>().Where(k => k != EdmPrimitiveTypeKind.None)
                .ToDictionary(k => "Edm." + k, k => new EdmPrimitiveType(k));

        private EdmPrimitiveType(EdmPrimitiveTypeKind kind)
        {
            this.PrimitiveKind = kind;
        }

        public static EdmPrimitiveType Find(string qualifiedName)
        {
            EdmPrimitiveType type;
            return all.TryGetValue(qualifiedName, out type) ? type : null;
        }

        public EdmPrimitiveTypeKind PrimitiveKind { get; private set; }
        public string Name { get { return this.PrimitiveKind.ToString(); } }
        public string Namespace { get { return "Edm"; } }
        public EdmSchemaElementKind SchemaElementKind { get { return EdmSchemaElementKind.TypeDefinition; } }
        public EdmTypeKind TypeKind { get { return EdmTypeKind.Primitive; } }
        public override string ToString() { return "Edm." + this.Name; }
    }

    internal abstract class EdmStructuredType : IEdmStructuredType, IEdmSchemaType
    {
        internal readonly List<IEdmProperty> properties = new List<IEdmProperty>();

        protected EdmStructuredType(string ns, string name, bool isOpen)
        {
            this.Namespace = ns;
            this.Name = name;
            this.IsOpen = isOpen;
        }

        public string Name { get; private set; }
        public string Namespace { get; private set; }
        public bool IsOpen { get; private set; }
        public EdmSchemaElementKind SchemaElementKind { get { return EdmSchemaElementKind.TypeDefinition; } }
        public abstract EdmTypeKind TypeKind { get; }
        public IEdmStructuredType BaseType { get { return this.StructuredBaseType; } }
        internal IEdmStructuredType StructuredBaseType { get; set; }
        public IEnumerable<IEdmProperty> DeclaredProperties { get { return this.properties; } }

        public IEdmProperty FindProperty(string name)
        {
            return this.properties.FirstOrDefault(p => p.Name == name) ?? (this.BaseType != null ? this.BaseType.FindProperty(name) : null);
        }

        public override string ToString() { return this.Namespace + "." + this.Name; }
    }

    internal sealed class EdmEntityType : EdmStructuredType, IEdmEntityType
    {
        internal readonly List<IEdmStructuralProperty> key = new List<IEdmStructuralProperty>();

        public EdmEntityType(string ns, string name, bool isOpen) : base(ns, name, isOpen) { }

        public override EdmTypeKind TypeKind { get { return EdmTypeKind.Entity; } }
        IEdmEntityType IEdmEntityType.BaseType { get { return (IEdmEntityType)this.StructuredBaseType; } }
        public IEnumerable<IEdmStructuralProperty> DeclaredKey { get { return this.key.Count == 0 ? null : this.key; } }
    }

    internal sealed class EdmComplexType : EdmStructuredType, IEdmComplexType
    {
        public EdmComplexType(string ns, string name) : base(ns, name, false) { }

        public override EdmTypeKind TypeKind { get { return EdmTypeKind.Complex; } }
    }

    internal sealed class EdmCollectionType : IEdmCollectionType
    {
        public EdmCollectionType(IEdmTypeReference elementType) { this.ElementType = elementType; }
        public IEdmTypeReference ElementType { get; private set; }
        public EdmTypeKind TypeKind { get { return EdmTypeKind.Collection; } }
    }

    internal class EdmTypeReference : IEdmTypeReference
    {
        public EdmTypeReference(IEdmType definition, bool isNullable)
        {
            this.Definition = definition;
            this.IsNullable = isNullable;
        }

        public bool IsNullable { get; private set; }
        public IEdmType Definition { get; private set; }
        public override string ToString() { return this.Definition.ToString(); }
    }

    internal sealed class EdmCollectionTypeReference : EdmTypeReference, IEdmCollectionTypeReference
    {
        public EdmCollectionTypeReference(IEdmCollectionType definition, bool isNullable) : base(definition, isNullable) { }
    }

    internal sealed class EdmStructuralProperty : IEdmStructuralProperty
    {
        public EdmStructuralProperty(IEdmStructuredType declaringType, string name, IEdmTypeReference type)
        {
            this.DeclaringType = declaringType;
            this.Name = name;
            this.Type = type;
        }

        public string Name { get; private set; }
        public EdmPropertyKind PropertyKind { get { return EdmPropertyKind.Structural; } }
        public IEdmTypeReference Type { get; private set; }
        public IEdmStructuredType DeclaringType { get; private set; }
    }

    internal sealed class EdmNavigationProperty : IEdmNavigationProperty
    {
        public EdmNavigationProperty(IEdmStructuredType declaringType, string name)
        {
            this.DeclaringType = declaringType;
            this.Name = name;
        }

        public string Name { get; private set; }
        public EdmPropertyKind PropertyKind { get { return EdmPropertyKind.Navigation; } }
        public IEdmTypeReference Type { get; internal set; }
        public IEdmStructuredType DeclaringType { get; private set; }
        public IEdmNavigationProperty Partner { get; internal set; }
    }

    internal sealed class EdmEntityContainer : IEdmEntityContainer
    {
        internal readonly List<IEdmEntityContainerElement> elements = new List<IEdmEntityContainerElement>();

        public EdmEntityContainer(string ns, string name)
        {
            this.Namespace = ns;
            this.Name = name;
        }

        public string Name { get; private set; }
        public string Namespace { get; private set; }
        public EdmSchemaElementKind SchemaElementKind { get { return EdmSchemaElementKind.EntityContainer; } }
        public IEnumerable<IEdmEntityContainerElement> Elements { get { return this.elements; } }

        public IEdmEntitySet FindEntitySet(string setName)
        {
            return this.elements.OfType<IEdmEntitySet>().FirstOrDefault(s => s.Name == setName);
        }

        public IEnumerable<IEdmFunctionImport> FindFunctionImports(string functionName)
        {
            return this.elements.OfType<IEdmFunctionImport>().Where(f => f.Name == functionName);
        }
    }

    internal sealed class EdmEntitySet : IEdmEntitySet
    {
        public EdmEntitySet(IEdmEntityContainer container, string name, IEdmEntityType elementType)
        {
            this.Container = container;
            this.Name = name;
            this.ElementType = elementType;
        }

        public string Name { get; private set; }
        public IEdmEntityContainer Container { get; private set; }
        public IEdmEntityType ElementType { get; private set; }
    }

    internal sealed class EdmFunctionImport : IEdmFunctionImport
    {
        public EdmFunctionImport(IEdmEntityContainer container, string name)
        {
            this.Container = container;
            this.Name = name;
        }

        public string Name { get; private set; }
        public IEdmEntityContainer Container { get; private set; }
        public IEdmTypeReference ReturnType { get; internal set; }
        public IEdmEntitySet EntitySet { get; internal set; }
    }
}
