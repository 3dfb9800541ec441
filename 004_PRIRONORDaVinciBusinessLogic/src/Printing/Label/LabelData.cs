/*
 * Base of a chain of label data sources. Each subclass answers the fields it knows and calls the
 * base methods. These handle fields whose enum member carries a marker attribute (empty, print
 * date/time, current user, label counter) and otherwise forward to the parent data. An instance
 * without a parent ends the chain, and there an unhandled field throws
 * ArgumentOutOfRangeException. Markers are tested in a fixed order, so a field carrying several of
 * them is handled by the first one that matches.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WeighingAccessories.ISignet400;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    public class LabelData<TLabelFieldId> : ILabelData<TLabelFieldId> where TLabelFieldId : struct, IConvertible
    {
        #region Constructors/Destructor

        /// <summary>
        /// A parent is mandatory here. The parameterless constructor leaves it null, which makes
        /// that instance the end of the chain.
        /// </summary>
        public LabelData(ILabelData<TLabelFieldId> parentData)
        {
            _parentData = parentData.ThrowIfNull("parentData");
        }

        public LabelData()
        {
            
        }

        #endregion

        #region Fields

        /// <summary>
        /// Shared placeholder printed by every subclass when a value is missing.
        /// </summary>
        protected const string NoValueAvailable = "---";

        private readonly ILabelData<TLabelFieldId> _parentData;

        #endregion

        #region ILabelData Members

        public virtual string GetFieldValue(TLabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            // printVariables is required for every field, including those that never read it.
            printVariables.ThrowIfNull("printVariables");

            var attributes = textFieldId.GetEnumFieldAttributes<TLabelFieldId, Attribute>();
            // The empty marker is tested first, so it outranks every other marker. Such a field
            // yields an empty value and an empty caption.
            if (attributes.OfType<EmptyLabelFieldAttribute>().Any())
            {
                return string.Empty;
            }
            var hasPrintDateTimeLabelFieldAttribute = attributes.OfType<PrintDateTimeLabelFieldAttribute>().Any();
            if (hasPrintDateTimeLabelFieldAttribute)
            {
                // The time printed is the moment this method runs. An Asian balance date format is
                // swapped for the western format.
                if(Settings.SystemSettings.Balance.IsDateFormatAsian())
                {
                    var westernDateFormat = Settings.SystemSettings.Balance.GetWesternDateFormat();
                    return DateTime.Now.ToDateTimeString(false, westernDateFormat);
                }
                return DateTime.Now.ToDateTimeString(false, Settings.SystemSettings.Balance.DateFormat);
            }
            var hasCurrentUserLabelFieldAttribute = attributes.OfType<CurrentUserLabelFieldAttribute>().Any();
            if (hasCurrentUserLabelFieldAttribute)
            {
                // The user is read from the application obtained through the service locator. A
                // missing user or an empty name prints the placeholder.
                var serviceLocator = ServiceLocator.Default;
                var app = serviceLocator.GetInstance<IDaVinciApplication>();
                IUser user = app.GuiUser;
                if (user == null || string.IsNullOrEmpty(user.Name))
                {
                    return NoValueAvailable;
                }
                return user.Name;
            }
            var hasLabelCounterLabelFieldAttribute = attributes.OfType<LabelCounterLabelFieldAttribute>().Any();
            if (hasLabelCounterLabelFieldAttribute)
            {
                // The counter text is taken as given from the print variables, so numbering is
                // controlled by the caller.
                return printVariables.LabelCounterValue;
            }
            if (_parentData == null)
            {
                string message = GetTextFieldIdNotSupportedMessage(textFieldId);
                throw new ArgumentOutOfRangeException("textFieldId", message);
            }
            return _parentData.GetFieldValue(textFieldId, printVariables);
        }

        /// <summary>
        /// Marked fields use their translated enum name as the caption. Other fields go to the
        /// parent, and without a parent the call throws the same exception as GetFieldValue.
        /// </summary>
        public virtual string GetFieldLabel(TLabelFieldId textFieldId)
        {
            var attributes = textFieldId.GetEnumFieldAttributes<TLabelFieldId, Attribute>();
            if (attributes.OfType<EmptyLabelFieldAttribute>().Any())
            {
                return string.Empty;
            }
            
            var hasPrintDateTimeLabelFieldAttribute = attributes.OfType<PrintDateTimeLabelFieldAttribute>().Any();
            if (hasPrintDateTimeLabelFieldAttribute)
            {
                return textFieldId.TranslateLabelPrintoutEnum();
            }
            var hasCurrentUserLabelFieldAttribute = attributes.OfType<CurrentUserLabelFieldAttribute>().Any();
            if (hasCurrentUserLabelFieldAttribute)
            {
                return textFieldId.TranslateLabelPrintoutEnum();
            }
            var hasLabelCounterLabelFieldAttribute = attributes.OfType<LabelCounterLabelFieldAttribute>().Any();
            if (hasLabelCounterLabelFieldAttribute)
            {
                return textFieldId.TranslateLabelPrintoutEnum();
            }

            if (_parentData == null)
            {
                string message = GetTextFieldIdNotSupportedMessage(textFieldId);
                throw new ArgumentOutOfRangeException("textFieldId", message);
            }
            return _parentData.GetFieldLabel(textFieldId);
        }

        #endregion

        #region Methods

        private string GetTextFieldIdNotSupportedMessage(TLabelFieldId textFieldId)
        {
            // GetType() gives the runtime subclass. For example, LabelFieldId.Weight reaching a
            // WeighingTaskLabelData gives "LabelFieldId.Weight is not supported by
            // PRIRONOR.DaVinci.BusinessLogic.Methods.WeighingTaskLabelData.".
            return "{0}.{1} is not supported by {2}.".FormatInvariant(textFieldId.GetType().Name, textFieldId, GetType().FullName);
        }

        #endregion
    }
}
