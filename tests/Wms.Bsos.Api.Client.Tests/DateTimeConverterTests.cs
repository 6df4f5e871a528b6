/*
 * Checks the two AutoMapper DateTime converters. LocalToUtcConverter treats Local and Unspecified
 * values as local time and shifts them to UTC, leaving UTC values alone. UtcToLocalConverter
 * shifts only UTC values and leaves the other kinds as they are.
 */
using System;
using AutoMapper;
using Wms.Bsos.Api.Client.Converters;
using Xunit;

namespace Wms.Bsos.Api.Client.Tests
{
    public class DateTimeConverterTests
    {
        private static readonly DateTime Local = new DateTime(2026, 7, 1, 12, 0, 0, DateTimeKind.Local);
        private static readonly DateTime Unspecified = new DateTime(2026, 7, 1, 12, 0, 0, DateTimeKind.Unspecified);
        private static readonly DateTime Utc = new DateTime(2026, 7, 1, 12, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// The offset is taken for the test date itself, so daylight saving in effect that day is
        /// included; with +02:00, 12:00 local maps to 10:00 UTC.
        /// </summary>
        private static readonly TimeSpan Offset = TimeZoneInfo.Local.GetUtcOffset(Local);

        /// <summary>
        /// Builds a mapper whose only DateTime map runs the given converter.
        /// </summary>
        private static IMapper MapperWith<TConverter>() where TConverter : ITypeConverter<DateTime, DateTime> =>
            new MapperConfiguration(cfg => cfg.CreateMap<DateTime, DateTime>().ConvertUsing<TConverter>()).CreateMapper();

        [Fact]
        public void LocalToUtcShiftsLocalAndUnspecifiedAndKeepsUtc()
        {
            var mapper = MapperWith<LocalToUtcConverter>();

            foreach (var value in new[] {Local, Unspecified})
            {
                var result = mapper.Map<DateTime>(value);
                Assert.Equal(DateTimeKind.Utc, result.Kind);
                Assert.Equal(value - Offset, DateTime.SpecifyKind(result, DateTimeKind.Unspecified));
            }

            Assert.Equal(Utc, mapper.Map<DateTime>(Utc));
        }

        [Fact]
        public void UtcToLocalShiftsUtcOnly()
        {
            var mapper = MapperWith<UtcToLocalConverter>();

            var result = mapper.Map<DateTime>(Utc);
            Assert.Equal(DateTimeKind.Local, result.Kind);
            Assert.Equal(Utc + Offset, DateTime.SpecifyKind(result, DateTimeKind.Utc));

            // Local and Unspecified inputs keep their kind, and Unspecified keeps its value too.
            Assert.Equal(DateTimeKind.Local, mapper.Map<DateTime>(Local).Kind);
            Assert.Equal(DateTimeKind.Unspecified, mapper.Map<DateTime>(Unspecified).Kind);
            Assert.Equal(Unspecified, mapper.Map<DateTime>(Unspecified));
        }
    }
}
