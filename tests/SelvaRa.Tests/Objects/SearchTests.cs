using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Search.Attributes;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Data.Search.Extensions;
using SelvaRa.Objects.Search;
using Xunit;

namespace SelvaRa.Tests.Objects
{
    public class SearchTests
    {
        public static IEnumerable<object[]> PropertyTypes() => new[]
        {
            new object[] { typeof(AppAuditPropertyType), typeof(AppAudit) },
            new object[] { typeof(AppErrorPropertyType), typeof(AppError) },
            new object[] { typeof(AuditTrailReportPropertyType), typeof(AuditTrailReport) },
            new object[] { typeof(DeviceAuditPropertyType), typeof(DeviceAudit) },
            new object[] { typeof(DeviceErrorPropertyType), typeof(DeviceErrorHistory) },
            new object[] { typeof(ProtocolResultPropertyType), typeof(ProtocolResult) },
            new object[] { typeof(SampleResultPropertyType), typeof(SampleResult) },
            new object[] { typeof(SampleResultReportPropertyType), typeof(SampleResultReport) },
            new object[] { typeof(UserPropertyType), typeof(User) },
            new object[] { typeof(UserRolePropertyType), typeof(UserRole) },
        };

        /// <summary>
        /// A filter on a property type searches the entity path its attribute names, so each path
        /// must lead through real properties (collections by their element type).
        /// </summary>
        [Theory]
        [MemberData(nameof(PropertyTypes))]
        public void EveryPropertyTypeNamesARealEntityPath(Type propertyType, Type entity)
        {
            foreach (Enum value in Enum.GetValues(propertyType))
            {
                var path = value.EntityPath();
                Assert.False(string.IsNullOrEmpty(path), $"{propertyType.Name}.{value} has no path");
                var type = entity;
                foreach (var name in path.Split('.'))
                {
                    var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                    Assert.True(property != null, $"{propertyType.Name}.{value}: {type.Name} has no {name}");
                    type = property.PropertyType;
                    if (type != typeof(string) && type.IsGenericType && type.GetGenericArguments().Length == 1
                        && typeof(System.Collections.IEnumerable).IsAssignableFrom(type))
                        type = type.GetGenericArguments()[0];
                }
            }
        }

        [Fact]
        public void FiltersCombineIntoGroups()
        {
            var name = new SearchFilter(UserPropertyType.Username, SearchComparisonType.EQU, "ann");
            var status = new SearchFilter(UserPropertyType.AccountStatus, SearchComparisonType.NEQ, 2);
            var both = name.And(status);

            Assert.Equal("Status", ((Enum)status.Properties.PropertyType).EntityPath());
            Assert.Equal(DateComparisonType.Day_Only, name.Properties.DateComparisonType);
            Assert.Same(SearchFilterProperties.SearchGroup, both.Properties);
            Assert.Equal(SearchComparisonType.AND, both.ComparisonType);
            Assert.Same(name, both.Value1);
            Assert.Equal(SearchComparisonType.OR, SearchFilter.Or(name, status).ComparisonType);
        }
    }
}
