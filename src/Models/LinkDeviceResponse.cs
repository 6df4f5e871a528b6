/*
 * Result of a device link attempt, made by SuccessResponse with device id, QR image and expiry, or
 * by FailureResponse with an empty device id, null image and expiry, and a reason. The
 * parameterless constructor leaves Success false and every field at its default.
 */
using System;

namespace Wms.Bsos.Api.Client.Models
{
    public class LinkDeviceResponse
    {
        public readonly bool Success;
        public readonly string DeviceId;
        public readonly string QrCodeImageAsBase64;
        public readonly DateTime? ExpiredAt;
        public string ReasonForFailure;

        public LinkDeviceResponse()
        {
        }

        public LinkDeviceResponse(bool success, string deviceId, string qrCodeImageAsBase64, DateTime? expiredAt)
        {
            DeviceId = deviceId;
            Success = success;
            QrCodeImageAsBase64 = qrCodeImageAsBase64;
            ExpiredAt = expiredAt;
        }

        public static LinkDeviceResponse SuccessResponse(string deviceId, string qrData, DateTime? expiredAt) => 
            new LinkDeviceResponse(true, deviceId, qrData, expiredAt);

        public static LinkDeviceResponse FailureResponse(string message) => 
            new LinkDeviceResponse(false, string.Empty, null, null) {ReasonForFailure = message};
    }
}
