using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SelvaRaSetupUI.Bootstrapper;

namespace SelvaRaSetupUI.View.ViewModels
{
    /// <summary>
    /// One entry of the Features page: a bundle package, or a container grouping packages. Selected
    /// by default.
    /// </summary>
    public class Feature : Notifier
    {
        public Feature(BundlePackage package)
            : this(package.ID, package.DisplayName)
        {
            Package = package;
        }

        public Feature(string id, string displayName)
        {
            ID = id;
            DisplayName = displayName;
            SubFeatures = new List<Feature>();
            IsSelected = true;
        }

        public BundlePackage Package { get; }
        public string ID { get; }
        public string DisplayName { get; }
        public List<Feature> SubFeatures { get; }

        /// <summary>
        /// Packages without a display name are not shown.
        /// </summary>
        public bool IsVisible => !string.IsNullOrEmpty(DisplayName);

        public bool IsSelected { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }

        /// <summary>
        /// A container needs no space of its own.
        /// </summary>
        public ulong BytesRequired => Package?.InstallSize ?? 0;

        /// <summary>
        /// Selected packages are planned present, the others absent; clearing a container clears
        /// what it holds.
        /// </summary>
        public void ApplySelections()
        {
            if (Package != null)
            {
                Package.Action = IsSelected ? RequestState.Present : RequestState.Absent;
            }

            foreach (Feature feature in SubFeatures)
            {
                if (!IsSelected)
                {
                    feature.IsSelected = false;
                }
                feature.ApplySelections();
            }
        }
    }
}
