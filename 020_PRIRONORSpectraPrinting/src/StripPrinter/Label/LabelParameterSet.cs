/*
 * Holds label parameter values keyed by ID in a case-sensitive dictionary, which LabelConstructor
 * reads through ContainsParameter and GetParameterValue.
 */
using System.Collections.Generic;

namespace PRIRONOR.Spectra.Printing.StripPrinter.Label {
    public class LabelParameterSet : ILabelParameterSet{
        private readonly Dictionary<string,string> _dictionary; 

        public LabelParameterSet() {
            _dictionary = new Dictionary<string, string>();
        }
        public void AddParameter(string parameterId, string parameterValue) {
            // Throws ArgumentException for an ID that is already present and ArgumentNullException
            // for a null ID.
            _dictionary.Add(parameterId,parameterValue);
        }

        public bool RemoveParameter(string parameterId) {
            return _dictionary.Remove(parameterId);
        }

        public bool ContainsParameter(string parameterId) {
            return _dictionary.ContainsKey(parameterId);
        }

        public string GetParameterValue(string parameterId) {
            // Throws KeyNotFoundException for an unknown ID, which is why ConstructLabel validates
            // first.
            return _dictionary[parameterId];
        }
    }
}
