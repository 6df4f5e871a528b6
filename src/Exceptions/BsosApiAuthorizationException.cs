/*
 * The tests expect this when the key file's secret is wrong.
 */
using System;

namespace Wms.Bsos.Api.Client.Exceptions
{
    public class BsosApiAuthorizationException : Exception
    {
        public BsosApiAuthorizationException(string message) : base(message)
        {
        }
    }
}
