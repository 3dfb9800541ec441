using System;
using System.Text;

namespace PRIRONOR.Spectra.BaseFramework.Exceptions {
    
    /// <summary>
    /// Extending exceptions.
    /// </summary>
    public static class ExceptionExtensions {
        
        /// <summary>
        /// Gets the full message of the exception including inner exceptions.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>A message string containing the full exception message.</returns>
        public static string GetFullMessage(this Exception exception) {
            if (exception == null) {
                // Returns a placeholder instead of throwing, so it can be used in catch blocks and
                // logging.
                return "<null> exception";
            }

            string name = exception.GetType().Name;

            // 2000 is only the starting capacity. Longer chains grow the builder.
            var builder = new StringBuilder(name, 2000);

            // Skips the message when it equals the type name, which avoids output like "X: X".
            if (name != exception.Message) {
                builder.Append(": ");
                builder.Append(exception.Message);
            }

            // Follows InnerException only, one exception per line. Example:
            // "InvalidOperationException: outer", then "--- Inner ArgumentException: bad".
            while (true) {
                exception = exception.InnerException;

                if (exception == null) {
                    break;
                }

                builder.AppendLine();

                name = exception.GetType().Name;

                builder.Append("--- Inner ");
                builder.Append(name);

                if (name != exception.Message) {
                    builder.Append(": ");
                    builder.Append(exception.Message);
                }
            }

            return builder.ToString();
        }
    }
}
