using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.Bootstrapper
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Related bundle information.
    /// </summary>
    public class RelatedBundle
    {
        /// <summary>
        /// Instantiate a new RelatedBundle.
        /// </summary>
        /// <param name="e"></param>
        public RelatedBundle(DetectRelatedBundleEventArgs e)
        {
            // Copies the detect event values so they stay available after the event handler
            // returns.
            this.ProductCode = e.ProductCode;
            this.RelationType = e.RelationType;
            this.BundleTag = e.BundleTag;
            this.PerMachine = e.PerMachine;
            this.Version = e.Version;
            this.Operation = e.Operation;
        }

        /// <summary>
        /// Gets the ProductCode of the related bundle.
        /// </summary>
        public string ProductCode { get; }

        /// <summary>
        /// Gets the Relationship Type to the related bundle.
        /// </summary>
        public RelationType RelationType { get; }

        /// <summary>
        /// Gets the BundleTag of the related bundle.
        /// </summary>
        public string BundleTag { get; }

        /// <summary>
        /// Gets bool value whether the related bundle is per machine install.
        /// </summary>
        public bool PerMachine { get; }

        /// <summary>
        /// Gets version of the related bundle
        /// </summary>
        public Version Version { get; }

        /// <summary>
        /// Operation to execute on the package.
        /// </summary>
        public RelatedOperation Operation { get; }
    }
}
