/*
 * Holds the state machine's settings: storage provider name, provider parameters as key/value
 * pairs, automatic-transition interval, concurrency limit and default batch-transition state.
 * Instances are loaded from and saved to XML files through XmlSerializer. The provider parameters
 * can also be flattened into a dictionary.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.IO;
using System.ComponentModel.DataAnnotations;
using GARRALIA.Util;

namespace GARRALIA.FieldServer
{
    [DataContract(Namespace = "http://services.example")]
    public class StateMachineConfiguration
    {
        public enum ProviderType
        {
            Internal,
            SqlServer,
            Oracle
        }

        /// <summary>
        /// XmlSerializer runs this constructor when loading, so a file that omits these elements
        /// still gets an empty default batch state and a limit of one.
        /// </summary>
        public StateMachineConfiguration()
        {
            DefaultBatchTransition = "";
            MaxConcurrentAutoTransitions = 1;
        }

        /// <summary>
        /// The evaluation interval is 60 * 5 = 300 seconds, the unit named in its display
        /// attribute.
        /// </summary>
        public static StateMachineConfiguration CreateDefault()
        {
            StateMachineConfiguration defaultInstance = new StateMachineConfiguration()
            {
                StorageProviderName = "AdoNet",
                ConfigurationAttributes = new List<StringKeyValuePair>(),
                AutomaticTransitionEvaluationInterval = 60 * 5,
                MaxConcurrentAutoTransitions = 1
            };

            return defaultInstance;
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the same ConfigurationAttributes list as
        /// the original.
        /// </summary>
        public StateMachineConfiguration Clone()
        {
            return (StateMachineConfiguration)this.MemberwiseClone();
        }

        public static StateMachineConfiguration Open(string filename)
        {
            // Open file and deserialize its contents into a config object
            if (!File.Exists(filename))
            {
                throw new System.IO.FileNotFoundException("Could not find file.", filename);
            }

            XmlSerializer serializer = new XmlSerializer(typeof(StateMachineConfiguration));
            StateMachineConfiguration config = null;
            using (FileStream fs = File.OpenRead(filename))
            {
                config = serializer.Deserialize(fs) as StateMachineConfiguration;
            }

            return config;
        }

        public void Save(string filename)
        {
            // Creates the target directory first when the path names one that does not exist.
            // File.Create then replaces any existing file.
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(filename)) && !Directory.Exists(Path.GetDirectoryName(filename)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filename));
            }

            XmlSerializer serializer = new XmlSerializer(typeof(StateMachineConfiguration));
            using (FileStream fs = File.Create(filename))
            {
                serializer.Serialize(fs, this);
            }
        }

        [Display(Name = "State Machine Storage Provider Name")]
        [DataMember]
        public string StorageProviderName { get; set; }

        [DataMember]
        [Display(Name = "State Machine Storage Provider Configuration Parameters")]
        public List<StringKeyValuePair> ConfigurationAttributes { get; set; }

        /// <summary>
        /// A null attribute list gives an empty dictionary. A key that appears twice makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, string> GetConfigurationDictionary()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            
            if (ConfigurationAttributes != null)
            {
                foreach (var item in ConfigurationAttributes)
                {
                    ret.Add(item.Key, item.Value);
                }
            }

            return ret;
        }

        [Display(Name = "State Machine Automatic Transition Evaluation Interval (seconds)")]
        [DataMember]
        public int AutomaticTransitionEvaluationInterval { get; set; }

        [DataMember]
        [Display(Name = "Max number of concurrent features to process")]
        public int MaxConcurrentAutoTransitions { get; set; }

        [DataMember]
        [Display(Name = "Default State for Batch Transitions")]
        public string DefaultBatchTransition { get; set; }
    }
}
