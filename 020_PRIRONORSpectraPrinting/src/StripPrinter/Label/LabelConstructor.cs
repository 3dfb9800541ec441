/*
 * Fills a label template by replacing each {name} placeholder, where name is word characters and
 * dots, with its value from a parameter set. ValidateLabel checks that every placeholder has a
 * parameter, and ConstructLabel requires that check to pass before it substitutes.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace PRIRONOR.Spectra.Printing.StripPrinter.Label {
    public static class LabelConstructor {
        public static bool ValidateLabel(string template, ILabelParameterSet parameters) {
            // An empty template is rejected with the same ArgumentNullException as a null one.
            if(string.IsNullOrEmpty(template)) {
                throw new ArgumentNullException("template");
            }
            if(parameters == null) {
                throw new ArgumentNullException("parameters");
            }

            MatchCollection matches = Regex.Matches(template, @"\{[\w\.]+\}");
            return matches.Cast<Match>()
                .Select(templateParam => templateParam.Value.Substring(1, templateParam.Value.Length-2))
                .All(parameters.ContainsParameter);  
        }

        public static string ConstructLabel(string template, ILabelParameterSet parameters) {
            if(string.IsNullOrEmpty(template)) {
                throw new ArgumentNullException("template");
            }
            if(parameters == null) {
                throw new ArgumentNullException("parameters");
            }

            if(!ValidateLabel(template, parameters)) {
                throw new ArgumentException("Not all parameters in the template are provided in parameters");
            }

            MatchCollection matches = Regex.Matches(template, @"\{[\w\.]+\}");
            foreach (Match match in matches) {
                string templateParam = match.Value;
                string paramSql = templateParam.Substring(1, templateParam.Length-2);
                string value = parameters.GetParameterValue(paramSql);
                // Replace swaps every occurrence, so for "{a}-{a}" the first match fills both and
                // the second match changes nothing.
                template = template.Replace(templateParam, value);
            }
            return template;
        }
    }
}
