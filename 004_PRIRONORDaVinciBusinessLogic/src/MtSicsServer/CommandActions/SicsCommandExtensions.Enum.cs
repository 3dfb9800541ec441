using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public static partial class SicsCommandExtensions
    {
        /// <summary>
        /// Reads the argument at a zero-based index as the number of a member of <typeparamref name="TEnum"/>;
        /// a number that names no member fails, as does text.
        /// </summary>
        public static bool TryGetEnumArgument<TEnum>(this SicsCommand command, int index, out TEnum value)
            where TEnum : struct
        {
            value = default(TEnum);
            int number;
            if (!command.TryGetIntArgument(index, out number))
            {
                return false;
            }

            var underlying = Convert.ChangeType(number, Enum.GetUnderlyingType(typeof(TEnum)), CultureInfo.InvariantCulture);
            if (!Enum.IsDefined(typeof(TEnum), underlying))
            {
                return false;
            }

            value = (TEnum)Enum.ToObject(typeof(TEnum), number);
            return true;
        }
    }
}
