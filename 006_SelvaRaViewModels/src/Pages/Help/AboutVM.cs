using SelvaRa.Localization;
using SelvaRa.Library;
using SelvaRa.Objects.Formatting;
using System;
using System.Reflection;

namespace SelvaRa.ViewModels.Pages.Help
{
    /// <summary>
    /// The About page: the product, its version and copyright as the running application states
    /// them, and the activated server type.
    /// </summary>
    public class AboutVM : PageContent
    {
        public AboutVM() : base(DsResources.About, PageType.About)
        {
            _bindManager.RebindOnDataSourceChanged = false;
            _bindManager.RebindOnDataUpdated = false;
            _bindManager.RebindOnGeographyChanged = false;

            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            ProductName = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? assembly.GetName().Name;
            Version = assembly.GetName().Version?.ToString();
            Copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;
        }

        public string ProductName { get; }

        public string Version { get; }

        public string Copyright { get; }

        public string ServerType
        {
            get => GetNotifyProperty<string>();
            private set => SetNotifyProperty(value);
        }

        protected override void BindDataInternal()
        {
            ServerType = Settings.Activations?.ServerType.GetName() ?? KnownFormat.DoubleDash;
        }
    }
}
