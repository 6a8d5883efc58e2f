/*
 * Defines a date filter that holds a .NET date/time format string. The format string is
 * round-tripped through XML as a "DateTimeFormatString" attribute. Both the example value and
 * validation format the current time with it.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using GARRALIA.Util.Validation;

namespace GARRALIA.Project.Selection
{
  [Serializable]
  [DataContract]
  public class DateTimeFilterTemplate : FilterTemplate
  {
    #region FilterTemplate Members

    public override string Type
    {
      get { return "Date Filter"; }
    }

    [DataMember]
    public String DateTimeFormatString { get; set; }

    public override string GetExampleValue()
    {
      string returnValue;
      try
      {
        // Any exception from formatting gives an empty example rather than an error.
        returnValue = DateTime.Now.ToString(DateTimeFormatString);
      }
      catch
      {
        returnValue = "";
      }
      return returnValue;
    }

    public override void Load(XmlElement savedData)
    {
      base.Load(savedData);

      foreach (XmlAttribute attr in savedData.Attributes)
      {
        switch (attr.Name)
        {
          case "DateTimeFormatString":
            DateTimeFormatString = attr.Value;
            break;
        }
      }
    }

    public override XmlElement Save(XmlDocument document)
    {
      XmlElement baseClassElement = base.Save(document);
      baseClassElement.SetAttribute("DateTimeFormatString", DateTimeFormatString);
      return baseClassElement;
    }

    public override ValidationResult Validate()
    {
      ValidationResult result = base.Validate();
      try
      {
        // The current time is formatted only to test the pattern. A null or empty pattern uses the
        // default format and passes.
        DateTime.Now.ToString(DateTimeFormatString);
      }
      catch (Exception)
      {
        result.AddFailedMessage("Invalid date time format string.", "Date Format String", this);
      }
      return result;
    }

    #endregion
  }
}
