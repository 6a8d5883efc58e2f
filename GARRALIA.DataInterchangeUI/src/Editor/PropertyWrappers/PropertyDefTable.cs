/*
 * Keeps runtime property values in a Hashtable keyed by property name, reading and storing them in
 * the get and set hooks before the base wrapper's handling. A name that was never set reads as
 * null.
 */
using System.Collections;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
    internal class PropertyDefTable : RuntimePropertyWrapper
    {
        private Hashtable propValues;
        public PropertyDefTable()
            : base()
        {
            propValues = new Hashtable();
        }

        public object this[string key]
        {
            get
            {
                return propValues[key];
            }
            set
            {
                propValues[key] = value;
            }
        }


        protected override void OnGetValue(PropertyDefEventArgs e)
        {
            e.Value = propValues[e.Property.Name];

            base.OnGetValue(e);
        }

        protected override void OnSetValue(PropertyDefEventArgs e)
        {
            // Stored before calling base, so the base handling runs after the table already holds
            // the new value.
            propValues[e.Property.Name] = e.Value;

            base.OnSetValue(e);
        }
    }
}
