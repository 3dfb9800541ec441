/*
 * Handles the XM2003 command, which reads or writes production process states on the IProduction
 * device fetched from the service locator on each call. With no arguments it reads all processes
 * and sends one line per state. One argument reads the state at that index, and two to seven
 * arguments build a ProcessState and write it. "L" answers a wrong argument count or write
 * arguments that cannot be parsed, while "I" answers a missing device, a failed read or a device
 * error. Parse errors and device errors are logged at debug level, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Production;
using PRIRONOR.DaVinci.Devices.Production.Generated;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Used to read and write the production process states in the production device.
    /// </summary>
    public class XM2003Action : ISicsCommandAction
    {
        /// <summary>
        /// The descriptor of the XM2003 command.
        /// </summary>
        private static readonly SicsCommandDescriptor XM2003Descriptor =
            SicsCommandDescriptor.FromPellaLixPCommand("XM2003");

        /// <summary>
        /// Logs parse and device errors at debug level only; the client sees just the single-letter
        /// response.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM2003Action));

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            IList<string> parameters = command.ParseArgumentList();
            // More than seven arguments is rejected at once with "L". Any count from 2 to 7 falls
            // through to the write branch below.
            if (parameters.Count > 7)
            {
                responseSender(XM2003Descriptor.CommandName, "L");
                return;
            }

            // The device is looked up on every call, so a device registered later is picked up. A
            // null result is answered with "I".
            IProduction productionDevice = ServiceLocator.Default.GetInstance<IProduction>();

            if (productionDevice == null)
            {
                responseSender(XM2003Descriptor.CommandName, "I");
                return;
            }

            if (parameters.Count == 0)
            {
                var processStates = new List<ProcessState>();
                try
                {
                    // All states are read before any line is sent, so a device error partway
                    // through sends only "I" and no partial list. If the device reports zero
                    // processes, nothing is sent at all.
                    var processCount = productionDevice.GetNoOfProcesses();
                    for (short processIndex = 0; processIndex < processCount; processIndex++)
                    {
                        processStates.Add(productionDevice.GetProcessState(processIndex));
                    }

                    foreach (ProcessState state in processStates)
                    {
                        var returnString = new StringBuilder(100);
                        // A line starts with "A" only when its state is the last one in the list.
                        // With three processes, the lines start B, B, A.
                        returnString.Append(processStates.Last() == state ? "A" : "B");  // EOT or not
                        returnString.AppendFormat(CultureInfo.InvariantCulture, " {0} {1} {2}", state.Index,
                            state.ProcessId, state.NoOfRuns);
                        returnString.AppendFormat(CultureInfo.InvariantCulture, " {0} {1} {2}",
                            state.NoOfVerifications, state.Status, state.QualityCode);

                        responseSender(XM2003Descriptor.CommandName, returnString.ToString());
                    }
                }
                catch (SpectraException ex)
                {
                    Logger.Debug("Error while reading state of the production process.", ex);
                    responseSender(XM2003Descriptor.CommandName, "I");
                }
            }
            else if (parameters.Count == 1)
            {
                try
                {
                    ProcessState procState = null;
                    // A non-numeric index throws FormatException, and a value outside
                    // -32768..32767 throws OverflowException. Both are caught below and answered
                    // with "I".
                    var processIndex = Int16.Parse(parameters[0]);
                    procState = productionDevice.GetProcessState(processIndex);

                    // A null state from the device is treated like a failed read and answered with
                    // "I".
                    if (procState == null)
                    {
                        responseSender(XM2003Descriptor.CommandName, "I");
                    }
                    else
                    {
                        var returnString = new StringBuilder(100);
                        // The single line starts with "A" and carries the same six state fields,
                        // in the same order, as the listing lines.
                        returnString.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", "A",
                            procState.Index, procState.ProcessId, procState.NoOfRuns);

                        returnString.AppendFormat(CultureInfo.InvariantCulture, " {0} {1} {2}",
                            procState.NoOfVerifications, procState.Status, procState.QualityCode);

                        responseSender(XM2003Descriptor.CommandName, returnString.ToString());
                    }
                }
                catch (ArgumentException ae)
                {
                    Logger.DebugFormat("Error {0} while parsing the arguments of XM2003 command {1}", ae, command);
                    responseSender(XM2003Descriptor.CommandName, "I");
                }
                catch (FormatException fe)
                {
                    Logger.DebugFormat("Error {0} while parsing the arguments of XM2003 command {1}", fe, command);
                    responseSender(XM2003Descriptor.CommandName, "I");
                }
                catch (OverflowException oe)
                {
                    Logger.DebugFormat("Error {0} while parsing the arguments of XM2003 command {1}", oe, command);
                    responseSender(XM2003Descriptor.CommandName, "I");
                }
                catch (SpectraException ex)
                {
                    Logger.Debug("Error while reading state of the production process.", ex);
                    responseSender(XM2003Descriptor.CommandName, "I");
                }
            }
            else
            {
                try
                {
                    // The seventh argument is optional and sets SaveTmp, which defaults to 0.
                    var saveTmp = parameters.Count > 6 ? Int16.Parse(parameters[6]) : (Int16)0;

                    // Arguments 0 to 5 are read by position. With fewer than six arguments, the
                    // indexer throws ArgumentOutOfRangeException; that type derives from
                    // ArgumentException, so it is answered with "L". QualityCode is parsed as
                    // UInt32 and the other fields as Int16.
                    var procState = new ProcessState
                    {
                        Index = Int16.Parse(parameters[0]),
                        ProcessId = Int16.Parse(parameters[1]),
                        NoOfRuns = Int16.Parse(parameters[2]),
                        NoOfVerifications = Int16.Parse(parameters[3]),
                        Status = Int16.Parse(parameters[4]),
                        QualityCode = UInt32.Parse(parameters[5]),
                        SaveTmp = saveTmp
                    };

                    productionDevice.SetProcessState(procState);
                    // A SaveTmp of 1 is confirmed with "C", and any other value with "A".
                    responseSender(XM2003Descriptor.CommandName, saveTmp == 1 ? "C" : "A");
                }
                catch (ArgumentException ae)
                {
                    Logger.DebugFormat("Error {0} while parsing the arguments of XM2003 command {1}", ae, command);
                    responseSender(XM2003Descriptor.CommandName, "L");
                }
                catch (FormatException fe)
                {
                    Logger.DebugFormat("Error {0} while parsing the arguments of XM2003 command {1}", fe, command);
                    responseSender(XM2003Descriptor.CommandName, "L");
                }
                catch (OverflowException oe)
                {
                    Logger.DebugFormat("Error {0} while parsing the arguments of XM2003 command {1}", oe, command);
                    responseSender(XM2003Descriptor.CommandName, "L");
                }
                catch (SpectraException ex)
                {
                    // A failed device write is answered with "I", not "L", so the client can tell
                    // a device error from bad arguments.
                    Logger.Debug("Error while writing state of the production process.", ex);
                    responseSender(XM2003Descriptor.CommandName, "I");
                }
            }
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <value>The descriptor.</value>
        public SicsCommandDescriptor Descriptor
        {
            get { return XM2003Descriptor; }
        }
    }
}
