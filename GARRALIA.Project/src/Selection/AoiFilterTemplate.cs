/*
 * Defines a drop-down filter whose entries are named rectangular extents.
 * DisplayStoreDropDownValues is the persisted form, holding pairs of a name and an extent string.
 * AoiList holds the parsed envelopes and is rebuilt from that list by Load and Validate. Save and
 * Load round-trip the template through XML: the initial extent goes in an "InitialAoi" attribute,
 * and each entry becomes a DropDownAoiValue child element. Assigning InitialAoi also switches the
 * preset/user flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using GARRALIA.Util;
using GARRALIA.Util.Validation;
using StringKeyValuePair = GARRALIA.Util.StringKeyValuePair;

namespace GARRALIA.Project.Selection
{
  [Serializable]
  [DataContract]
  public class AoiFilterTemplate : FilterTemplate
  {
    #region Constructors
    public AoiFilterTemplate()
    {
      // Assigning through the property marks the template as a preset AOI. The same extent is then
      // stored twice: as a string in the display/store list and as an envelope in AoiList.
      InitialAoi = new Envelope
      {
        YMin = 40.507,
        YMax = 40.596,
        XMin = -105.137,
        XMax = -105.012,
      };
      Prompt = "Select a predefined AOI:";
      DisplayStoreDropDownValues = new List<StringKeyValuePair>();
      DisplayStoreDropDownValues.Add(new StringKeyValuePair("Fort Collins", InitialAoi.ToString()));
      AoiList = new List<StringEnvelopeKeyValuePair>();
      AoiList.Add(new StringEnvelopeKeyValuePair("Fort Collins", InitialAoi));
    }
    #endregion

    #region FilterTemplate Members

    public override string Type
    {
      get { return "AOI Drop Down Filter"; }
    }

    public override string GetExampleValue()
    {
      return "Aoi Name: KEY, Aoi Value in JSON: { \"XMax\":##,\"XMin\":##,\"YMin\":##,\"YMax\":## } where '##' is a valid decimal number";
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Each bound is formatted to three decimals, so a value of 1.5 shows as "1.500".
    /// </summary>
    public string PresetMapExtent
    {
      get
      {
        return " XMin: " + string.Format("{0:0.000}", InitialAoi.XMin) +
                " XMax: " + string.Format("{0:0.000}", InitialAoi.XMax) +
                " YMin: " + string.Format("{0:0.000}", InitialAoi.YMin) +
                " YMax: " + string.Format("{0:0.000}", InitialAoi.YMax);
      }
    }

    [DataMember]
    public List<StringKeyValuePair> DisplayStoreDropDownValues { get; set; }

    [DataMember]
    public List<StringEnvelopeKeyValuePair> AoiList { get; set; }

    [DataMember]
    public Envelope InitialAoi
    {
      get
      {
        return _initialAoi;
      }
      set
      {
        // The setter keeps the two flags opposite: a null extent means a user AOI, and a non-null
        // one means a preset. The flag setters themselves can still change either flag
        // independently later.
        _initialAoi = value;
        if (value == null)
        {
          IsPresetAoi = false;
          IsUserAoi = true;
        }
        else
        {
          IsPresetAoi = true;
          IsUserAoi = false;
        }
      }
    }

    [DataMember]
    public bool IsPresetAoi
    {
      get
      {
        return _isPresetAoi;
      }
      set
      {
        _isPresetAoi = value;
      }
    }

    [DataMember]
    public bool IsUserAoi
    {
      get
      {
        return _isUserAoi;
      }
      set
      {
        _isUserAoi = value;
      }
    }

    #endregion

    #region Public Methods
    public override void Load(XmlElement savedData)
    {
      // The saved extent is set before base.Load; a template saved without one loads without one,
      // as a user AOI.
      InitialAoi = savedData.HasAttribute("InitialAoi") ? Envelope.FromString(savedData.GetAttribute("InitialAoi")) : null;

      base.Load(savedData);

      // Each child element adds one name/extent pair. AoiList is rebuilt after every pair, so
      // after the loop it holds each pair whose extent string parses. Pairs whose parse throws
      // ArgumentException stay in the display list but are left out of AoiList.
      DisplayStoreDropDownValues.Clear();
      foreach (XmlElement xmlElement in savedData.ChildNodes)
      {
        DisplayStoreDropDownValues.Add(new StringKeyValuePair(xmlElement.GetAttribute("DisplayAoiValue"),
          xmlElement.GetAttribute("StoreAoiValue")));

        AoiList.Clear();
        foreach (var dropDownAoi in DisplayStoreDropDownValues)
        {
          Envelope storedAoi = null;
          try
          {
            storedAoi = Envelope.FromString(dropDownAoi.Value);
            AoiList.Add(new StringEnvelopeKeyValuePair(dropDownAoi.Key, storedAoi));
          }
          catch (System.ArgumentException)
          {
          }
        }
      }
    }

    public override XmlElement Save(XmlDocument document)
    {
      XmlElement baseClassElement = base.Save(document);
      // The attribute is written only for a non-null extent, which Load reads back as null and
      // therefore as a user AOI.
      if (InitialAoi != null)
        baseClassElement.SetAttribute("InitialAoi", InitialAoi.ToString());

      // Only the display/store pairs are written; AoiList is derived from them again on Load.
      foreach (StringKeyValuePair aoi in DisplayStoreDropDownValues)
      {
        var xmlAoiElement = document.CreateElement("DropDownAoiValue");
        xmlAoiElement.SetAttribute("DisplayAoiValue", aoi.Key);
        xmlAoiElement.SetAttribute("StoreAoiValue", aoi.Value);
        baseClassElement.AppendChild(xmlAoiElement);
      }

      return baseClassElement;
    }

    public override GARRALIA.Util.Validation.ValidationResult Validate()
    {
      GARRALIA.Util.Validation.ValidationResult result = new Util.Validation.ValidationResult();
      if (DisplayStoreDropDownValues == null || DisplayStoreDropDownValues.Count == 0)
      {
        result.AddFailedMessage("No values in drop down list", "Dropdown Values", this);
      }
      // AoiList is rebuilt here as a side effect. An entry that parses is added even when its
      // bounds are inverted: with XMax 1 and XMin 2 it gets a failure message and is still added.
      AoiList.Clear();
      foreach (var keyValuePair in DisplayStoreDropDownValues)
      {
        // The finally block runs after the catch. A value that fails to parse therefore produces
        // both the JSON error and the null-value message.
        Envelope storedAoi = null;
        try
        {
          storedAoi = Envelope.FromString(keyValuePair.Value);
        }
        catch (System.ArgumentException)
        {
          result.AddFailedMessage(
            "Error parsing JSON string:" + keyValuePair.Key + ":" + keyValuePair.Value +
            " Value must have the form { \"XMax\":##,\"XMin\":##,\"YMin\":##,\"YMax\":## } where '##' is a valid decimal number: ",
            "Dropdown Values", this);
        }
        finally
        {
          if (storedAoi != null)
          {
            if (storedAoi.XMax < storedAoi.XMin || storedAoi.YMax < storedAoi.YMin)
            {
              result.AddFailedMessage(
                "Invalid AOI: " + keyValuePair.Key + ". Check to make sure XMax > Xmin " + "AND YMax > Ymin",
                "Dropdown Values", this);
            }
            AoiList.Add(new StringEnvelopeKeyValuePair(keyValuePair.Key, storedAoi));
          }
          else
          {
            result.AddFailedMessage(
              "AOI Dropdown Extent \"" + keyValuePair.Key + "\" has a null value. Please enter a valid AOI extent.",
              "Dropdown Values", this);
          }
        }
      }

      return result;
    }
    #endregion
    
    #region Private members
    private Envelope _initialAoi;
    private bool _isPresetAoi;
    private bool _isUserAoi;
    #endregion
  }
}
