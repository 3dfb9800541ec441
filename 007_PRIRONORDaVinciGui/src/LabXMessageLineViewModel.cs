using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Class that provides a view model for a line of a LabXMessage.
    /// </summary>
    public class LabXMessageLineViewModel : NotifyPropertyChangedBase
    {
        #region Static Members

        private static readonly Color DefaultTextColor;
        private const char MessageLineSeparator1 = '\r';
        private const char MessageLineSeparator2 = '\n';
        private const char MessagePartSeparator = '\t';

        private static readonly ITypeDescriptor<LabXMessageLineViewModel> TypeDescriptor;

        #endregion

        #region Constructor

        static LabXMessageLineViewModel()
        {
            DefaultTextColor = LabXSpectraColor.Foreground.DefaultDarkBlue;

            TypeDescriptor = GetTypeDescriptor<LabXMessageLineViewModel>();

            TypeDescriptor.MapProperty(
                "HasMultipleColumns",
                model => model.HasMultipleColumns);
            TypeDescriptor.MapProperty(
                "UseThreeColumnLayout",
                model => model.UseThreeColumnLayout);
            TypeDescriptor.MapProperty(
                "MessageColumn1",
                model => model.MessageColumn1);
            TypeDescriptor.MapProperty(
                "MessageColumn2",
                model => model.MessageColumn2);
            TypeDescriptor.MapProperty(
                "MessageColumn3",
                model => model.MessageColumn3);
            TypeDescriptor.MapProperty(
                "IsLastLine",
                model => model.IsLastLine);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates an enumerable set of message line view models from a LabXMessage.
        /// </summary>
        /// <param name="labXMessage">The message.</param>
        /// <returns>An enumerable set of message line view models.</returns>
        public static IEnumerable<LabXMessageLineViewModel> CreateFromLabXMessage(string labXMessage)
        {
            return CreateFromLabXMessage(labXMessage, DefaultTextColor);
        }

        /// <summary>
        /// Creates an enumerable set of message line view models from a LabXMessage with a specific text color.
        /// </summary>
        /// <param name="labXMessage">The message.</param>
        /// <param name="textColor">Color of the text.</param>
        /// <returns>An enumerable set of message line view models.</returns>
        public static IEnumerable<LabXMessageLineViewModel> CreateFromLabXMessage(string labXMessage, Color textColor)
        {
            // A null or empty message yields no lines at all, not a single empty line.
            if (string.IsNullOrEmpty(labXMessage))
            {
                yield break;
            }
            // the labXMessage is sometimes sent with the '\r''\n'-string and sometimes the '\n' (without '\r').
            labXMessage = labXMessage.Replace("\r\n", DaVinciStringHelper.ToString('\n'));

            // For example, "a\r\nb\nc" splits into "a", "b" and "c", and a trailing break adds one
            // empty final line.
            foreach (string messageLine in labXMessage.Split(MessageLineSeparator1, MessageLineSeparator2))
            {
                yield return CreateViewModel(messageLine, textColor);
            }
        }

        /// <summary>
        /// Creates a view model from a message line.
        /// </summary>
        /// <param name="labXMessageLine">The LabX message line.</param>
        /// <param name="textColor">Color of the text.</param>
        /// <returns>The view model created from the message line.</returns>
        public static LabXMessageLineViewModel CreateViewModel(string labXMessageLine, Color textColor)
        {
            ParameterHelper.ThrowIfNull(labXMessageLine, "labXMessageLine");
            string[] parts = labXMessageLine.Split(MessagePartSeparator);
            // Split always returns at least one element, so parts[0] is always present; a line
            // without tabs fills column 1 only.
            string column1 = parts[0];
            string column2 = null;
            if (parts.Length > 1)
            {
                column2 = parts[1];
            }
            string column3 = null;
            if (parts.Length > 2)
            {
                // Column 3 takes everything after the second tab, tabs included: "a\tb\tc\td"
                // gives column 3 = "c\td" (skip 1 + 1 + 2 separators = 4 chars).
                column3 = labXMessageLine.Substring(column1.Length + column2.Length + 2);
            }
            // The initializer runs after the constructor, so this color replaces the default set
            // there.
            var viewModel = new LabXMessageLineViewModel(column1, column2, column3)
            {
                TextColor = textColor
            };
            return viewModel;
        }
        #endregion

        #region Constructor

        private LabXMessageLineViewModel(string messageColumn1, string messageColumn2, string messageColumn3)
            : base(TypeDescriptor)
        {
            MessageColumn1 = messageColumn1 ?? string.Empty;
            // Column 3 is allowed only when column 2 is set, because the layout treats column 3 as
            // an extension of column 2.
            if ((messageColumn2 == null) && (messageColumn3 != null))
            {
                throw new ArgumentException("Messag of column 2 needs to be specified if a value for column 3 is defined.", "messageColumn2");
            }
            MessageColumn2 = messageColumn2;
            MessageColumn3 = messageColumn3;
            // A single-column line lets column 1 span two grid cells; with several columns it
            // spans one.
            Column1Span = HasMultipleColumns ? 1 : 2;
            TextColor = DefaultTextColor;
        }

        #endregion
        #region Properties

        public string MessageColumn1 { get; private set; }

        public string MessageColumn2 { get; private set; }

        public string MessageColumn3 { get; private set; }

        public Color TextColor { get; set; }

        public bool IsLastLine
        {
            get
            {
                return _isLastLine;
            }
            set
            {
                if (_isLastLine != value)
                {
                    _isLastLine = value;
                    OnPropertyChanged("IsLastLine");
                }
            }
        }

        public bool HasMultipleColumns
        {
            get
            {
                return (MessageColumn2 != null) || (MessageColumn3 != null);
            }
        }

        /// <summary>
        /// Gets a value indicating if a 3+1 column layout is used (otherwise, 2+2 is used).
        /// </summary>
        public bool UseThreeColumnLayout
        {
            get
            {
                return MessageColumn3 != null;
            }
        }

        public int Column1Span { get; private set; }

        #endregion

        #region Fields

        private bool _isLastLine;
        #endregion
    }
}
