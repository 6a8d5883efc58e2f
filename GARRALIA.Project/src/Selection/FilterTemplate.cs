/*
 * Base type for filter placeholders that a user fills in, each with a name and a prompt. Save
 * writes an XmlElement whose Type attribute holds the concrete type's assembly-qualified name, and
 * CreateFromXml reads that name back, makes an instance and lets the virtual Load fill it.
 * Subclasses override Save and Load to add their own attributes on top of the base ones. The
 * XmlInclude and KnownType attributes name the four concrete templates for the XML and
 * data-contract serializers.
 */
using System.Xml.Serialization;
using System;
using GARRALIA.Util.Validation;
using System.Runtime.Serialization;
using System.Xml;

namespace GARRALIA.Project.Selection
{
    [Serializable]
    [XmlInclude(typeof(RegExFilterTemplate))]
    [XmlInclude(typeof(AoiFilterTemplate))]
    [XmlInclude(typeof(DateTimeFilterTemplate))]
    [XmlInclude(typeof(StaticDropdownFilterTemplate))]
    [KnownType(typeof(AoiFilterTemplate))]
    [KnownType(typeof(StaticDropdownFilterTemplate))]
    [KnownType(typeof(RegExFilterTemplate))]
    [KnownType(typeof(DateTimeFilterTemplate))]
    [DataContract]
    public abstract class FilterTemplate : IValidate
    {
        public const string TEMPLATES_XML_ELEMENT_NAME = "FilterTemplates";

        [DataMember] public string FilterPlaceholderName { get; set; }

        [DataMember] public string Prompt { get; set; }

        /// <summary>
        /// Subclasses are expected to call this and add their attributes to the returned element;
        /// the element is created but not appended to the document.
        /// </summary>
        public virtual XmlElement Save(XmlDocument document)
        {
            var element = document.CreateElement("FilterPlaceholder");
            element.SetAttribute("Type", GetType().AssemblyQualifiedName);
            element.SetAttribute("FilterPlaceholderName", FilterPlaceholderName);
            element.SetAttribute("Prompt", Prompt);

            return element;
        }

        /// <summary>
        /// Unknown attributes, including Type, are skipped, so subclasses can read their own
        /// attributes from the same element.
        /// </summary>
        public virtual void Load(XmlElement savedData)
        {
            foreach (XmlAttribute attrib in savedData.Attributes)
            {
                switch (attrib.Name)
                {
                    case "FilterPlaceholderName":
                        FilterPlaceholderName = attrib.Value;
                        break;
                    case "Prompt":
                        Prompt = attrib.Value;
                        break;
                }
            }
        }

        public static FilterTemplate CreateFromXml(XmlElement savedData)
        {
            string type = savedData.GetAttribute("Type");
            // Throws if the type name cannot be resolved, because throwOnError is true.
            System.Type templateType = System.Type.GetType(type, true);
            // Rejects types that are not filter templates and abstract ones, which could not be
            // created.
            if (!typeof(FilterTemplate).IsAssignableFrom(templateType) || templateType.IsAbstract)
                throw new InvalidCastException("Type '" + type + "' is not a filter template.");
            // The concrete type needs a public parameterless constructor.
            FilterTemplate recordTemplate = (FilterTemplate)Activator.CreateInstance(templateType);

            recordTemplate.Load(savedData);
            return recordTemplate;
        }

        /// <summary>
        /// Problems come back as warnings, not errors; subclasses can add their own checks.
        /// </summary>
        public virtual ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            if (string.IsNullOrEmpty(FilterPlaceholderName))
                result.AddWarning("Filter placeholder is required", "Filter Placeholder Name", this);
            if (string.IsNullOrEmpty(Prompt))
                result.AddWarning("No prompt specified.", "Prompt", this);
            return result;
        }


        public abstract string Type { get; }

        public abstract string GetExampleValue();


    }
}
