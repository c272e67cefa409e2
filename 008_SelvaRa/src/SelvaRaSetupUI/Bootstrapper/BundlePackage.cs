using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.Bootstrapper
{
    /// <summary>
    /// One package from the bundle manifest, plus the detect, plan and apply state the UI fills in
    /// as the engine reports on it.
    /// </summary>
    public class BundlePackage
    {
        #region Private/Protected Data Members

        public const string PackagePropertiesElementName = "WixPackageProperties";

        private Engine _engine;
        private string _installConditionXml;
        #endregion

        #region Private/Protected Methods

        /// <summary>
        /// Creates a new Package object.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="packageManifestData">The package manifest data.</param>
        public BundlePackage(Engine engine, XElement packageManifestData)
        {
            _engine = engine;
            this.ManifestElement = packageManifestData;

            // Package is the only attribute required here; if it is missing, Value is read on null
            // and the constructor throws.
            this.ID = this.ManifestElement.Attribute("Package").Value;
            this.DisplayName = this.ManifestElement.Attribute("DisplayName")?.Value;
            this.Description = this.ManifestElement.Attribute("Description")?.Value;

            // A missing size attribute counts as zero, but a present value that is not an unsigned
            // integer makes ulong.Parse throw.
            this.DownloadSize = ulong.Parse(this.ManifestElement.Attribute("DownloadSize")?.Value ?? "0");
            this.PackageSize = ulong.Parse(this.ManifestElement.Attribute("PackageSize")?.Value ?? "0");
            this.InstallSize = ulong.Parse(this.ManifestElement.Attribute("InstalledSize")?.Value ?? "0");

            // With no condition in the manifest this defaults to "1", so InstallCondition
            // evaluates true and the package is always eligible.
            _installConditionXml = this.ManifestElement.Attribute("InstallCondition")?.Value ?? "1";
            
            // Compared case-insensitively against "yes"; a missing attribute or any other value
            // gives false.
            this.IsPermanent = this.ManifestElement.Attribute("Permanent")?.Value.ToLower() == "yes";
            this.IsVital = this.ManifestElement.Attribute("Vital")?.Value.ToLower() == "yes";
            this.Cache = this.ManifestElement.Attribute("Cache")?.Value.ToLower() == "yes";

            // Created as a List so AddFeature can cast back to it; replacing this with another
            // collection type breaks AddFeature.
            this.Features = new List<PackageFeature>();
        }

        #endregion

        protected XElement ManifestElement { get; }
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string ID { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; }

        /// <summary>
        /// Gets the size of the download.
        /// </summary>
        /// <value>
        /// The size of the download.
        /// </value>
        public ulong DownloadSize { get; }

        /// <summary>
        /// Gets the size of the package.
        /// </summary>
        /// <value>
        /// The size of the package.
        /// </value>
        public ulong PackageSize { get; }

        /// <summary>
        /// Gets the size of the install.
        /// </summary>
        /// <value>
        /// The size of the install.
        /// </value>
        public ulong InstallSize { get; }

        /// <summary>
        /// Gets the features.
        /// </summary>
        /// <value>
        /// The features.
        /// </value>
        public IEnumerable<PackageFeature> Features { get; }

        /// <summary>
        /// Adds the feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public void AddFeature(PackageFeature feature)
        {
            (this.Features as List<PackageFeature>).Add(feature);
        }

        /// <summary>
        /// Evaluated by the engine on every read, so the result follows the current values of the
        /// variables the condition refers to.
        /// </summary>
        public bool InstallCondition => _engine.EvaluateCondition(_installConditionXml);

        /// <summary>
        /// Returns whether the package is permanent.
        /// </summary>
        /// <value>
        /// return true if the package is permanent; otherwise, false.
        /// </value>

        public bool IsPermanent { get; }

        /// <summary>
        /// Gets if the package is vital.
        /// </summary>
        /// <value>
        /// If the package is vital.
        /// </value>
        public bool IsVital { get; }

        /// <summary>
        /// Gets the cache.
        /// </summary>
        /// <value>
        /// The cache.
        /// </value>
        public bool Cache { get; }

        /// <summary>
        /// Gets and sets the detected state data.
        /// </summary>
        /// <value>
        /// The detected state data.
        /// </value>
        public DetectRelatedMsiPackageEventArgs DetectedStateData { get; set; }

        /// <summary>
        /// Gets the state of the package on the machine.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public PackageState State { get; set; }

        /// <summary>
        /// Gets and sets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public RequestState Action { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Package"/> requires a reinstall.
        /// </summary>
        /// <value>
        ///   <c>true</c> if requires reinstall: otherwise, <c>false</c>.
        /// </value>
        public bool RequiresReinstall =>
            this.DetectedStateData?.Operation == RelatedOperation.MinorUpdate ||
            this.DetectedStateData?.Operation == RelatedOperation.MajorUpgrade ||
            this.DetectedStateData?.Operation == RelatedOperation.Repair;

        /// <summary>
        /// Gets a value indicating whether this package is schedule for cache.
        /// </summary>
        /// <value>
        /// <c>true</c> if this package schedule for cache; otherwise, <c>false</c>.
        /// </value>
        public bool IsScheduleForCache => (State != PackageState.Present || RequiresReinstall) &&
            (Action == RequestState.Cache || Action == RequestState.Repair || Action == RequestState.Present);

        /// <summary>
        /// Gets a value indicating whether this package is schedule for install.
        /// </summary>
        /// <value>
        /// <c>true</c> if this package schedule for install; otherwise, <c>false</c>.
        /// </value>
        public bool IsScheduleForInstall => (State != PackageState.Present || RequiresReinstall) &&
            (Action == RequestState.Present || Action == RequestState.Repair);

        /// <summary>
        /// Gets and sets whether this <see cref="BundlePackage" /> has been acquired.
        /// </summary>
        /// <value>
        ///   <c>true</c> if acquired; otherwise, <c>false</c>.
        /// </value>
        public bool IsAcquired { get; set; }

        /// <summary>
        /// Gets and sets whether this <see cref="BundlePackage" /> has been applied.
        /// </summary>
        /// <value>
        ///   <c>true</c> if applied; otherwise, <c>false</c>.
        /// </value>
        public bool IsApplied { get; set; }

        /// <summary>
        /// Gets if this package had a post install successfull event.
        /// </summary>
        /// <value>
        ///   <c>true</c> if has same state after apply; otherwise, <c>false</c>.
        /// </value>
        public bool IsActionSuccess
        {
            // True when nothing was requested, when the state already matches the request (for
            // example Absent or Unknown with Absent or ForceAbsent, Present with Present, Cached
            // with Cache), or when the package is marked applied.
            get
            {
                return
                    (this.Action == RequestState.None) ||
                    ((this.State == PackageState.Absent || this.State == PackageState.Unknown) &&
                        (this.Action == RequestState.Absent || this.Action == RequestState.ForceAbsent)) ||
                    (this.State == PackageState.Present && this.Action == RequestState.Present) ||
                    (this.State == PackageState.Cached && this.Action == RequestState.Cache) ||
                    this.IsApplied;
            }
        }
    }
}
