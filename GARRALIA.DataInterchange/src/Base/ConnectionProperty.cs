using System;
using System.Collections.Generic;
using System.Linq;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Describes a property that should be passed to a connection string for a 
	/// database connection.
	/// </summary>
	public class ConnectionProperty
	{
		/// <summary>
		/// Create a new <see cref="ConnectionProperty"/> instance.
		/// </summary>
		public ConnectionProperty() { }
		/// <summary>
		/// Create a new <see cref="ConnectionProperty"/> instance.
		/// </summary>
		/// <param name="name">The human-readable name of the property.</param>
		public ConnectionProperty(string name)
		{
			this.Name = name;
		}
		/// <summary>
		/// Create a new <see cref="ConnectionProperty"/> instance.
		/// </summary>
		/// <param name="name">The human-readable name of the property.</param>
		/// <param name="isFileName">If <c>True</c>, this property will be presented with additional
		/// tools for browsing the file system.</param>
		public ConnectionProperty(string name, bool isFileName)
		{
			// Name and flags are set directly; Value and DefaultValue stay null with this
			// overload.
			this.Name = name;
			this.IsFileName = isFileName;
		}
		/// <summary>
		/// Create a new <see cref="ConnectionProperty"/> instance.
		/// </summary>
		/// <param name="name">The human-readable name of the property.</param>
		/// <param name="isFileName">If <c>True</c>, this property will be presented with additional
		/// tools for browsing the file system.</param>
		/// <param name="isPassword">If <c>True</c>, this property will be masked when displayed.</param>
		public ConnectionProperty(string name, bool isFileName, bool isPassword)
		{
			this.Name = name;
			this.IsFileName = isFileName;
			this.IsPassword = isPassword;
		}
		/// <summary>
		/// Create a new <see cref="ConnectionProperty"/> instance.
		/// </summary>
		/// <param name="name">The human-readable name of the property.</param>
		/// <param name="isFileName">If <c>True</c>, this property will be presented with additional
		/// tools for browsing the file system.</param>
		/// <param name="isPassword">If <c>True</c>, this property will be masked when displayed.</param>
		/// <param name="isDirectory">If <c>True</c>, the file system browser be restricted to
		/// directories.  This value will be ignored if <paramref name="isFileName"/> is <c>False</c>.</param>
		public ConnectionProperty(string name, bool isFileName, bool isPassword, bool isDirectory)
		{
			this.Name = name;
			this.IsFileName = isFileName;
			this.IsPassword = isPassword;
			this.IsDirectory = isDirectory;
		}
		/// <summary>
		/// Create a new <see cref="ConnectionProperty"/> instance.
		/// </summary>
		/// <param name="name">The human-readable name of the property.</param>
		/// <param name="defaultValue">The default value that will be used for the property.</param>
		public ConnectionProperty(string name, string defaultValue)
		{
			// IsFileName, IsPassword and IsDirectory all stay false with this overload.
			this.Name = name;
			this.DefaultValue = defaultValue;
		}
		/// <summary>
		/// The name of the property.
		/// </summary>
		public string Name;
		/// <summary>
		/// The value of the property.
		/// </summary>
		public string Value;
		/// <summary>
		/// The value of the property will be initialized to this value when the
		/// connection property is first requested.
		/// </summary>
		public string DefaultValue;
		/// <summary>
		/// If this is <c>True</c>, the property will be treated as a file name
		/// by the UI, so the file browse dialogs will be appropriate to the
		/// situation.
		/// </summary>
		public bool IsFileName;
		/// <summary>
		/// If this is <c>True</c>, the property will be treated as a directory name
		/// by the UI, so the file browse dialogs will be appropriate to the
		/// situation.
		/// This parameter is ignored if <see cref="IsFileName"/> is <c>False</c>.
		/// </summary>
		public bool IsDirectory;
		/// <summary>
		/// If this is <c>True</c>, the property must have a value other than an empty
		/// string or the database is not <c>Valid</c>.
		/// </summary>
		public bool IsRequired;
		/// <summary>
		/// If this is <c>True</c>, the UI will draw this string masked rather than
		/// showing its true value.
		/// </summary>
		public bool IsPassword;
		/// <summary>
		/// The name of the provider for which this property applies.  Properties
		/// with empty provider strings apply to all available providers.
		/// </summary>
		public string Provider;
		/// <summary>
		/// This event is fired when the UI needs to know possible values for
		/// this property.
		/// </summary>
		public event GetEnumerableValuesEventHandler EnumerableValuesRequested;
		/// <summary>
		/// If this is <c>True</c>, this property have a defined list of potential values
		/// and call <see cref="GetEnumerableValues"/> to get the list.
		/// </summary>
		public bool IsEnumerable
		{
			get
			{
				// The property counts as enumerable exactly when at least one handler is attached,
				// so subscribing is what turns a plain text property into a list of choices.
				return (this.EnumerableValuesRequested != null);
			}
		}
		/// <summary>
		/// Get the list of all options for this property; may throw an exception if
		/// there are no options or if the options could not be inferred from
		/// connection information.
		/// </summary>
		/// <param name="connectionString">The value of other properties and any relevant
		/// database user information, in the form of a connection string (i.e. <c>"X=Y;Z=W"</c>.</param>
		/// <returns>The list of possible values for this property.</returns>
		public List<string> GetEnumerableValues(string connectionString)
		{
			// With no handler attached this throws rather than returning an empty list, so callers
			// should check IsEnumerable first.
			if (this.EnumerableValuesRequested == null)
			{
				throw new NotImplementedException("Could not get enumerable list.");
			}
			// When several handlers are attached, only the list returned by the last one is used.
			return EnumerableValuesRequested(this, connectionString);
		}
		/// <summary>
		/// Method used for listening to requests for possible property values.
		/// </summary>
		/// <param name="ths">The connection property for which values are being requested.</param>
		/// <param name="connectionString">The value of other properties and any relevant
		/// database user information, in the form of a connection string (i.e. <c>"X=Y;Z=W"</c>.</param>
		/// <returns></returns>
		public delegate List<string> GetEnumerableValuesEventHandler(ConnectionProperty ths, string connectionString);

	}
}
