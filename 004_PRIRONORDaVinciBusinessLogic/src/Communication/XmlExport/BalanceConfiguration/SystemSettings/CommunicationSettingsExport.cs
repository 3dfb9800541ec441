/*
 * Builds the communication services section of the export from the single communication settings
 * adapter. The result is a header group holding child groups for LabX, MtSics, the web service and
 * the file server, in that order. Port rows carry flags from the network modes. The web service
 * and file server configuration groups carry flags combining several adapter properties.
 */
using System.Linq;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;
using System;


namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
	public static class CommunicationSettingsExport
	{
		/// <summary>
		/// The file server configuration group requires both IsFileServerSupported and
		/// HasFileServerConfiguration, whereas the file server enabled group needs only
		/// IsFileServerSupported.
		/// </summary>
		public static Group		 CreateGroup(SystemSettingsReportDataAdapter systemSettingsReportDataAdapter)
		{
			// Zero or several communication settings adapters throw ArgumentException; otherwise
			// First() takes the only one.
			if (systemSettingsReportDataAdapter.CommunicationSettingsReportDataAdapters.Count() != 1)
			{
				throw new ArgumentException("Expected only one communication settings report data adapter");
			}

			var reportDataAdapter = systemSettingsReportDataAdapter.CommunicationSettingsReportDataAdapters.First();
			// The two WebServiceConfigurationHeader groups share one key but have opposite HTTPS
			// conditions. With the web service active and HTTPS enabled, only the first gets true
			// and lists the HTTPS port; with HTTPS disabled, only the second does and lists the
			// plain port. When the web service is inactive, both get false. Both list the session
			// timeout and certificate rows.
			return new Group("SystemSettingsLabXServices", "{StripPrintoutSystemSettingsLabXServices}")
			{
				ActiveGroups = new List<Group>
				{
					new Group("LabXHeader", "{StripPrintoutLabXHeader}")
					{
						// Each port row is flagged by its network mode: the LabX port by
						// IsLabXModeNetwork and the MtSics port by IsMtSicsModeNetwork. The mode
						// rows themselves carry no flag.
						ActiveItems = new List<Item>
						{
							new Item("LabXMode", "{StripPrintoutLabXMode}", reportDataAdapter.LabXMode),
							new Item("LabXPort", "{StripPrintoutLabXPort}", reportDataAdapter.LabXServicePort, reportDataAdapter.IsLabXModeNetwork)
						}
					},
					new Group("MtSicsHeader", "{StripPrintoutMtSicsHeader}")
					{
						ActiveItems = new List<Item>
						{
							new Item("MtSicsMode", "{StripPrintoutMtSicsMode}", reportDataAdapter.MtSicsMode),
							new Item("MtSicsPort", "{StripPrintoutMtSicsPort}", reportDataAdapter.MtSicsPort, reportDataAdapter.IsMtSicsModeNetwork)
						}
					},
					new Group("WebServiceHeader", "{StripPrintoutWebServiceHeader}")
					{
						ActiveItems =
						new List<Item>
						{
							new Item("WebServiceMode", "{StripPrintoutWebServiceMode}", reportDataAdapter.WebServiceMode),
						}
					}
					,new Group("WebServiceConfigurationHeader", "{StripPrintoutWebServiceConfigurationHeader}", reportDataAdapter.IsWebServiceActive && reportDataAdapter.IsWebServiceHttpsEnabled)
					{
                        ActiveItems = new List<Item>
						{
							 new Item("WebServiceHttpsPort", "{StripPrintoutWebServiceHttpsPort}", reportDataAdapter.WebServiceHttpsPort),
						     new Item("WebServiceSessionTimeoutInMinutes", "{StripWebServiceSessionTimeoutInMinutes}", reportDataAdapter.WebServiceSessionTimeoutInMinutes),
						     new Item("WebServiceCertificateInstalled", "{StripWebServiceCertificateInstalled}", reportDataAdapter.WebServiceCertificateInstalled)
  						}				    
					}
					,new Group("WebServiceConfigurationHeader", "{StripPrintoutWebServiceConfigurationHeader}", reportDataAdapter.IsWebServiceActive && !reportDataAdapter.IsWebServiceHttpsEnabled)
					{
						ActiveItems = new List<Item>
						{
							new Item("WebServicePort", "{StripPrintoutWebServicePort}", reportDataAdapter.WebServicePort),
                            new Item("WebServiceSessionTimeoutInMinutes", "{StripWebServiceSessionTimeoutInMinutes}", reportDataAdapter.WebServiceSessionTimeoutInMinutes),
						    new Item("WebServiceCertificateInstalled", "{StripWebServiceCertificateInstalled}", reportDataAdapter.WebServiceCertificateInstalled)
						}
					}
					,new Group("FileServerHeader", "{StripPrintoutFileServerHeader}", reportDataAdapter.IsFileServerSupported)
					{
					    ActiveItems =
					    new List<Item>
						{
							new Item("FileServerEnabled", "{StripPrintoutFileServerEnabled}", reportDataAdapter.FileServerEnabled),
						}
					}
					,new Group("FileServerConfigurationHeader", "{StripPrintoutFileServerConfigurationHeader}", reportDataAdapter.IsFileServerSupported && reportDataAdapter.HasFileServerConfiguration)
					{
                        ActiveItems = new List<Item>
						{
                            new Item("FileServerServerAddress", "{StripPrintoutFileServerServerAddress}", reportDataAdapter.FileServerAddress),
						    new Item("FileServerCredentialDomainName", "{StripPrintoutFileServerCredentialDomainName}", reportDataAdapter.FileServerCredentialDomainName),
						    new Item("FileServerCredentialUserId", "{StripPrintoutFileServerCredentialUserId}", reportDataAdapter.FileServerCredentialUserId),
						    new Item("FileServerShareName", "{StripPrintoutFileServerShareName}", reportDataAdapter.FileServerShareName),
							new Item("FileServerImportPath", "{StripPrintoutFileServerImportPath}", reportDataAdapter.FileServerImportPath),
						    new Item("FileServerExportPath", "{StripPrintoutFileServerExportPath}", reportDataAdapter.FileServerExportPath),
						}
					}
				}
			};
		}
	}
}
