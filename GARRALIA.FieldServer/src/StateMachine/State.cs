/*
 * Defines a workflow state identified by its name, whose extra settings (whether owners can edit,
 * and for which workflows) are stored as one JSON string for persistence. The string and its
 * parsed object sit in two fields, and only one is live at a time. Reading any setting parses the
 * string once and drops it, while StateConfig re-serializes the parsed object when one exists.
 * Equality, hashing through StateComparer and ordering all use Name alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.StateMachine
{
    [DataContract]
    public class State : IComparable
    {
        private StateAdditionalConfig _deserializedConfig;
        private string _serializedConfig;

        /// <summary>
        /// Writing this property forces the config to be parsed from a null string. A new State
        /// therefore already holds a default config, and StateConfig returns its JSON rather than
        /// null.
        /// </summary>
        public State()
        {
            WorkflowsWithOwnerCanEdit = new List<string>();
        }

        [DataMember]
        public Guid? Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        public bool OwnerCanEdit
        {
            get
            {
                return DeserializedConfig.OwnerCanEdit;
            }
            set
            {
                DeserializedConfig.OwnerCanEdit = value;
            }
        }

        public List<string> WorkflowsWithOwnerCanEdit
        {
            get
            {
                return DeserializedConfig.WorkflowsWithOwnerCanEdit;
            }
            set
            {
                DeserializedConfig.WorkflowsWithOwnerCanEdit = value;
            }

        }

        /// <summary>
        /// Every setting accessor goes through here. The string is discarded after parsing, so
        /// StateConfig serializes the object with any later changes.
        /// </summary>
        private StateAdditionalConfig DeserializedConfig
        {
            get
            {
                if (_deserializedConfig == null)
                {
                    _deserializedConfig = DeserializeConfig(_serializedConfig);
                }

                _serializedConfig = null;

                return _deserializedConfig;
            }
            set
            {
                if (_serializedConfig != null)
                {
                    _serializedConfig = null;
                }

                _deserializedConfig = value;
            }
        }

        [DataMember]
        public string StateConfig
        {
            get
            {
                if (_deserializedConfig != null)
                {
                    return SerializeConfig(_deserializedConfig);
                }
                return _serializedConfig;
            }
            // Assigning a new string drops the parsed object, so the next setting read parses this
            // value afresh.
            set
            {
                _serializedConfig = value;
                _deserializedConfig = null;
            }
        }

        private class StateAdditionalConfig
        {
            public bool OwnerCanEdit { get; set; }
            public List<string> WorkflowsWithOwnerCanEdit { get; set; }
        }

        private static string SerializeConfig(StateAdditionalConfig config)
        {
            var ser = new JavaScriptSerializer();
            return ser.Serialize(config);
        }

        /// <summary>
        /// Blank input yields a default with OwnerCanEdit false and an empty list. A null result or
        /// a missing list is also replaced, so WorkflowsWithOwnerCanEdit is non-null right after
        /// parsing.
        /// </summary>
        private static StateAdditionalConfig DeserializeConfig(string persistedInfo)
        {
            if (string.IsNullOrWhiteSpace(persistedInfo))
            {
                return new StateAdditionalConfig { WorkflowsWithOwnerCanEdit = new List<string>() };
            }
            var ser = new JavaScriptSerializer();
            var config = ser.Deserialize<StateAdditionalConfig>(persistedInfo) ?? new StateAdditionalConfig();
            if (config.WorkflowsWithOwnerCanEdit == null)
            {
                config.WorkflowsWithOwnerCanEdit = new List<string>();
            }
            return config;

        }

        public bool OwnerCanEditForWorkflow(Workflow workflow)
        {
            if (workflow == null)
            {
                return false;
            }
            // Compares the workflow's name with each stored name, ignoring case under the current
            // culture, so "Inspection" matches a stored "INSPECTION".
            var matchfound = WorkflowsWithOwnerCanEdit.Any(wf => wf.Equals(workflow.Name, StringComparison.CurrentCultureIgnoreCase));

            return matchfound;
        }

        public override string ToString()
        {
            return Name;
        }

        #region Equality and Comparability
        public bool Equals(string other)
        {
            return Name == other;
        }

        public bool Equals(State other)
        {
            return Name == other.Name;
        }

        public override bool Equals(Object obj)
        {
            if (!(obj is State))
                return false;

            State o = (State)obj;
            return Equals(o);
        }

        public static IEqualityComparer<State> Comparer
        {
            get
            {
                return new StateComparer();
            }
        }

        /// <summary>
        /// Orders states by a culture-sensitive comparison of their names. Anything that is not a
        /// State, including null, throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            State s = obj as State;
            if (s == null)
            {
                throw new ArgumentException();
            }

            return this.Name.CompareTo(s.Name);
        }
        #endregion
    }

    /// <summary>
    /// Compares and hashes on Name only, matching State.Equals, so states with the same name
    /// collapse to one entry in sets or dictionaries built with State.Comparer.
    /// </summary>
    internal class StateComparer : IEqualityComparer<State>
    {
        public bool Equals(State x, State y)
        {
            return x.Name == y.Name;
        }

        public int GetHashCode(State obj)
        {
            return obj.Name.GetHashCode();
        }
    }
}
