using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.Bootstrapper
{
    /// <summary>
    /// Reads the BootstrapperApplicationData.xml that Burn lays out beside the bootstrapper
    /// application into a <see cref="Bundle"/> with its conditions, packages, features and package
    /// groups.
    /// </summary>
    public static class BundleManifest
    {
        public const string FileName = "BootstrapperApplicationData.xml";

        /// <summary>
        /// Name of the manifest element each PackageGroupItem is read from.
        /// </summary>
        public const string PackageGroupItemElementName = "PackageGroupItem";

        public static Bundle Load(Engine engine, string path)
        {
            // Elements are matched by local name, so the manifest's XML namespace does not matter.
            List<XElement> elements = XDocument.Load(path).Root.Elements().ToList();

            var bundle = new Bundle(engine, Named(elements, Bundle.BundlePropertiesElementName).First());

            foreach (XElement element in Named(elements, Bundle.BundleConditionsElementName))
            {
                bundle.AddCondition(element.Attribute("Condition")?.Value, element.Attribute("Message")?.Value);
            }

            foreach (XElement element in Named(elements, BundlePackage.PackagePropertiesElementName))
            {
                bundle.AddPackage(new BundlePackage(engine, element));
            }

            // A feature whose package is not in the manifest is dropped.
            foreach (XElement element in Named(elements, PackageFeature.FeatureInfoElementName))
            {
                var feature = new PackageFeature(engine, element);
                BundlePackage package = bundle.Packages.FirstOrDefault(p => p.ID == feature.PackageID);
                if (package != null)
                {
                    feature.Package = package;
                    package.AddFeature(feature);
                }
            }

            foreach (XElement element in Named(elements, PackageGroupItemElementName))
            {
                bundle.AddPackageGroupItem(element.Attribute("ParentId")?.Value, element.Attribute("PackageId")?.Value,
                    element.Attribute("DisplayName")?.Value);
            }

            return bundle;
        }

        private static IEnumerable<XElement> Named(IEnumerable<XElement> elements, string name)
        {
            return elements.Where(e => e.Name.LocalName == name);
        }
    }
}
