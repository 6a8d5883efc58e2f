using System.Collections.Generic;

namespace GARRALIA.Util.Validation {
    /// <summary>
    /// contains a list of ValidationStepResult objects
    /// </summary>
    public class ValidationResult {
        /// <summary>
        /// Step results are kept in insertion order, and duplicates are kept.
        /// </summary>
        private List<ValidationStepResult> _validationStepResults = new List<ValidationStepResult>();

        /// <summary>
        /// Creates a ValidationResult
        /// </summary>
        public ValidationResult() { }

        /// <summary>
        /// Creates a copy of another ValidationResult
        /// </summary>
        /// <param name="_validationResults"></param>
        public ValidationResult(ValidationResult _validationResults) {
            // Copies the list but not the steps: both results share the same ValidationStepResult
            // objects, so changing Class or Message shows in both.
            _validationStepResults = new List<ValidationStepResult>(_validationResults._validationStepResults);
        }

        /// <summary>
        /// Indicates whether or not a validation test has failed (ie, at least one step result is of type error)
        /// </summary>
        public bool ValidationFailed {
            // Only errors fail validation. Warnings and information alone, or an empty list, count
            // as succeeded.
            get {
                foreach (ValidationStepResult step in _validationStepResults) {
                    if (step.Class == ValidationStepResult.StepClass.Error) {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Adds the validation results of a child object
        /// </summary>
        /// <param name="result"></param>
        public void AddChild(ValidationResult result) {
            // Appends the child's current steps, shared rather than copied. The child is not
            // linked, so steps it gains later are not seen here.
            _validationStepResults.AddRange(result._validationStepResults);
        }

        /// <summary>
        /// Contains a list of ValidationStepResult objects
        /// </summary>
        public List<ValidationStepResult> ValidationStepResults {
            // Returns the live list, so adding or removing through it changes the counts and
            // ValidationFailed directly.
            get {
                return _validationStepResults;
            }
        }

        /// <summary>
        /// Adds an error ValidationStepResult to the list.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="property"></param>
        /// <param name="sender"></param>
        public void AddFailedMessage(string message, string property, object sender) {
            _validationStepResults.Add(new ValidationStepResult(ValidationStepResult.StepClass.Error, message, property, sender));
        }

        /// <summary>
        /// Adds a warning ValidationStepResult to the list.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="property"></param>
        /// <param name="sender"></param>
        public void AddWarning(string message, string property, object sender) {
            _validationStepResults.Add(new ValidationStepResult(ValidationStepResult.StepClass.Warning, message, property, sender));
        }

        /// <summary>
        /// Adds an informational ValidationStepResult to the list.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="property"></param>
        /// <param name="sender"></param>
        public void AddInformation(string message, string property, object sender) {
            _validationStepResults.Add(new ValidationStepResult(ValidationStepResult.StepClass.Information, message, property, sender));
        }

        /// <summary>
        /// The number of errors in the validation results
        /// </summary>
        public int NumErrors {
            // Recounted on every access by scanning all steps.
            get {
                int errors = 0;
                foreach (ValidationStepResult step in _validationStepResults) {
                    if (step.Class == ValidationStepResult.StepClass.Error) {
                        errors++;
                    }
                }
                return errors;
            }
        }

        /// <summary>
        /// The number of warnings in the validation results
        /// </summary>
        public int NumWarnings {
            get {
                int warnings = 0;
                foreach (ValidationStepResult step in _validationStepResults) {
                    if (step.Class == ValidationStepResult.StepClass.Warning) {
                        warnings++;
                    }
                }
                return warnings;
            }
        }

        /// <summary>
        /// The number of informational messages in the validation results
        /// </summary>
        public int NumInformation {
            get {
                int inform = 0;
                foreach (ValidationStepResult step in _validationStepResults) {
                    if (step.Class == ValidationStepResult.StepClass.Information) {
                        inform++;
                    }
                }
                return inform;
            }
        }

        /// <summary>
        /// The status line comes first, then one line per step, each ending in "\n".
        /// </summary>
        public override string ToString() {
            string ret = "Validation Results:\n";
            ret += "Validation Status: " + (ValidationFailed ? "failed" : "succeeded") + "\n";
            foreach (ValidationStepResult step in _validationStepResults) {
                ret += step.ToString() + "\n";
            }
            return ret;
        }
    }
}
