/*
 * The tests expect this for a missing or unparsable key file.
 */
using System;

namespace Wms.Bsos.Api.Client.Exceptions
{
    public class BsosApiCredentialsNotFoundException : Exception
    {
        public BsosApiCredentialsNotFoundException(string message) : base(message)
        {
        }
    }
}
