/*
 * Computes and checks a 16-bit CRC over an entity's mapped data columns, so that records carrying
 * a stored Crc can be tested for changes. CalculateObjectCrc writes each non-key column except
 * Crc, in case-insensitive name order, through CrcService into a memory stream and runs
 * Crc16_CCITT over it. UpdateObjectCrc stores that value, and VerifyObjectCrc compares against it.
 * Verification can also follow dot-separated navigation paths, parsed into NavPathNode chains, and
 * check the related entities reached at each step. Column lists are cached per entity type in a
 * static dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;

namespace SelvaRa.Services.Sql
{
    internal class CrcObjectService
    {
        /// <summary>
        /// The cache is keyed by the non-proxy type, so proxy and plain instances of one entity
        /// share an entry.
        /// </summary>
        private static Dictionary<Type, IEnumerable<PropertyInfo>> _columnProperties =
            new Dictionary<Type, IEnumerable<PropertyInfo>>();

        #region static methods
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ushort CalculateObjectCrc(ObjectBase entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // The column order fixes the byte layout. Changing the ordering or the set of included
            // columns changes every CRC and makes stored values fail verification.
            var columns = GetColumnsIncludedInCrcFromObject(entity);
            var newCrc = (ushort) 0xFFFF;
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);
                foreach (var col in columns)
                {
                    var colValue = col.GetValue(entity);
                    CrcService.WriteValueToCrcBuffer(bw, colValue);
                }

                // Rewinds the stream so the CRC is read from the first written byte.
                ms.Position = 0;

                newCrc = Crc16_CCITT.CalculateFileCrc(ms);
            }

            return newCrc;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void UpdateObjectCrc<T>(T entity) where T : ObjectBase
        {
            // Entities that do not implement ICrcRecord are left unchanged.
            if (entity is ICrcRecord crcRecord)
            {
                var newCrc = CalculateObjectCrc(entity);
                crcRecord.Crc = newCrc;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CrcService.VerifyCrcResult VerifyObjectCrc(ObjectBase entity, IEnumerable<string> navProps = null)
        {
            // Entities that do not implement ICrcRecord give a valid result.
            var verifyResult = CrcService.VerifyCrcResult.ValidResult;
            if (entity is ICrcRecord crcRecord)
            {
                var currentCrc = crcRecord.Crc;
                int newCrc = CalculateObjectCrc(entity);
                if (currentCrc != newCrc)
                {
                    // The failure names the entity type and its first key value when that value is
                    // a long; otherwise the key is null.
                    verifyResult = new CrcService.VerifyCrcResult(entity.GetNonProxyType().Name,
                        (entity.GetKeyValues().FirstOrDefault()) as long?);
                }

                // Navigation paths are checked only once the entity itself passes.
                if (verifyResult.IsValid && navProps != null && navProps.Any())
                {
                    var baseType = entity.GetNonProxyType();
                    foreach (var navProp in navProps)
                    {
                        var navInfo = CrcObjectService.GetNavPropertyInfo(baseType, navProp);
                        verifyResult = CheckNavPropCrc(new[] { entity }, navInfo);
                        if (!verifyResult.IsValid)
                        {
                            break;
                        }
                    }
                }
            }

            return verifyResult;
        }

        public static CrcService.VerifyCrcResult VerifyObjectCrcs(IEnumerable<ObjectBase> entities, IEnumerable<string> navProps = null)
        {
            var verifyResult = CrcService.VerifyCrcResult.ValidResult;
            foreach (var item in entities)
            {
                // Stops at the first failing entity and returns its result.
                verifyResult = VerifyObjectCrc(item);
                if (!verifyResult.IsValid)
                {
                    break;
                }
            }

            if (verifyResult.IsValid && entities.Any() && navProps != null && navProps.Any())
            {
                // Paths are resolved against the first entity's type, so all entities are expected
                // to share it.
                var baseType = entities.First().GetNonProxyType();
                foreach (var navProp in navProps)
                {
                    var navNode = CrcObjectService.GetNavPropertyInfo(baseType, navProp);
                    verifyResult = CheckNavPropCrc(entities, navNode);
                    if (!verifyResult.IsValid)
                    {
                        break;
                    }
                }
            }

            return verifyResult;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static IEnumerable<PropertyInfo> GetColumnsIncludedInCrcFromObject(ObjectBase entity)
        {
            var t = entity.GetNonProxyType();

            if (!_columnProperties.TryGetValue(t, out var properties))
            {
                // Key columns and the Crc column are removed from the mapped columns before they
                // are matched against public instance properties.
                var keyCols = TableMapping.TableKeys[t].ToList();
                keyCols.Add(nameof(ICrcRecord.Crc));
                var columnNames = TableMapping.TableColumns[t].Except(keyCols);
                properties = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => columnNames.Contains(p.Name))
                    .OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase);

                _columnProperties[t] = properties;
            }

            return properties;
        }

        private static NavPathNode GetNavPropertyInfo(Type itemType, string navPath)
        {
            // Example: for Orders.Lines on a type with an Orders collection, this call resolves
            // Orders and recurses with that property's collection type. The recursion switches to
            // the element type and resolves Lines there.
            var index = navPath.IndexOf('.');
            var remainder = string.Empty;
            var propertyName = navPath;
            if (index >= 0)
            {
                propertyName = navPath.Substring(0, index);
                remainder = navPath.Substring(index + 1);
            }

            var enumType = itemType.GetEnumerableGenericType();
            if (enumType != null)
            {
                itemType = enumType;
            }

            var property = itemType.GetProperty(propertyName);
            var node = new NavPathNode(property);
            if (!string.IsNullOrEmpty(remainder))
            {
                var childType = property.PropertyType;
                node.Child = CrcObjectService.GetNavPropertyInfo(childType, remainder);
            }
            return node;
        }

        private static CrcService.VerifyCrcResult CheckNavPropCrc(IEnumerable<ObjectBase> parentItems, NavPathNode childNode)
        {
            var parentItemCols = parentItems.OfType<ObjectBase>();
            var verifyResult = CrcService.VerifyCrcResult.ValidResult;
            IEnumerable<ObjectBase> childItems;

            // A collection property contributes all of its elements, and a single reference
            // contributes one item per parent. A null reference verifies as valid because it is
            // not an ICrcRecord.
            if (childNode.Property.PropertyType.GetEnumerableInterface() != null)
            {
                childItems =
                    parentItemCols.SelectMany(p => childNode.Property.GetValue(p, null) as IEnumerable<ObjectBase>);
            }
            else
            {
                childItems =
                    parentItemCols.Select(p => childNode.Property.GetValue(p, null) as ObjectBase);
            }

            // With no related items at this level, the path counts as valid and deeper levels are
            // not visited.
            if (childItems.Any())
            {
                verifyResult = CrcObjectService.VerifyObjectCrcs(childItems);
                if (verifyResult.IsValid && childNode.Child != null)
                {
                    verifyResult = CheckNavPropCrc(childItems, childNode.Child);
                }
            }

            return verifyResult;
        }

        #endregion

        /// <summary>
        /// Represents one step of a navigation path; Child is null on the last segment.
        /// </summary>
        private class NavPathNode
        {
            public NavPathNode(PropertyInfo property)
            {
                Property = property;
            }

            public PropertyInfo Property { get; }

            public NavPathNode Child { get; set; }
        }
    }
}
