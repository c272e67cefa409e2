/*
 * Turns pending Entity Framework changes to regions, sites, locations, analyzers and analyzer
 * histories into audit entries before they are saved. GetAudits reads the context's change tracker
 * once per entity type and passes those entry sets to per-type builders. Each builder switches on
 * the entry state (Added, Modified, Deleted) and formats before/after property rows through
 * AuditUtil. Moves of children between parents are worked out separately into AssignmentChanges
 * tables, so a site or region audit can list which locations or sites joined or left it. Signer,
 * comments and timestamp are stamped onto every entry only at the end.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;

namespace SelvaRa.Services.DataGuard.Audit
{
    /// <summary>
    /// Holds no per-call state apart from the shared add/remove label row, so one instance can
    /// serve repeated calls; results depend only on the entries passed in.
    /// </summary>
    public class GeographicAuditFactory
    {
        /// <summary>
        /// Must run before SaveChanges, while the tracker still holds Added/Modified/Deleted states
        /// and original values; afterwards every entry is Unchanged and nothing would be reported.
        /// </summary>
        public IEnumerable<AppAudit> GetAudits(DbContext ctx, User signer, string comments, DateTimeOffset? timestamp = null)
        {
            // One timestamp is fixed up front so every audit from this call carries the same
            // instant.
            timestamp = timestamp ?? DateTimeOffset.Now;

            // The same tracked entry sets are handed to more than one builder: locations feed
            // location, site and analyzer audits, and sites feed site and region audits.
            var regions = ctx.ChangeTracker.Entries<Region>();
            var sites = ctx.ChangeTracker.Entries<Site>();
            var locations = ctx.ChangeTracker.Entries<Location>();

            var audits = new List<AppAudit>();

            // Audits come out grouped by type in this order: locations, sites, regions, then
            // analyzers.
            audits.AddRange(GetLocationChanges(locations));
            audits.AddRange(GetSiteChanges(sites, locations));
            audits.AddRange(GetRegionChanges(regions, sites));

            var analyzers = ctx.ChangeTracker.Entries<Analyzer>();
            var histories = ctx.ChangeTracker.Entries<AnalyzerHistory>();
            // Histories are not audited on their own; they are folded into the audit of the
            // analyzer they belong to.
            audits.AddRange(GetAnalyzerChanges(analyzers, histories, locations));

            // apply signature details
            foreach (var audit in audits)
            {
                // The builders all pass a null signer to DsAuditTrail.Create; the signer's name is
                // filled in here instead, and stays null when no signer is given.
                audit.FullName = signer?.FullName;
                audit.Comments = comments;
                audit.Timestamp = timestamp.Value;
            }

            return audits;
        }

        /// <summary>
        /// Produces at most one audit per location entry; entries in other states, or Modified
        /// entries whose Description is unchanged, yield none.
        /// </summary>
        public IEnumerable<AppAudit> GetLocationChanges(IEnumerable<DbEntityEntry<Location>> locations)
        {
            var audits = new List<AppAudit>();

            foreach (var entry in locations)
            {
                var location = entry.Entity;
                // The current Description names the audit for added and deleted locations; edits
                // use the original name instead.
                var name = location.Description;

                AppAudit audit = null;

                // Only the Description is compared for edits, so a change of site alone produces
                // no location audit here; it shows up in the site audits through
                // GetLocationAssignments.
                switch (entry.State)
                {
                    case EntityState.Added:
                        {
                            var changes = new List<EditPropertyDetails>()
                            {
                                new EditPropertyDetails(
                                    displayProperty: DsResources.Site,
                                    oldValueText: null,
                                    newValueText: location.Site?.Description
                                ),
                                new EditPropertyDetails(
                                    displayProperty: DsResources.Region,
                                    oldValueText: null,
                                    newValueText: location.Site?.Region?.Description
                                ),
                            };

                            // Only the new-side text is kept, since an added location has nothing
                            // before it; the null-safe reads leave the site and region rows empty
                            // when those navigations are not set.
                            var (_, details) = AuditUtil.FormatChanges(changes);
                            audit = DsAuditTrail.Create(
                                auditEvent: DsAuditEvent.AddLocation,
                                signer: null,
                                details: name,
                                oldValue: null,
                                newValue: details
                            );

                            break;
                        }
                    case EntityState.Modified:
                        {
                            // The audit is titled with the original name, so a rename from "North"
                            // to "South" is filed under "North" with Name: North → South.
                            if (IsChanged(entry, nameof(Location.Description), out var oldName, out var newName))
                            {
                                var (oldDetails, newDetails) = AuditUtil.FormatChanges(new List<EditPropertyDetails>()
                                {
                                    new EditPropertyDetails(
                                        displayProperty: DsResources.Name,
                                        oldValueText: oldName,
                                        newValueText: newName
                                    ),
                                });

                                audit = DsAuditTrail.Create(
                                    auditEvent: DsAuditEvent.EditLocation,
                                    signer: null,
                                    details: oldName.ToString(),
                                    oldValue: oldDetails,
                                    newValue: newDetails
                                );
                            }

                            break;
                        }
                    case EntityState.Deleted:
                        {
                            // A deleted location records only its name, with no before/after
                            // details.
                            audit = DsAuditTrail.Create(
                                auditEvent: DsAuditEvent.DeleteLocation,
                                signer: null,
                                details: name
                            );
                            break;
                        }
                }

                // States with no audit, such as Unchanged, Detached or an edit that changed
                // nothing audited, leave audit null and are skipped.
                if (audit != null)
                {
                    audits.Add(audit);
                }
            }

            return audits;
        }

        /// <summary>
        /// Like GetLocationChanges, but a site edit also reports locations moved onto or off the
        /// site, taken from the location entries.
        /// </summary>
        public IEnumerable<AppAudit> GetSiteChanges(
            IEnumerable<DbEntityEntry<Site>> sites,
            IEnumerable<DbEntityEntry<Location>> locations
        )
        {
            var audits = new List<AppAudit>();

            foreach (var entry in sites)
            {
                var site = entry.Entity;
                var name = site.Description;

                // The assignment table covers every tracked site and location, not just this site,
                // and is rebuilt on each pass of the loop; only this site's part of it is read
                // below.
                var locationAssignments = GetLocationAssignments(
                    sites: sites,
                    locations: locations
                );

                AppAudit audit = null;

                // Rows for one edit are collected here so a rename and a location move end up in a
                // single EditSite audit.
                var changes = new List<EditPropertyDetails>();

                switch (entry.State)
                {
                    case EntityState.Added:
                        {
                            changes.Add(new EditPropertyDetails(
                                displayProperty: DsResources.Region,
                                oldValueText: null,
                                newValueText: site.Region?.Description
                            ));

                            changes.Add(new EditPropertyDetails(
                                displayProperty: DsResources.Locations,
                                oldValueText: null,
                                newValueText: string.Join(separator: ", ", values: site.Locations.Select(p => p.Description))
                            ));

                            var (_, details) = AuditUtil.FormatChanges(changes);
                            audit = DsAuditTrail.Create(
                                auditEvent: DsAuditEvent.AddSite,
                                signer: null,
                                details: name,
                                oldValue: null,
                                newValue: details
                            );

                            break;
                        }
                    case EntityState.Modified:
                        {
                            if (IsChanged(entry, nameof(Site.Description), out var oldName, out var newName))
                            {
                                changes.Add(new EditPropertyDetails(
                                    displayProperty: DsResources.Name,
                                    oldValueText: oldName,
                                    newValueText: newName
                                ));
                            }

                            // True when any location was added to or removed from this site, e.g.
                            // location A moved from site X to site Y marks both X (removed) and Y
                            // (added).
                            if (locationAssignments.Any(site))
                            {
                                // The added names end up on the new side and the removed names on
                                // the old side once passed into the row below, e.g. removed "A",
                                // added "B" gives Removed: A / Added: B.
                                var added = locationAssignments.GetAdded(site);
                                var oldLocations = string.Join(", ", added.Select(p => p.Description));

                                var removed = locationAssignments.GetRemoved(site);
                                var newLocations = string.Join(", ", removed.Select(p => p.Description));

                                // The shared label row appears just before the location names so
                                // the report shows Removed/Added headings over them.
                                changes.Add(_addRemoveLabel);
                                changes.Add(new EditPropertyDetails(
                                    displayProperty: DsResources.Locations,
                                    oldValueText: newLocations,
                                    newValueText: oldLocations
                                )
                                {
                                    HideLabelIfNoValue = true
                                });
                            }

                            // Skips the audit when neither the name nor the locations changed,
                            // such as an edit of some other site column.
                            if (changes.Any())
                            {
                                var (oldDetails, newDetails) = AuditUtil.FormatChanges(changes);
                                // oldName was set from the original Description because the entry
                                // is Modified, even if the name itself did not change, so the
                                // title is always the pre-edit name.
                                audit = DsAuditTrail.Create(
                                    auditEvent: DsAuditEvent.EditSite,
                                    signer: null,
                                    details: oldName.ToString(),
                                    oldValue: oldDetails,
                                    newValue: newDetails
                                );
                            }

                            break;
                        }
                    case EntityState.Deleted:
                        {
                            // A deleted site records only its name; its locations are not listed.
                            audit = DsAuditTrail.Create(
                                auditEvent: DsAuditEvent.DeleteSite,
                                signer: null,
                                details: name
                            );
                            break;
                        }
                }

                if (audit != null)
                {
                    audits.Add(audit);
                }
            }

            return audits;
        }

        /// <summary>
        /// Does for regions and their sites what GetSiteChanges does for sites and their locations,
        /// drawing on the site entries for moves.
        /// </summary>
        public IEnumerable<AppAudit> GetRegionChanges(IEnumerable<DbEntityEntry<Region>> regions,
            IEnumerable<DbEntityEntry<Site>> sites)
        {
            var audits = new List<AppAudit>();

            foreach (var entry in regions)
            {
                var region = entry.Entity;
                var name = region.Description;

                // Built from all tracked region and site entries and recomputed on each pass; only
                // this region's part is used.
                var siteAssignments = GetSiteAssignments(
                    regions: regions,
                    sites: sites
                );

                AppAudit audit = null;

                var changes = new List<EditPropertyDetails>();

                switch (entry.State)
                {
                    case EntityState.Added:
                        {
                            // An added region lists the descriptions of all sites attached to it,
                            // comma-separated, or an empty string when it has none.
                            changes.Add(new EditPropertyDetails(
                                displayProperty: DsResources.Sites,
                                oldValueText: null,
                                newValueText: string.Join(separator: ", ", values: region.Sites.Select(p => p.Description))
                            ));

                            var (_, details) = AuditUtil.FormatChanges(changes);
                            audit = DsAuditTrail.Create(
                                auditEvent: DsAuditEvent.AddRegion,
                                signer: null,
                                details: name,
                                oldValue: null,
                                newValue: details
                            );

                            break;
                        }
                    case EntityState.Modified:
                        {
                            if (IsChanged(entry, nameof(Region.Description), out var oldName, out var newName))
                            {
                                changes.Add(new EditPropertyDetails(
                                    displayProperty: DsResources.Name,
                                    oldValueText: oldName,
                                    newValueText: newName
                                ));
                            }

                            // A site moving from region R1 to R2 marks R1 with a removal and R2
                            // with an addition, so both regions get a Sites row.
                            if (siteAssignments.Any(region))
                            {
                                var added = siteAssignments.GetAdded(region);
                                var oldSites = string.Join(", ", added.Select(p => p.Description));

                                var removed = siteAssignments.GetRemoved(region);
                                var newSites = string.Join(", ", removed.Select(p => p.Description));

                                // As in the site case, the label row comes first, then one row
                                // with removed sites on the old side and added sites on the new
                                // side.
                                changes.Add(_addRemoveLabel);
                                changes.Add(new EditPropertyDetails(
                                    displayProperty: DsResources.Sites,
                                    oldValueText: newSites,
                                    newValueText: oldSites
                                )
                                {
                                    HideLabelIfNoValue = true
                                });
                            }

                            // No EditRegion audit is made when the only change lies outside
                            // Description and site membership.
                            if (changes.Any())
                            {
                                var (oldDetails, newDetails) = AuditUtil.FormatChanges(changes);
                                audit = DsAuditTrail.Create(
                                    auditEvent: DsAuditEvent.EditRegion,
                                    signer: null,
                                    details: oldName.ToString(),
                                    oldValue: oldDetails,
                                    newValue: newDetails
                                );
                            }

                            break;
                        }
                    case EntityState.Deleted:
                        {
                            audit = DsAuditTrail.Create(
                                auditEvent: DsAuditEvent.DeleteRegion,
                                signer: null,
                                details: name
                            );
                            break;
                        }
                }

                if (audit != null)
                {
                    audits.Add(audit);
                }
            }

            return audits;
        }

        /// <summary>
        /// A single instance is shared by every site and region audit this factory builds; it
        /// carries only the Removed/Added headings and no values.
        /// </summary>
        private readonly EditPropertyDetails _addRemoveLabel = new EditPropertyDetails(
            oldValueLabel: DsResources.Audit_Removed,
            newValueLabel: DsResources.Audit_Added,
            oldValueText: null,
            newValueText: null
        );

        /// <summary>
        /// Builds at most one audit per analyzer entry, combining its own column edits with changes
        /// to its history rows.
        /// </summary>
        public IEnumerable<AppAudit> GetAnalyzerChanges(IEnumerable<DbEntityEntry<Analyzer>> analyzers,
            IEnumerable<DbEntityEntry<AnalyzerHistory>> histories, IEnumerable<DbEntityEntry<Location>> locations)
        {
            // One formatter is used for both the current and the pre-edit name, so titles look
            // alike however the analyzer changed.
            string BuildDetails(AnalyzerType analyzerType, string serialNumber) => StringFormat.Analyzer(analyzerType, serialNumber);

            var audits = new List<AppAudit>();

            foreach (var entry in analyzers)
            {
                var analyzer = entry.Entity;
                // The title starts from the current type and serial number; for edits it is
                // replaced below with the original values.
                var name = BuildDetails((AnalyzerType)analyzer.AnalyzerTypeId, analyzer.SerialNumber);

                // The event is chosen in the switch but the audit is only built after history rows
                // are added, so an added analyzer with no history rows yields no audit at all.
                DsAuditEvent? auditEvent = null;
                AppAudit audit = null;

                var changes = new List<EditPropertyDetails>();

                switch (entry.State)
                {
                    case EntityState.Added:
                        {
                            auditEvent = DsAuditEvent.AddAnalyzer;
                            break;
                        }
                    case EntityState.Modified:
                        {
                            auditEvent = DsAuditEvent.EditAnalyzer;

                            // The stored type id is cast to AnalyzerType and shown by its enum
                            // display name rather than the raw number.
                            if (IsChanged(entry, nameof(Analyzer.AnalyzerTypeId), out var oldType, out var newType))
                            {
                                changes.Add(new EditPropertyDetails(
                                    displayProperty: DsResources.Type,
                                    oldValueText: EnumNames.GetName((AnalyzerType)oldType),
                                    newValueText: EnumNames.GetName((AnalyzerType)newType)
                                ));
                            }

                            if (IsChanged(entry, nameof(Analyzer.SerialNumber), out var oldSerial, out var newSerial))
                            {
                                changes.Add(new EditPropertyDetails(
                                    displayProperty: DsResources.SerialNumber,
                                    oldValueText: oldSerial,
                                    newValueText: newSerial
                                ));
                            }

                            if (IsChanged(entry, nameof(Analyzer.AnalyzerName), out var oldAnalyzerName, out var newAnalyzerName))
                            {
                                changes.Add(new EditPropertyDetails(
                                    displayProperty: DsResources.AnalyzerName,
                                    oldValueText: oldAnalyzerName,
                                    newValueText: newAnalyzerName
                                ));
                            }

                            // Because the entry is Modified, IsChanged has already loaded the
                            // original type and serial even when they did not change, so the title
                            // always reflects the pre-edit analyzer.
                            name = BuildDetails((AnalyzerType)oldType, (string)oldSerial);
                            break;
                        }
                    case EntityState.Deleted:
                        {
                            // A deleted analyzer gets its audit here; GetHistoryChanges returns
                            // nothing for deleted entries and no rows were added, so this audit is
                            // not replaced below.
                            audit = DsAuditTrail.Create(
                                auditEvent: DsAuditEvent.DeleteAnalyzer,
                                signer: null,
                                details: name
                            );
                            break;
                        }
                }

                // check assignments
                changes.AddRange(GetHistoryChanges(entry, histories, locations));

                // Rows here come from the column edits and from history changes; an edited
                // analyzer whose only change is history still gets an EditAnalyzer audit.
                if (changes.Any())
                {
                    var (oldDetails, newDetails) = AuditUtil.FormatChanges(changes);
                    // The fallback to EditAnalyzer covers states the switch did not assign, such
                    // as Unchanged, where only history rows were found.
                    audit = DsAuditTrail.Create(
                        auditEvent: auditEvent ?? DsAuditEvent.EditAnalyzer,
                        signer: null,
                        details: name,
                        oldValue: oldDetails,
                        newValue: newDetails
                    );
                }

                if (audit != null)
                {
                    audits.Add(audit);
                }
            }

            return audits;
        }

        /// <summary>
        /// Records, per site, the locations that joined or left it, using only tracked location
        /// entries; sites whose locations did not move stay out of the table.
        /// </summary>
        public AssignmentChanges<Site, Location> GetLocationAssignments(
            IEnumerable<DbEntityEntry<Site>> sites,
            IEnumerable<DbEntityEntry<Location>> locations
        )
        {
            var changes = new AssignmentChanges<Site, Location>();

            foreach (var entry in locations)
            {
                var location = entry.Entity;

                switch (entry.State)
                {
                    case EntityState.Added:
                        {
                            // A new location with no site navigation set is not counted as added
                            // anywhere.
                            if (location.Site != null)
                            {
                                changes.AddedChild(location.Site, location);
                            }

                            break;
                        }
                    case EntityState.Modified:
                        {
                            // if site changed, mark the new site modified with this child
                            if (IsSiteChanged(entry))
                            {
                                // When only the foreign key was changed and the Site navigation
                                // was not loaded, no addition is recorded for the new site.
                                if (location.Site != null)
                                {
                                    changes.AddedChild(location.Site, location);
                                }

                                // and the old site
                                var oldSiteId = (int?)entry.OriginalValues["SiteId"];
                                // The old site is found only among tracked site entries by its
                                // original key; if that site is not tracked, the removal is not
                                // recorded.
                                var oldSite = sites.FirstOrDefault(p => p.Entity.SiteId == oldSiteId)?.Entity;
                                if (oldSite != null)
                                {
                                    changes.RemovedChild(oldSite, location);
                                }
                            }

                            break;
                        }
                    case EntityState.Deleted:
                        {
                            // The site passed on is the navigation property, which may be null if
                            // that site is not loaded, so both it and the foreign key are checked.
                            if (location.SiteId != null && location.Site != null)
                            {
                                // Removal is keyed by the site object itself, so the site's audit
                                // sees it only if that same object is the one in the site entries.
                                changes.RemovedChild(location.Site, location);
                            }

                            break;
                        }
                }
            }

            return changes;
        }

        /// <summary>
        /// To calculate the site assignments computed for each region
        /// </summary>
        public AssignmentChanges<Region, Site> GetSiteAssignments(
            IEnumerable<DbEntityEntry<Region>> regions,
            IEnumerable<DbEntityEntry<Site>> sites
        )
        {
            // Same procedure as GetLocationAssignments one level up: regions as parents, sites as
            // children.
            var changes = new AssignmentChanges<Region, Site>();

            foreach (var entry in sites)
            {
                var site = entry.Entity;

                switch (entry.State)
                {
                    case EntityState.Added:
                        {
                            if (site.Region != null)
                            {
                                // A new site counts as added to its region only if the Region
                                // navigation is set.
                                changes.AddedChild(site.Region, site);
                            }

                            break;
                        }
                    case EntityState.Modified:
                        {
                            // if region changed, mark the new region modified with this child
                            if (IsRegionChanged(entry))
                            {
                                if (site.Region != null)
                                {
                                    // Needs the Region navigation; a change made only through
                                    // RegionId with no loaded region records no addition.
                                    changes.AddedChild(site.Region, site);
                                }

                                // and the old region
                                var oldRegionId = (int?)entry.OriginalValues["RegionId"];
                                // Only tracked regions can be matched by the original RegionId; an
                                // old region not in the tracker gets no removal row.
                                var oldRegion = regions.FirstOrDefault(p => p.Entity.RegionId == oldRegionId)?.Entity;
                                if (oldRegion != null)
                                {
                                    changes.RemovedChild(oldRegion, site);
                                }
                            }

                            break;
                        }
                    case EntityState.Deleted:
                        {
                            // The region passed on is the navigation property, so both it and the
                            // foreign key are checked.
                            if (site.RegionId != null && site.Region != null)
                            {
                                // The region object is the dictionary key, so the region's audit
                                // finds this only if it is the same tracked object.
                                changes.RemovedChild(site.Region, site);
                            }

                            break;
                        }
                }
            }

            return changes;
        }

        /// <summary>
        /// Analyzer history changes have to be found as follows
        /// Get all histories related to the analyzer, split into added / removed / modified
        /// </summary>
        public IEnumerable<EditPropertyDetails> GetHistoryChanges(DbEntityEntry<Analyzer> analyzerEntry,
            IEnumerable<DbEntityEntry<AnalyzerHistory>> histories, IEnumerable<DbEntityEntry<Location>> locations)
        {
            // Returns zero, one or two rows: one for a new analyzer, two (a heading row and a
            // value row) for an existing one.
            var changes = new List<EditPropertyDetails>();

            // Deleted or detached analyzers report no history, so a deleted analyzer's audit
            // carries only its name.
            if (analyzerEntry.State == EntityState.Deleted || analyzerEntry.State == EntityState.Detached) { return changes; }

            var analyzer = analyzerEntry.Entity;

            // Current side of a history row: its date, or "---" when there is none, then " - " and
            // the location description, which is empty when Location is not loaded.
            string BuildNewDetails(DbEntityEntry<AnalyzerHistory> history)
            {
                var current = history.Entity;

                return DateFormatter.ToDate(current.AsOfDate, fallback: "---") + " - " + current.Location?.Description;
            }

            // Original side of a history row, built from the tracker's original AsOfDate and
            // LocationId plus the location's original Description.
            string BuildOldDetails(DbEntityEntry<AnalyzerHistory> history)
            {
                var originalAsOfDate = history.OriginalValues["AsOfDate"] as DateTimeOffset?;
                var originalLocation = history.OriginalValues["LocationId"] as int?;
                // The original location is looked up only among tracked location entries.
                var locationEntry = locations.FirstOrDefault(p => p.Entity.LocationId == originalLocation);

                if (locationEntry != null)
                {
                    var locationName = locationEntry.OriginalValues["Description"];
                    return string.Format("{0} - {1}", DateFormatter.ToDate(originalAsOfDate, fallback: "---"), locationName);
                }

                // When the original location is not tracked, null is returned; string.Join then
                // treats that item as empty text, leaving a blank line in the old list.
                return null;
            }

            // Matches by the object reference so histories of a new analyzer, whose key may not be
            // set yet, are still found; the id check covers histories that reference the analyzer
            // only by key.
            var ourHistories = histories.Where(p => ReferenceEquals(p.Entity.Analyzer, analyzer) || p.Entity.AnalyzerId == analyzer.AnalyzerId);

            var newHistories = new List<string>();
            var oldHistories = new List<string>();

            // Added histories fill the new list, deleted ones fill the old list, and modified ones
            // fill both, so an edited row shows up as removed and re-added.
            foreach (var history in ourHistories)
            {
                switch (history.State)
                {
                    case EntityState.Added:
                        {
                            newHistories.Add(BuildNewDetails(history));
                            break;
                        }
                    case EntityState.Modified:
                        {
                            oldHistories.Add(BuildOldDetails(history));
                            newHistories.Add(BuildNewDetails(history));
                            break;
                        }
                    case EntityState.Deleted:
                        {
                            oldHistories.Add(BuildOldDetails(history));
                            break;
                        }
                }
            }

            // Entries are joined one per line, e.g. two added rows give "date1 - Lab A" and "date2
            // - Lab B" on separate lines; an empty side becomes an empty string.
            if (newHistories.Any() || oldHistories.Any())
            {
                string newDetails = newHistories.Any()
                    ? string.Join(Environment.NewLine, values: newHistories)
                    : string.Empty;

                string oldDetails = oldHistories.Any()
                    ? string.Join(Environment.NewLine, values: oldHistories)
                    : string.Empty;

                // if added, report prints out empty before/after as such:
                //
                // title/    |  Value Label  | 
                // Location  |               |  // <-- hidden because empty
                // History   |   previous    |  // <-- hidden because empty
                // Changes   |   new changes |
                //
                // if this is an added, only add New Changes
                if (analyzer.IsNew)
                {
                    // The leading newline starts the list on its own line below the History label;
                    // the old side is null, as for other added-entity rows.
                    changes.Add(new EditPropertyDetails(
                        displayProperty: DsResources.History,
                        oldValueText: null,
                        newValueText: Environment.NewLine + newDetails
                    )
                    {
                        HideLabelIfNoValue = true
                    });
                }
                else
                {
                    // The first row carries only the Removed/Added history headings; HideValues
                    // keeps its text from printing.
                    changes.Add(new EditPropertyDetails(
                        oldValueLabel: DsResources.Audit_RemovedHistory,
                        newValueLabel: DsResources.Audit_AddedHistory,
                        oldValueText: oldDetails,
                        newValueText: newDetails
                    )
                    {
                        HideLabelIfNoValue = true,
                        HideValues = true
                    });
                    // The second row, with no property label, prints the actual old and new
                    // history lines under those headings.
                    changes.Add(new EditPropertyDetails(
                        displayProperty: null,
                        oldValueText: oldDetails,
                        newValueText: newDetails
                    ));
                }
            }

            return changes;
        }

        /// <summary>
        /// Scans every tracked analyzer and stops at the first Modified entry whose AnalyzerName
        /// differs from its original; added or deleted analyzers never count.
        /// </summary>
        public bool IsAnyAnalyzerNameChanged(DbContext ctx)
        {
            foreach (var analyzerEntry in ctx.ChangeTracker.Entries<Analyzer>())
            {
                if (IsChanged(analyzerEntry, nameof(Analyzer.AnalyzerName), out var oldName, out var newName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only Modified entries are compared; any other state returns false with both out values
        /// null, so callers cannot read original values for added or deleted rows through this.
        /// </summary>
        protected bool IsChanged<T>(DbEntityEntry<T> entry, string propertyName, out object oldValue, out object newValue)
            where T : ObjectBase
        {
            if (entry.State != EntityState.Modified)
            {
                oldValue = null;
                newValue = null;
                return false;
            }

            // Both values are read through the property name string, so a name that is not a
            // mapped property of the entity fails here rather than returning false.
            oldValue = entry.OriginalValues[propertyName];
            newValue = entry.CurrentValues[propertyName];

            // The static Equals treats two nulls as equal and compares boxed values by their own
            // Equals, so 5 vs 5 is unchanged while null vs 5 is changed.
            var changed = !Equals(oldValue, newValue);
            return changed;
        }

        /// <summary>
        /// Counts a location as moved when SiteId changed, or when the key is still empty but a
        /// Site object is attached.
        /// </summary>
        protected bool IsSiteChanged(DbEntityEntry<Location> entry)
        {
            var location = entry.Entity;

            if (!IsChanged(entry, nameof(Location.SiteId), out _, out _))
            {
                // Covers a location placed on a site not saved yet: SiteId has no value but Site
                // is set, so the foreign-key comparison alone would miss the move.
                return !location.SiteId.HasValue && location.Site != null;
            }

            return true;
        }

        /// <summary>
        /// Same test as IsSiteChanged, applied to a site's RegionId and Region.
        /// </summary>
        protected bool IsRegionChanged(DbEntityEntry<Site> entry)
        {
            var site = entry.Entity;

            if (!IsChanged(entry, nameof(Site.RegionId), out _, out _))
            {
                // A site attached to an unsaved region has no RegionId yet but a Region object,
                // and is treated as moved.
                return !site.RegionId.HasValue && site.Region != null;
            }

            return true;
        }

        /// <summary>
        /// Maps each parent to the children that joined it and to those that left it; a parent
        /// appears only after a child has been recorded against it.
        /// </summary>
        public class AssignmentChanges<TParent, TChild>
        {
            public AssignmentChanges()
            {
                Added = new Dictionary<TParent, List<TChild>>();
                Removed = new Dictionary<TParent, List<TChild>>();
            }

            /// <summary>
            /// A parent with no recorded moves returns false, which lets callers skip the
            /// Added/Removed rows altogether.
            /// </summary>
            public bool Any(TParent parent) => Added.ContainsKey(parent) || Removed.ContainsKey(parent);

            private Dictionary<TParent, List<TChild>> Added { get; }
            private Dictionary<TParent, List<TChild>> Removed { get; }

            /// <summary>
            /// The child list for a parent is created on first use; the same child recorded twice
            /// appears twice.
            /// </summary>
            public void AddedChild(TParent parent, TChild child)
            {
                if (!Added.TryGetValue(parent, out var addedList))
                {
                    Added[parent] = addedList = new List<TChild>();
                }

                addedList.Add(child);
            }

            public void RemovedChild(TParent parent, TChild child)
            {
                if (!Removed.TryGetValue(parent, out var removedList))
                {
                    Removed[parent] = removedList = new List<TChild>();
                }

                removedList.Add(child);
            }

            /// <summary>
            /// Returns an empty list rather than null for parents with no additions, so callers can
            /// Select and Join without checks.
            /// </summary>
            public IEnumerable<TChild> GetAdded(TParent parent)
            {
                Added.TryGetValue(parent, out var list);
                return list ?? new List<TChild>();
            }

            public IEnumerable<TChild> GetRemoved(TParent parent)
            {
                Removed.TryGetValue(parent, out var list);
                return list ?? new List<TChild>();
            }
        }
    }
}
