/*
 * Holds one validation finding: its severity, message, the property name and the object it
 * concerns. ObjectDescription asks subscribers to GetDescriptionForObject for display text and
 * otherwise falls back to the object's own text and type. Image loads an embedded bitmap chosen by
 * severity, and ToString gives a one-line summary.
 */
using System;
using System.Drawing;

namespace GARRALIA.Util.Validation {
    /// <summary>
    /// Contains the type and details of a type validation issue. Value can be one of warning, error, or information.
    /// </summary>
    public class ValidationStepResult {
        /// <summary>
        /// Handlers receive the finding's object and return text for it; null or empty means no
        /// custom description.
        /// </summary>
        public delegate string GetDescriptionForObjectEventHandler(object obj);

        /// <summary>
        /// Warning is the first member, so default(StepClass) is Warning.
        /// </summary>
        public enum StepClass {
            Warning,
            Error,
            Information
        }

        private StepClass _class;
        private string _message;
        private readonly string _propertyName;
        private readonly object _object;
        public event GetDescriptionForObjectEventHandler GetDescriptionForObject;

        /// <summary>
        /// Severity and message can be changed later through their properties; property name and
        /// object are fixed here.
        /// </summary>
        public ValidationStepResult(StepClass errClass, string message, string propertyName, object sender) {
            _class = errClass;
            _message = message;
            _propertyName = propertyName;
            _object = sender;
        }

        public StepClass Class {
            get {
                return _class;
            }
            set {
                _class = value;
            }
        }

        public string Message {
            get {
                return _message;
            }
            set {
                _message = value;
            }
        }

        public string PropertyName {
            get {
                return _propertyName;
            }
        }

        public object Object {
            get {
                return _object;
            }
        }

        public string ObjectDescription {
            get {
                string description = null;
                // With several subscribers, the multicast call returns the last handler's result.
                if (GetDescriptionForObject != null) {
                    // try and get the field description from a custom function
                    description = GetDescriptionForObject(_object);
                }

                // fallback option
                if (!String.IsNullOrEmpty(description)) {
                    return description;
                } else {
                    // For an int object 42 this yields "42 (System.Int32)"; a null object makes
                    // this line throw.
                    string returnMessage = _object.ToString() + " (" + _object.GetType().ToString() + ")";
                    return returnMessage;
                }

            }
        }

        public Bitmap Image {
            get {
                System.IO.Stream iconstream;
                // A new Bitmap is created on every read, so the caller owns each returned image.
                switch (_class) {
                    case StepClass.Error:
                        iconstream = this.GetType().Assembly.GetManifestResourceStream("GARRALIA.Util.Icons.Error.bmp");
                        break;
                    case StepClass.Information:
                        iconstream = this.GetType().Assembly.GetManifestResourceStream("GARRALIA.Util.Icons.Info.bmp");
                        break;
                    case StepClass.Warning:
                        iconstream = this.GetType().Assembly.GetManifestResourceStream("GARRALIA.Util.Icons.Warning.bmp");
                        break;
                    default:
                        // Reached only for values cast into StepClass outside its three named
                        // members.
                        return null;
                }

                // If the named resource is not embedded, the stream is null and the Bitmap
                // constructor throws.
                Bitmap icon = new Bitmap(iconstream);
                return icon;
            }
        }

        public override string ToString() {
            // An error with message "Required", object "x" and property "Name" prints "Error
            // Required | Object: x | Property: Name".
            return string.Format("{0} {1} | Object: {2} | Property: {3}",
                    /*0*/ Enum.GetName(typeof(StepClass), _class),
                    /*1*/ _message,
                    /*2*/ _object,
                    /*3*/ _propertyName);
        }
    }
}
