using System.Xml.Linq;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.Bootstrapper
{
    /// <summary>
    /// One feature of a package in the bundle manifest, with its current state and the state chosen
    /// in the wizard.
    /// </summary>
    public class PackageFeature
    {
        /// <summary>
        /// Name of the manifest element each PackageFeature is built from.
        /// </summary>
        public const string FeatureInfoElementName = "WixPackageFeatureInfo";
        private Engine _engine;
        private string _installConditionXml;

        public PackageFeature(Engine engine, XElement featureManifestData)
        {
            _engine = engine;

            this.ManifestElement = featureManifestData;
            // Id and PackageId are required; if either is missing, reading Value on null throws in
            // the constructor.
            this.ID = this.ManifestElement.Attribute("Id").Value;
            this.PackageID = this.ManifestElement.Attribute("PackageId").Value;
            this.DisplayName = this.ManifestElement.Attribute("DisplayName")?.Value;
            // Taken from the Absent attribute being "yes" in any case; a missing attribute gives
            // false.
            this.IsOptional = this.ManifestElement.Attribute("Absent")?.Value.ToLower() == "yes";

            // Unlike BundlePackage this defaults to an empty condition, so InstallCondition relies
            // on how the engine evaluates an empty string.
            _installConditionXml = this.ManifestElement.Attribute("InstallCondition")?.Value ?? string.Empty;
        }
        protected XElement ManifestElement { get; }
        /// <summary>
        /// Gets the id of the feature.
        /// </summary>
        /// <value>
        /// The id of the feature.
        /// </value>
        public string ID { get; }

        /// <summary>
        /// Id of the package that owns this feature, used to match it to a BundlePackage.
        /// </summary>
        public string PackageID { get; }

        /// <summary>
        /// Gets the display name of the feature.
        /// </summary>
        /// <value>
        /// The display name of the feature.
        /// </value>
        public string DisplayName { get; }

        /// <summary>
        /// Gets whether the feature is optional.
        /// </summary>
        /// <value>
        /// Whether the feature is optional.
        /// </value>
        public bool IsOptional { get; }

        /// <summary>
        /// Gets and sets the <see cref="Package"/> this feature is contained in.
        /// </summary>
        /// <value>
        /// The <see cref="Package"/> this feature is contained in.
        /// </value>
        public BundlePackage Package { get; set; }
        /// <summary>
        /// Gets whether the feature should be installed based on a given condition.
        /// </summary>
        public bool InstallCondition => _engine.EvaluateCondition(_installConditionXml);

        /// <summary>
        /// Gets and sets the <see cref="FeatureState"/> of this feature at the time of initialization.
        /// </summary>
        public FeatureState CurrentState { get; set; }

        /// <summary>
        /// Gets and sets the <see cref="FeatureState"/> of this feature based on user interaction with the setup
        /// wizard.
        /// </summary>
        public FeatureState DesiredState { get; set; }
    }
}
