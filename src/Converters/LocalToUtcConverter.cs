using System;
using AutoMapper;

namespace Wms.Bsos.Api.Client.Converters
{
    /// <summary>
    /// Converts <see cref="DateTime"/> values to UTC. 
    /// Used for converting values before sending to the API.
    /// Is an <see cref="ITypeConverter{TSource,TDestination}"/> for AutoMapper.
    /// </summary>
    public class LocalToUtcConverter : ITypeConverter<DateTime, DateTime>
    {
        /// <inheritdoc />
        public DateTime Convert(
            DateTime source, DateTime destination, ResolutionContext context)
        {
            // Both Local and Unspecified values are shifted, because ToUniversalTime treats
            // Unspecified as local time. Values already marked Utc are returned as-is, so they
            // never shift twice.
            return source.Kind != DateTimeKind.Utc
                ? source.ToUniversalTime()
                : source;
        }
    }
}
