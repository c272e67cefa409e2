namespace SelvaRaSetupUI.Bootstrapper
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Packages that are related to the current bundle
    /// </summary>
    public class RelatedMsiPackage
    {
        /// <summary>
        /// Instantiate a new RelatedMsiPackage
        /// </summary>
        /// <param name="e"></param>
        public RelatedMsiPackage(DetectRelatedMsiPackageEventArgs e)
        {
            // Copies the detect event values so the related MSI can be listed after the event has
            // been handled.
            this.PackageId = e.PackageId;
            this.ProductCode = e.ProductCode;
            this.PerMachine = e.PerMachine;
            this.Version = e.Version;
            this.Operation = e.Operation;
        }

        /// <summary>
        /// Gets the PackageId associated with the product.
        /// </summary>
        public string PackageId { get; }

        /// <summary>
        /// Gets the ProductCode of the related package.
        /// </summary>
        public string ProductCode { get; }

        /// <summary>
        /// Gets whether the related package is per machine.
        /// </summary>
        public bool PerMachine { get; }

        /// <summary>
        /// Gets the version of the related package.
        /// </summary>
        public Version Version { get; }

        /// <summary>
        /// Gets the operation that should be performed on the related package.
        /// </summary>
        public RelatedOperation Operation { get; }
    }
}
