/*
 * Defines a filter whose value must match a regular expression. Example values come from an
 * IRegexExampleValueGenerator resolved through Factory. The pattern and error message are saved as
 * XML attributes, and validation compiles the pattern to check it.
 */
using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml;
using GARRALIA.Ioc;
using GARRALIA.Util;
using GARRALIA.Util.Validation;

namespace GARRALIA.Project.Selection
{
  /// <summary>
  /// Produces a sample string for a pattern. GetExampleValue resolves implementations through
  /// Factory and uses one only if it is registered.
  /// </summary>
  public interface IRegexExampleValueGenerator
  {
    string GenerateExampleString(string regularExpression);
  }

  [Serializable]
  [DataContract]
  public class RegExFilterTemplate : FilterTemplate
  {
    #region FilterTemplate Members

    public override string Type
    {
      get { return "Regular Expression"; }
    }

    public override string GetExampleValue()
    {
      try
      {
        // A missing registration throws into the catch below, as does any exception from the
        // generator. Both cases are logged and return an empty string.
        if(!Factory.IsRegistered<IRegexExampleValueGenerator>())
        {
          throw new InvalidOperationException("No class registered to provide regex generation.");
        }
        var generator = Factory.GetOrCreate<IRegexExampleValueGenerator>();
        return generator.GenerateExampleString(RegEx);
      }
      catch (Exception e)
      {
        Logger.LogError("Could not get example regex", e);
        return "";
      }
    }

    [DataMember]
    public String RegEx { get; set; }

    [DataMember]
    public String ValidationErrorMessage { get; set; }

    public override void Load(XmlElement savedData)
    {
      base.Load(savedData);

      foreach (XmlAttribute attr in savedData.Attributes)
      {
        switch (attr.Name)
        {
          // The pattern is stored under the attribute name "Expression", which Save also writes.
          case "Expression":
            RegEx = attr.Value;
            break;
          case "ValidationErrorMessage":
            ValidationErrorMessage = attr.Value;
            break;
        }
      }
    }

    public override XmlElement Save(XmlDocument document)
    {
      XmlElement baseClassElement = base.Save(document);
      baseClassElement.SetAttribute("Expression", RegEx);
      baseClassElement.SetAttribute("ValidationErrorMessage", ValidationErrorMessage);
      return baseClassElement;
    }

    public override ValidationResult Validate()
    {
      ValidationResult result = base.Validate();

      // A missing error message only warns, while a missing pattern fails validation.
      if (string.IsNullOrEmpty(ValidationErrorMessage))
      {
        result.AddWarning("Without an error message, the user will not know what format to enter their data in.", "Invalid Value Error Message", this);
      }

      if (string.IsNullOrEmpty(RegEx))
      {
        result.AddFailedMessage("Regular Expression is Required", "Regular Expression", this);
      }
      else
      {
        try
        {
          // Constructing the Regex parses the pattern. If parsing throws, the exception text is
          // appended to the failure message.
          Regex regex = new Regex(RegEx);
        }
        catch (Exception e)
        {
          result.AddFailedMessage("Invalid regular expression. " + e.Message, "Regular Expression", this);
        }
      }

      return result;
    }

    #endregion
  }
}
