/*
 * Presents an automated dosing method's settings as printable strings and flags: it formats the
 * sample count, translates the three RFID tag field choices, and builds a nested dosing position
 * adapter from the same method. Apart from that nested adapter, each property queries the method
 * on every read rather than storing the value.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report
{
	public class AutomatedDosingMethodSettingsReportDataAdapter
	{
		private readonly IAutomatedDosingMethod _method;

		public AutomatedDosingMethodSettingsReportDataAdapter(IAutomatedDosingMethod method)
		{
			_method = method;
			// Created once here and kept for the adapter's lifetime, sharing the same method
			// reference.
			DosingPositionConfigurationReportDataAdapter = new DosingPositionConfigurationReportDataAdapter(method);
		}

		public DosingPositionConfigurationReportDataAdapter DosingPositionConfigurationReportDataAdapter { get; private set; }

		public bool IsNumberOfSamplesDefinable { get { return _method.IsNumberOfSamplesDefinable; } }

		/// <summary>
		/// Formatting goes through NumberHelper, the same helper the item adapter uses for the
		/// sample position.
		/// </summary>
		public string NumberOfSamples { get { return NumberHelper.ToString(_method.NumberOfSamples); } }

		/// <summary>
		/// Each of the three result-ID fields goes through MethodsValueTranslator to become display
		/// text.
		/// </summary>
		public string ResultId1RfidTagField { get { return MethodsValueTranslator.Translate(_method.RfidTagFieldConfiguration.ResultId1RfidTagField); } }

		public string ResultId2RfidTagField { get { return MethodsValueTranslator.Translate(_method.RfidTagFieldConfiguration.ResultId2RfidTagField); } }

		public string ResultId3RfidTagField { get { return MethodsValueTranslator.Translate(_method.RfidTagFieldConfiguration.ResultId3RfidTagField); } }
	}
}
