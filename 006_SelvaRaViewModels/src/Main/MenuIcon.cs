/*
 * Holds one icon string for each visual state: normal, hover, selected and disabled.
 */
namespace SelvaRa.ViewModels.Main
{
    public class MenuIcon
    {
        public string Normal { get; set; }
        public string Hover { get; set; }
        public string Selected { get; set; }
        public string Disabled { get; set; }
    }
}
