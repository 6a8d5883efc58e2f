using System;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Serializable class holding metadata about transferring a stored proc to a file geodatabase.
	/// </summary>
	public class StoredProcedureDefinition : IPersistable
	{
		/// <summary>
		/// Contains the name of serialized XML interchange tokens for this class.
		/// </summary>
		public const string XML_ELEMENT_NAME = "StoredProcedureDefinition";

		/// <summary>
		/// Gets or sets the name of the stored procedure being considered in this definition.
		/// </summary>
		public string StoredProcedureName { get; set; }

		/// <summary>
		/// A dictionary that maps from Stored Proc Parameter Name => Parameter Value (which is on the file geodatabase side).
		/// </summary>
		public SortedList<string, string> Parameters { get; private set; }

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public StoredProcedureDefinition()
		{
			this.Parameters = new SortedList<string, string>();
		}

		/// <summary>
		/// <see cref="GARRALIA.Util.IPersistable.Save"/>.
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		public System.Xml.XmlElement Save(System.Xml.XmlDocument document)
		{
			var main = document.CreateElement(XML_ELEMENT_NAME);

			// A null procedure name is stored as an empty attribute value.
			main.SetAttribute("StoredProcedureName", this.StoredProcedureName);

			// SortedList enumerates in key order, so parameters are saved sorted by name.
			foreach (var item in this.Parameters)
			{
				var parameter = document.CreateElement("Parameter");
				parameter.SetAttribute("Name", item.Key);
				parameter.SetAttribute("Value", item.Value);

				main.AppendChild(parameter);
			}

			return main;
		}

		/// <summary>
		/// <see cref="GARRALIA.Util.IPersistable.Load"/>.
		/// </summary>
		/// <param name="savedData"></param>
		public void Load(System.Xml.XmlElement savedData)
		{
			foreach (System.Xml.XmlAttribute attr in savedData.Attributes)
			{
				switch (attr.Name)
				{
					case "StoredProcedureName":
						this.StoredProcedureName = attr.Value;
						break;
				}
			}

			// Load replaces any existing parameters rather than adding to them.
			this.Parameters.Clear();

			// This cast assumes every child node is an element; a comment or text node inside the
			// saved element would throw.
			foreach (System.Xml.XmlElement childElement in savedData.ChildNodes)
			{
				switch (childElement.Name)
				{
					case "Parameter":
						// A duplicate parameter name throws here, because SortedList.Add rejects
						// keys that already exist.
						this.Parameters.Add(childElement.GetAttribute("Name"), childElement.GetAttribute("Value"));
						break;
				}
			}
		}
	}
}
