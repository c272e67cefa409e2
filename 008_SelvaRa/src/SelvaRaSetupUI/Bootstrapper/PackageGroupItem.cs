using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.Bootstrapper
{
    /// <summary>
    /// A package id listed under a parent id with a display name, used to group packages.
    /// </summary>
    public class PackageGroupItem
    {
        public PackageGroupItem(string parentID, string packageID, string displayName)
        {
            this.ParentID = parentID;
            this.PackageID = packageID;
            this.DisplayName = displayName;
        }

        /// <summary>
        /// Gets the parent id.
        /// </summary>
        /// <value>
        /// The parent id.
        /// </value>
        public string ParentID { get; }

        /// <summary>
        /// Gets the package id.
        /// </summary>
        /// <value>
        /// The package id.
        /// </value>
        public string PackageID { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; }
    }
}
