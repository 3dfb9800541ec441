/*
 * Holds a weighing capture mode with an optional capture delay and capture duration as an
 * immutable triple whose values are set only in the constructor. Each Change method returns this
 * same instance when the value is unchanged, or a new instance with just that value replaced, so
 * callers keep the returned object.
 */
using PRIRONOR.DaVinci.BusinessLogic.Fundamentals;



namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	public class CaptureModeConfiguration
	{
        public CaptureModeConfiguration(WeighingCaptureMode weighingCaptureMode,
                              int? captureDelay,
                              int? captureDuration)
        {
            this.CaptureMode = weighingCaptureMode;
            this.CaptureDelay = captureDelay;
            this.CaptureDuration = captureDuration;
        }

        public WeighingCaptureMode CaptureMode { get; private set; }
        public int? CaptureDelay { get; private set; }
        public int? CaptureDuration { get; private set; }

        public CaptureModeConfiguration ChangeCaptureMode(WeighingCaptureMode newWeighingCaptureMode)
        {
            if (this.CaptureMode != newWeighingCaptureMode)
            {
                return new CaptureModeConfiguration(newWeighingCaptureMode, this.CaptureDelay, this.CaptureDuration);
            }
            else
            {
                return this;
            }
        }

        public CaptureModeConfiguration ChangeCaptureDelay(int? newCaptureDelay)
        {
            // The nullable comparison treats two nulls as equal and null against any number as
            // different. So changing a delay from 5 to null yields a new object, while null to
            // null returns this.
            if (this.CaptureDelay != newCaptureDelay)
            {
                return new CaptureModeConfiguration(this.CaptureMode, newCaptureDelay, this.CaptureDuration);
            }
            else
            {
                return this;
            }
        }

        public CaptureModeConfiguration ChangeCaptureDuration(int? newCaptureDuration)
        {
            if (this.CaptureDuration != newCaptureDuration)
            {
                return new CaptureModeConfiguration(this.CaptureMode, this.CaptureDelay, newCaptureDuration);
            }
            else
            {
                return this;
            }
        }
	}
}
