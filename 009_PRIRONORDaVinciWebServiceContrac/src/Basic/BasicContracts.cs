/*
 * Defines the message and data types exchanged by the basic service operations: standby, wake-up,
 * printing text on the strip printer, showing text on the display, event registration and setting
 * the date and time. Each request type derives from BaseRequest and each response from
 * BaseResponse. Operations are paired by name, such as GoToStandbyRequest with
 * GoToStandbyResponse. Most pairs carry at most one field of their own. ModuleInfo and
 * PeripheralInfo are plain data records, and only PeripheralInfo defines value equality.
 * ResultProtocolEventNotification is the event payload that carries a weighing item.
 */
using System;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;
namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    /// <summary>
    /// Declares no body members, so all the data it sends comes from BaseRequest.
    /// </summary>
    [MultilineDescription("The parameters for the IBasicService.GoToStandby request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GoToStandbyRequest : BaseRequest
    {
    }
    [MultilineDescription("The response to the IBasicService.GoToStandby request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GoToStandbyResponse : BaseResponse
    {
        /// <summary>
        /// In this file, responses number their own body members from 2 and requests number theirs
        /// from 1.
        /// </summary>
        [MultilineDescription("Gets a value indicating whether system is in standby mode.")]
        [MessageBodyMember(Order = 2)]
        public bool IsStandbyActive { get; set; }
    }
    /// <summary>
    /// Does not override Equals or GetHashCode, so two instances with the same three strings still
    /// compare unequal unless they are the same object.
    /// </summary>
    [MultilineDescription(
        "Contains the module name, serial number, and firmware version.")]
    [System.Xml.Serialization.XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class ModuleInfo
    {
        [MultilineDescription("The name of the module.")]
        public string Name { get; set; }
        [MultilineDescription("The serial number.")]
        public string SerialNumber { get; set; }
        [MultilineDescription("The firmware version.")]
        public string FirmwareVersion { get; set; }
    }
    /// <summary>
    /// Overrides equality so that two instances with the same PeripheralType, Name and Version
    /// count as equal. This lets them work as keys in hashed collections, but a key's hash changes
    /// if any of the three properties is changed after it is stored.
    /// </summary>
    [MultilineDescription("Contains the peripheral type, name, and version, if available.")]
    [System.Xml.Serialization.XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class PeripheralInfo
    {
        [MultilineDescription("The type of the peripheral.")]
        public PeripheralType PeripheralType { get; set; }
        [MultilineDescription("The name of the peripheral.")]
        public string Name { get; set; }
        /// <summary>
        /// Equality compares this string as it is, so a Version of "N/A" and a null Version are
        /// different values.
        /// </summary>
        [MultilineDescription("The version, if available; otherwise 'N/A'.")]
        public string Version { get; set; }
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="PeripheralInfo"/>.</returns>
        public override int GetHashCode()
        {
            // The hash is built from the same three fields that Equals compares, so equal
            // instances get equal hashes. For example, if the type hashes to 2, Name hashes to 5
            // and Version is null, then 2*397 = 794, 794 ^ 5 = 799, and 799*397 ^ 0 = 317203.
            int hash = this.PeripheralType.GetHashCode();
            // Multiplication binds tighter than XOR, so this computes (hash * 397) ^ nameHash. A
            // null field contributes 0, and the multiplication wraps silently on overflow because
            // C# arithmetic is unchecked by default.
            hash = hash * 397 ^ (Name != null ? Name.GetHashCode() : 0);
            hash = hash * 397 ^ (Version != null ? Version.GetHashCode() : 0);
            return hash;
        }
        /// <summary>
        /// Evaluates whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null argument and for an object that is not a
            // PeripheralInfo, so one check rejects both cases.
            var typedObject = obj as PeripheralInfo;
            if (typedObject == null)
            {
                return false;
            }

            // ReferenceEquals skips the field comparison when both references point to the same
            // object. Because typedObject is statically a PeripheralInfo, the call binds to the
            // private typed overload and does not recurse into this method.
            return ReferenceEquals(this, obj) || this.Equals(typedObject);
        }
        /// <summary>
        /// Evaluates whether a <see cref="PeripheralInfo"/> is equal to this instance.
        /// </summary>
        /// <param name="typedObject">The <see cref="PeripheralInfo"/> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="PeripheralInfo"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        private bool Equals(PeripheralInfo typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            // The enum comparison runs before the string comparisons, so instances of different
            // types are rejected without comparing any text.
            if (this.PeripheralType != typedObject.PeripheralType)
            {
                return false;
            }
            // Static string.Equals compares ordinally and is case-sensitive. It treats two nulls
            // as equal, which matches the hash code, where a null string contributes 0.
            if (!string.Equals(this.Name, typedObject.Name))
            {
                return false;
            }
            if (!string.Equals(this.Version, typedObject.Version))
            {
                return false;
            }

            return true;
        }
    }
    [MultilineDescription("The parameters of the IBasicService.PrintTextOnStripPrinter request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class PrintTextOnStripPrinterRequest : BaseRequest
    {
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The custom display text.")]
        public string Text { get; set; }
    }
    [MultilineDescription("The response to the IBasicService.PrintTextOnStripPrinter request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class PrintTextOnStripPrinterResponse : BaseResponse
    {
    }
    [MultilineDescription("Contains the parameters for the IBasicService.RegisterForEvents request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class RegisterForEventsRequest : BaseRequest
    {
        [MessageBodyMember(Order = 1)]
        [MultilineDescription(
            "The event types. If EventTypes is set to 'None', then the system stops sending any events. " +
            "If EventTypes is not 'None', then it can be one or multiple of the Basic.EventTypes enumeration. " +
            "The events can be retrieved with INotificationService.GetNotifications.")]
        public EventTypes EventTypes { get; set; }
    }
    [MultilineDescription("The response to the IBasicService.RegisterForEvents request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class RegisterForEventsResponse : BaseResponse
    {
    }
    /// <summary>
    /// Unlike the request and response types here, this type is marked with XmlType instead of
    /// MessageContract. Its payload is a WeighingItem taken from the WeighingTask contracts and
    /// written with its full namespace to make clear which type is meant.
    /// </summary>
    [MultilineDescription("Indicates that a registered event occurred.")]
    [System.Xml.Serialization.XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class ResultProtocolEventNotification 
        : EventNotification
    {
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The weighing item.")]
        public WebServiceContracts.WeighingTask.WeighingItem WeighingItem { get; set; }
    }

    [MultilineDescription("The parameters for the IBasicService.SetDateAndTime request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class SetDateAndTimeRequest : BaseRequest
    {
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The date and time.")]
        public DateTime DateTime { get; set; }
    }
    [MultilineDescription("The response to the IBasicService.SetDateAndTime request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class SetDateAndTimeResponse : BaseResponse
    {
    }
    [MultilineDescription("The parameters of the IBasicService.ShowCustomTextOnDisplay request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class ShowCustomTextOnDisplayRequest : BaseRequest
    {
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The custom display text.")]
        public string Text { get; set; }
    }
    [MultilineDescription("The response to the IBasicService.ShowCustomTextOnDisplay request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class ShowCustomTextOnDisplayResponse : BaseResponse
    {
    }
    [MultilineDescription("The parameters for the IBasicService.WakeupFromStandby request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class WakeupFromStandbyRequest : BaseRequest
    {
    }
    /// <summary>
    /// Reports the same IsStandbyActive flag as GoToStandbyResponse, so a caller can check the
    /// resulting state after either operation.
    /// </summary>
    [MultilineDescription("The response to the IBasicService.WakeupFromStandby request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class WakeupFromStandbyResponse : BaseResponse
    {
        [MultilineDescription("Gets a value which indicates whether the system is in standby mode.")]
        [MessageBodyMember(Order = 2)]
        public bool IsStandbyActive { get; set; }
    }
}
