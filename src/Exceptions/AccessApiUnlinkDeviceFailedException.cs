/*
 * Wraps a failed device unlink and carries the cause's message into its own; the cause must not be
 * null.
 */
using System;

namespace Wms.Bsos.Api.Client.Exceptions
{
    public class AccessApiUnlinkDeviceFailedException : Exception
    {
        public AccessApiUnlinkDeviceFailedException(Exception innerException)
            : base($"Unlinking the device failed: {innerException.Message}", innerException)
        {
        }
    }
}
