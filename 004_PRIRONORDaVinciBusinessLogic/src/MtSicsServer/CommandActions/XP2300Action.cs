/*
 * Reads or sets the position of the load cell's internal weights for command XP2300. With no
 * argument it replies "A", the internal weight count and a position code. With one argument from
 * "0" to "3" it moves the weights and replies "A"; positions "2" and "3" need at least two
 * internal weights. Bad argument counts or values answer "L", and a missing load cell or a
 * SpectraException from it answers "I".
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	public class XP2300Action : ISicsCommandAction
	{
	    private static readonly ILog Logger = LogManager.GetLogger(typeof(XP2300Action));
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		private static readonly SicsCommandDescriptor XP2300Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP2300");
		/// <summary>
		/// Resolved once in the constructor; a null result makes every later Execute answer "I",
		/// unless there are too many arguments.
		/// </summary>
		private readonly ILoadcell _loadcell;
        public XP2300Action()
		{
		    _loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
		}

        public void Execute(SicsCommand command, CommandSender responseSender)
		{
			var arguments = command.ParseArgumentList();
			// Too many arguments are checked before the load cell, so this answers "L" even when
			// no load cell is available.
			if (arguments.Count > 1)
			{
				responseSender(XP2300Descriptor.CommandName, "L");
				return;
			}

            if (_loadcell == null)
            {
                responseSender(XP2300Descriptor.CommandName, "I");
                return;
            }

			if (arguments.Count == 0)
		    {
                try
                {
                    var result = new System.Text.StringBuilder(20);
                    // For example, two internal weights with the first partial weight placed give
                    // "A 2 2".
                    result.AppendFormat(CultureInfo.InvariantCulture, "A {0} ", _loadcell.InternalWeightCount);
                    switch (_loadcell.InternalWeightPosition)
                    {
                        case InternalWeightPosition.NoWeightPlaced:
                            result.Append("0");
                            break;
                        case InternalWeightPosition.TotalWeightPlaced:
                            result.Append("1");
                            break;
                        case InternalWeightPosition.FirstPartialWeightPlaced:
                            result.Append("2");
                            break;
                        case InternalWeightPosition.SecondPartialWeightPlaced:
                            result.Append("3");
                            break;
                        // NotDetermined is reported as 9, and any position value not listed here
                        // falls to 8.
                        case InternalWeightPosition.NotDetermined:
                            result.Append("9");
                            break;
                        default:
                            result.Append("8");
                            break;
                    }
                    responseSender(XP2300Descriptor.CommandName, result.ToString());
                }
                catch (SpectraException e)
		        {
                    // Errors while reading are logged only at debug level and reported as "I".
                    Logger.Debug("Error while retrieving position of internal weights.", e);
                    responseSender(XP2300Descriptor.CommandName, "I");
		        }
		    }
            else
            {
                try
                {
                    var position = arguments[0];

                    // Codes "0" and "1" are set directly; "2" and "3" go through
                    // SetPartialWeightPlaced for the weight count check; anything else, such as
                    // "4", answers "L" without touching the load cell.
                    switch (position)
                    {
                        case "0":
                            _loadcell.InternalWeightPosition = InternalWeightPosition.NoWeightPlaced;
                            responseSender(XP2300Descriptor.CommandName, "A");
                            break;
                        case "1":
                            _loadcell.InternalWeightPosition = InternalWeightPosition.TotalWeightPlaced;
                            responseSender(XP2300Descriptor.CommandName, "A");
                            break;
                        case "2":
                            SetPartialWeightPlaced(responseSender, InternalWeightPosition.FirstPartialWeightPlaced);
                            break;
                        case "3":
                            SetPartialWeightPlaced(responseSender, InternalWeightPosition.SecondPartialWeightPlaced);
                            break;
                        default:
                            responseSender(XP2300Descriptor.CommandName, "L");
                            break;
                    }
                }
                catch (SpectraException e)
                {
                    // Failures from the count read inside SetPartialWeightPlaced also land here
                    // and answer "I".
                    Logger.Debug("Error while setting position of internal weights.", e);
                    responseSender(XP2300Descriptor.CommandName, "I");
                }
            }
		}

	    /// <summary>
	    /// Sets a partial weight position only when the load cell has at least two internal
	    /// weights; with fewer, for example one, it answers "L" and leaves the position unchanged.
	    /// </summary>
	    private void SetPartialWeightPlaced(CommandSender responseSender, InternalWeightPosition internalWeightPosition)
        {
            if (_loadcell.InternalWeightCount < 2)
            {
                responseSender(XP2300Descriptor.CommandName, "L");
                return;
            }
            _loadcell.InternalWeightPosition = internalWeightPosition;
            responseSender(XP2300Descriptor.CommandName, "A");
        }

        public SicsCommandDescriptor Descriptor => XP2300Descriptor;
	}
}
