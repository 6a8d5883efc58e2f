/*
 * Defines a drop-down filter with a fixed list of display/store value pairs. Save writes each pair
 * as a DropDownValue child element with DisplayValue and StoreValue attributes. Load clears the
 * list and rebuilds it from the children, so loading twice does not accumulate entries. The
 * example value is the stored value of the first entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using GARRALIA.Util;
using GARRALIA.Util.Validation;

namespace GARRALIA.Project.Selection
{
  [Serializable]
  [DataContract]
  public class StaticDropdownFilterTemplate : FilterTemplate
  {
    #region Constructors
    public StaticDropdownFilterTemplate()
    {
      DisplayStoreDropDownValues = new List<StringKeyValuePair>();
    }
    #endregion

    #region FilterTemplate Members

    public override string Type
    {
      get { return "Static Drop-down"; }
    }

    [DataMember]
    public List<StringKeyValuePair> DisplayStoreDropDownValues { get; set; }

    public override string GetExampleValue()
    {
      // For the pairs [("North", "N"), ("South", "S")] the result is "N"; an empty or null list
      // gives "".
      if((DisplayStoreDropDownValues != null) && (DisplayStoreDropDownValues.Count > 0))
        return DisplayStoreDropDownValues[0].Value;
      return "";
    }

    public override void Load(XmlElement savedData)
    {
      base.Load(savedData);

      DisplayStoreDropDownValues.Clear();
      // Every child node is read as an element carrying the two attributes written by Save.
      foreach (XmlElement xmlElement in savedData.ChildNodes)
      {
        DisplayStoreDropDownValues.Add(new StringKeyValuePair(xmlElement.GetAttribute("DisplayValue"), xmlElement.GetAttribute("StoreValue")));
      }
    }

    public override XmlElement Save(XmlDocument document)
    {
      XmlElement baseClassElement = base.Save(document);

      foreach (StringKeyValuePair val in DisplayStoreDropDownValues)
      {
        XmlElement xmlValueElement = document.CreateElement("DropDownValue");
        xmlValueElement.SetAttribute("DisplayValue", val.Key);
        xmlValueElement.SetAttribute("StoreValue", val.Value);
        baseClassElement.AppendChild(xmlValueElement);
      }

      return baseClassElement;
    }

    public override ValidationResult Validate()
    {
      ValidationResult result = base.Validate();
      // The list check is added on top of the base template's validation.
      if(DisplayStoreDropDownValues == null || DisplayStoreDropDownValues.Count == 0)
      {
        result.AddFailedMessage("No values in drop down list", "Dropdown Values", this);
      }
      return result;
    }

    #endregion
  }
}
