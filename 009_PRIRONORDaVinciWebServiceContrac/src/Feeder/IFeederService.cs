using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Feeder
{
	/// <summary>The feeder service.</summary>
	[MultilineDescription("The feeder service.")]
	[ServiceContract(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
	[XmlSerializerFormat(SupportFaults = true)]
	public interface IFeederService
	{
		/// <summary>Sets the feed rate.</summary>
		/// <param name="configureFeedRateRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "ConfigureFeedRate", ReplyAction = "")]
		[MultilineDescription("Sets the feed rate.")]
		ConfigureFeedRateResponse ConfigureFeedRate(ConfigureFeedRateRequest configureFeedRateRequest);

		/// <summary>Vibrates until light barrier signal.</summary>
		/// <param name="vibrateUntilLightBarrierSignalRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "VibrateUntilLightBarrierSignal", ReplyAction = "")]
		[MultilineDescription("Vibrates until light barrier signal.")]
		VibrateUntilLightBarrierSignalResponse VibrateUntilLightBarrierSignal(VibrateUntilLightBarrierSignalRequest vibrateUntilLightBarrierSignalRequest);

		/// <summary>Vibrates until stop is requested.</summary>
		/// <param name="vibrateUntilStopRequest">The vibrate until stop request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "VibrateUntilStop", ReplyAction = "")]
		[MultilineDescription("Vibrates until stop is requested.")]
		VibrateUntilStopResponse VibrateUntilStop(VibrateUntilStopRequest vibrateUntilStopRequest);

		/// <summary>Discharges the feeder.</summary>
		/// <param name="dischargeRequest">The discharge request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "Discharge", ReplyAction = "")]
		[MultilineDescription("Discharges the feeder.")]
		DischargeResponse Discharge(DischargeRequest dischargeRequest);

		/// <summary>Stops the feeder.</summary>
		/// <param name="stopFeederRequest">The stop feeder request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "StopFeeder", ReplyAction = "")]
		[MultilineDescription("Stops the feeder.")]
		StopFeederResponse StopFeeder(StopFeederRequest stopFeederRequest);
	}
}
