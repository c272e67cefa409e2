using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace SelvaRaSetupUI.Bootstrapper
{
    /// <summary>
    /// The bundle described by the manifest, holding its conditions, packages and package groups.
    /// </summary>
    public class Bundle
    {
        /// <summary>
        /// Name of the manifest element the bundle conditions are read from.
        /// </summary>
        public const string BundleConditionsElementName = "WixBalCondition";
        public const string BundlePropertiesElementName = "WixBundleProperties";

        private Engine _engine;

        public Bundle(Engine engine, XElement bundleManifestData)
        {
            _engine = engine;

            this.ManifestElement = bundleManifestData;

            // Id is required and the constructor throws without it; DisplayName and UpgradeCode
            // may be null.
            this.ID = this.ManifestElement.Attribute("Id").Value;
            this.DisplayName = this.ManifestElement.Attribute("DisplayName")?.Value;
            this.UpgradeCode = this.ManifestElement.Attribute("UpgradeCode")?.Value;

            // All three are created as Lists because the Add methods cast back to List; another
            // collection type breaks them.
            this.Conditions = new List<Condition>();
            this.Packages = new List<BundlePackage>();
            this.PackageGroupItems = new List<PackageGroupItem>();
        }
        protected XElement ManifestElement { get; }
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string ID { get; }

        /// <summary>
        /// Gets the Upgrade code
        /// </summary>
        /// <value>
        /// Upgradecode for the bundle
        /// </value>
        public string UpgradeCode { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; }

        /// <summary>
        /// Gets the conditions.
        /// </summary>
        /// <value>
        /// The conditions.
        /// </value>
        public IEnumerable<Condition> Conditions { get; }

        /// <summary>
        /// Gets the packages.
        /// </summary>
        /// <value>
        /// The packages.
        /// </value>
        public IEnumerable<BundlePackage> Packages { get; }

        /// <summary>
        /// Gets the package group items
        /// </summary>
        public IEnumerable<PackageGroupItem> PackageGroupItems { get; }

        /// <summary>
        /// Adds the condition.
        /// </summary>
        /// <param name="conditions">The conditions.</param>
        /// <param name="message">The message.</param>
        public void AddCondition(string conditions, string message)
        {
            // Empty or null conditions are dropped, so every stored Condition has a non-empty
            // expression.
            if (!string.IsNullOrEmpty(conditions))
            {
                (this.Conditions as List<Condition>).Add(new Condition(conditions, message));
            }
        }

        /// <summary>
        /// Adds the package.
        /// </summary>
        /// <param name="package">The package.</param>
        public void AddPackage(BundlePackage package)
        {
            (this.Packages as List<BundlePackage>).Add(package);
        }

        /// <summary>
        /// Adds the package group item
        /// </summary>
        /// <param name="parentID"></param>
        /// <param name="packageID"></param>
        /// <param name="displayName"></param>
        public void AddPackageGroupItem(string parentID, string packageID, string displayName)
        {
            (this.PackageGroupItems as List<PackageGroupItem>).Add(new PackageGroupItem(parentID, packageID, displayName));
        }

        /// <summary>
        /// Gets the given version variable from the engine
        /// </summary>
        /// <param name="name">Name of the given variable</param>
        /// <returns></returns>
        public Version GetVersionVariable(string name)
        {
            // Unlike BootstrapperData, none of these three accessors checks Contains first, so a
            // missing name falls to the engine's indexer.
            return _engine.VersionVariables[name];
        }

        /// <summary>
        /// Gets the given numeric variable
        /// </summary>
        /// <param name="name">Name of the variable</param>
        /// <returns></returns>
        public long GetNumericVariables(string name)
        {
            return _engine.NumericVariables[name];
        }

        /// <summary>
        /// Gets the given string variable
        /// </summary>
        /// <param name="name">Name of the variable</param>
        /// <returns></returns>
        public string GetStringVariables(string name)
        {
            return _engine.StringVariables[name];
        }

        /// <summary>
        /// Gets and sets the detected state data.
        /// </summary>
        /// <value>
        /// The detected state data.
        /// </value>
        public DetectRelatedBundleEventArgs DetectedStateData { get; set; }
    }
}
