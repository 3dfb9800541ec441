namespace PRIRONOR.Sequoia.Validation
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Condition checks that throw the exception type given as type argument, with the given message.
    /// </summary>
    public static class Validate
    {
        public static void IsNotNull<TException>(object value, string message)
            where TException : Exception
        {
            if (value == null)
            {
                throw Create<TException>(message);
            }
        }

        public static void IsTrue<TException>(bool condition, string format, params object[] args)
            where TException : Exception
        {
            if (!condition)
            {
                throw Create<TException>(string.Format(CultureInfo.InvariantCulture, format, args));
            }
        }

        private static TException Create<TException>(string message)
            where TException : Exception
        {
            // The (message, inner) constructor is taken first: for ArgumentNullException the one-string constructor means the parameter name.
            var withInner = typeof(TException).GetConstructor(new[] { typeof(string), typeof(Exception) });
            if (withInner != null)
            {
                return (TException)withInner.Invoke(new object[] { message, null });
            }

            return (TException)Activator.CreateInstance(typeof(TException), message);
        }
    }
}
