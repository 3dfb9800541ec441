/*
 * Builds the communication settings part of the system settings printout, with one nested Report
 * for each entry in CommunicationSettingsReportDataAdapters. Each block has LabX, MtSics, web
 * service and file server sections, in that order. Lines that depend on a mode sit inside Reports
 * whose first argument is one of the data adapter's boolean properties. GetFileServerConfiguration
 * supplies the innermost file server detail block.
 */
using System.Collections.Generic;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    /// Report for the communication settings.
    /// </summary>
    public class CommunicationSettingsReport : Report
    {
        /// <summary>
        /// Gets a report body.
        /// </summary>
        /// <param name="adapter">A data adapter.</param>
        /// <returns>The report body.</returns>
        public static IReportPart GetReportBody(SystemSettingsReportDataAdapter adapter)
        {
            // ReportList.Create maps each communication data adapter through this lambda. Each
            // conditional Report gets an empty IReportPart[0] as its second argument and its lines
            // through the ReportParts initializer. For example, when LabX mode is Network,
            // IsLabXModeNetwork is true and the Report holding the LabX port line gets true. In
            // any other mode it gets false while the mode line itself stays unconditional, and
            // MtSics follows the same pattern.
            return ReportList.Create(adapter.CommunicationSettingsReportDataAdapters, communicationSettingsReportDataAdapter =>
                new Report
                {
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Header2, "{StripPrintoutLabXHeader}"),
                        new ReportLine(Outline.Body2, "{StripPrintoutLabXMode}", communicationSettingsReportDataAdapter.LabXMode),
                        new Report(communicationSettingsReportDataAdapter.IsLabXModeNetwork, new IReportPart[0])
                        {
                            ReportParts = new[]
                            {
                                new ReportLine(Outline.Body2, "{StripPrintoutLabXPort}", communicationSettingsReportDataAdapter.LabXServicePort),
                            }
                        },
                        new ReportLine(Outline.Header2, "{StripPrintoutMtSicsHeader}"),
                        new ReportLine(Outline.Body2, "{StripPrintoutMtSicsMode}", communicationSettingsReportDataAdapter.MtSicsMode),
                        new Report(communicationSettingsReportDataAdapter.IsMtSicsModeNetwork, new IReportPart[0])
                        {
                            ReportParts = new[]
                            {
                                new ReportLine(Outline.Body2, "{StripPrintoutMtSicsPort}", communicationSettingsReportDataAdapter.MtSicsPort),
                            }
                        },
                        new ReportLine(Outline.Header2, "{StripPrintoutWebServiceHeader}"),
                        new ReportLine(Outline.Body2, "{StripPrintoutWebServiceMode}", communicationSettingsReportDataAdapter.WebServiceMode),
                        new Report(communicationSettingsReportDataAdapter.IsWebServiceActive, new IReportPart[0])
                        {
                            ReportParts = new[]
                            {
                                new Report(communicationSettingsReportDataAdapter.IsWebServiceHttpsEnabled, new IReportPart[0])
                                {
                                    // Both web service Reports sit inside the IsWebServiceActive
                                    // block, which is true for the Public and MCLink modes only.
                                    // The HTTPS Report and the one below it take
                                    // IsWebServiceHttpsEnabled and its negation, so only one
                                    // configuration header is selected. The two differ only in the
                                    // port printed: WebServiceHttpsPort here and WebServicePort
                                    // below. Session timeout and certificate status appear in
                                    // both, so a change to one block usually belongs in the other.
                                    ReportParts = new IReportPart[]
                                    {
                                        new ReportLine(Outline.Header2, "{StripPrintoutWebServiceConfigurationHeader}"),
                                        new Report  { ReportParts = new[]
                                        {
                                            new ReportLine(Outline.Body2, "{StripPrintoutWebServiceHttpsPort}", communicationSettingsReportDataAdapter.WebServiceHttpsPort),
                                            new ReportLine(Outline.Body2, "{StripWebServiceSessionTimeoutInMinutes}", communicationSettingsReportDataAdapter.WebServiceSessionTimeoutInMinutes),
                                            new ReportLine(Outline.Body2, "{StripWebServiceCertificateInstalled}", communicationSettingsReportDataAdapter.WebServiceCertificateInstalled)}},
                                    }
                                },
                                new Report(!communicationSettingsReportDataAdapter.IsWebServiceHttpsEnabled, new IReportPart[0])
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                        new ReportLine(Outline.Header2, "{StripPrintoutWebServiceConfigurationHeader}"),
                                        new Report  { ReportParts = new[]
                                        {
                                            new ReportLine(Outline.Body2, "{StripPrintoutWebServicePort}", communicationSettingsReportDataAdapter.WebServicePort),
                                            new ReportLine(Outline.Body2, "{StripWebServiceSessionTimeoutInMinutes}", communicationSettingsReportDataAdapter.WebServiceSessionTimeoutInMinutes),
                                            new ReportLine(Outline.Body2, "{StripWebServiceCertificateInstalled}", communicationSettingsReportDataAdapter.WebServiceCertificateInstalled)},},
                                    }
                                }
                            }
                        },
                        new Report(communicationSettingsReportDataAdapter.IsFileServerSupported, new IReportPart[0])
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(Outline.Header2, "{StripPrintoutFileServerHeader}"),
                                new ReportLine(Outline.Body2, "{StripPrintoutFileServerEnabled}", communicationSettingsReportDataAdapter.FileServerEnabled),
                                new Report(communicationSettingsReportDataAdapter.IsFileServerEnabled, new IReportPart[0])
                                {
                                    ReportParts = GetFileServerConfiguration(communicationSettingsReportDataAdapter)
                                }
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Supplies the parts of the Report gated by IsFileServerEnabled. That Report in turn sits
        /// inside the IsFileServerSupported block, which is false on XSR terminals.
        /// </summary>
        private static IList<IReportPart> GetFileServerConfiguration(CommunicationSettingsReportDataAdapter communicationSettingsReportDataAdapter)
        {
            // Returns two Reports with opposite HasFileServerConfiguration flags, which is true
            // when the raw FileServerAddress setting is neither null nor empty. For example, with
            // an empty address only the second Report applies. It prints the configuration header
            // with the "{GlobalSettingInactive}" value instead of the six detail lines.
            return new[]
            {
                new Report(communicationSettingsReportDataAdapter.HasFileServerConfiguration, new IReportPart[0])
                {
                    // Each detail value goes through GetNotAvailableCheckedString in the data
                    // adapter, so a blank share name, domain, user id or path still produces a
                    // line. The address itself is known to be non-empty in this branch.
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Header2, "{StripPrintoutFileServerConfigurationHeader}"),
                        new Report  { ReportParts = new[]
                        {
                            new ReportLine(Outline.Body2, "{StripPrintoutFileServerServerAddress}", communicationSettingsReportDataAdapter.FileServerAddress),
                            new ReportLine(Outline.Body2, "{StripPrintoutFileServerCredentialDomainName}", communicationSettingsReportDataAdapter.FileServerCredentialDomainName),
                            new ReportLine(Outline.Body2, "{StripPrintoutFileServerCredentialUserId}", communicationSettingsReportDataAdapter.FileServerCredentialUserId),
                            new ReportLine(Outline.Body2, "{StripPrintoutFileServerShareName}", communicationSettingsReportDataAdapter.FileServerShareName),
                            new ReportLine(Outline.Body2, "{StripPrintoutFileServerImportPath}", communicationSettingsReportDataAdapter.FileServerImportPath),
                            new ReportLine(Outline.Body2, "{StripPrintoutFileServerExportPath}", communicationSettingsReportDataAdapter.FileServerExportPath)}},
                    }
                 },

                new Report(!communicationSettingsReportDataAdapter.HasFileServerConfiguration, new IReportPart[0])
                {
                    ReportParts = new  []
                    {
                        new ReportLine(Outline.Header2, "{StripPrintoutFileServerConfigurationHeader}", "{GlobalSettingInactive}"),
                    }
                }

            };
        }
    }
}
