using System;
using AutoMapper;

namespace Wms.Bsos.Api.Client.Converters
{
    /// <summary>
    /// Converts <see cref="DateTime"/> values to local date/time. 
    /// Used for converting values coming from the API, which always are in UTC, to local time.
    /// Is an <see cref="ITypeConverter{TSource,TDestination}"/> for AutoMapper.
    /// </summary>
    public class UtcToLocalConverter : ITypeConverter<DateTime, DateTime>
    {
        /// <inheritdoc />
        public DateTime Convert(
            DateTime source, DateTime destination, ResolutionContext context)
        {
            // Only values whose Kind is Utc are converted. Local and Unspecified values pass
            // through unchanged, so an incoming value is shifted to local only if it arrives
            // marked Utc.
            return source.Kind == DateTimeKind.Utc
                ? source.ToLocalTime()
                : source;
        }
    }
}
