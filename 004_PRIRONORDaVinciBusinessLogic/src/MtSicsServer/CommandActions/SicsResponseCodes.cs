namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    // The answer codes of MT-SICS under the names the command actions use for them; the values are those of
    // SicsResponseArgument ("A" accepted, "B" more answers follow, "I" not executable now, "L" wrong argument,
    // "ES" syntax error).

    /// <summary>Answer codes of synchronous commands.</summary>
    public static class SynchronousResponse
    {
        public const string A = SicsResponseArgument.Accepted;
        public const string B = SicsResponseArgument.IntermediateResponse;
        public const string I = SicsResponseArgument.CommandNotExecuted;
        public const string L = SicsResponseArgument.ParameterNotAccepted;
        public const string ES = SicsResponseArgument.SyntaxError;
    }

    /// <summary>Answer codes of the XM10xx commands.</summary>
    public static class SicsStatus
    {
        public const string Ack = SicsResponseArgument.Accepted;
        public const string Intermediate = SicsResponseArgument.IntermediateResponse;
        public const string ErrorInvalidCommandArguments = SicsResponseArgument.ParameterNotAccepted;
    }

    /// <summary>Answer codes of the XM10xx/XM11xx commands.</summary>
    public static class SicsCommandResult
    {
        public const string Accepted = SicsResponseArgument.Accepted;
        public const string Invalid = SicsResponseArgument.ParameterNotAccepted;
        public const string InvalidContext = SicsResponseArgument.CommandNotExecuted;
    }

    /// <summary>Answer codes of the M settings commands.</summary>
    public static class SicsRespondCode
    {
        public const string Ok = SicsResponseArgument.Accepted;
        public const string Parametererror = SicsResponseArgument.ParameterNotAccepted;
        public const string Interfaceerror = SicsResponseArgument.CommandNotExecuted;
    }

    /// <summary>Answer codes of the I commands.</summary>
    public static class SicsErrorCodes
    {
        public const string Ok = SicsResponseArgument.Accepted;
        public const string ParameterNotAccepted = SicsResponseArgument.ParameterNotAccepted;
    }

    /// <summary>Answer codes of the XU commands.</summary>
    public static class Responses
    {
        public const string Ok = SicsResponseArgument.Accepted;
        public const string Illegal = SicsResponseArgument.ParameterNotAccepted;
    }
}

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// MT-SICS command levels of the commands, by the kind of command (the level the I0 command list reports).
    /// </summary>
    public static class SicsCommandType
    {
        /// <summary>Adjustment actions with the standard A/I/L answers (C commands are level 2).</summary>
        public const short ActionWithStandardResponse = 2;

        /// <summary>Settings set with a parameter (M commands are level 2).</summary>
        public const short SetWithParameterAndTrigger = 2;
    }
}

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// MT-SICS command levels of the test commands.
    /// </summary>
    public static class SicsSupportedOperations
    {
        /// <summary>Test commands that only execute (TST commands are level 2, like the C and M commands).</summary>
        public const short Execute = 2;
    }
}
