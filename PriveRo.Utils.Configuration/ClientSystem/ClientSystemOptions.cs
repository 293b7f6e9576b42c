/*
 * Client system settings: several strings plus nested brand settings.
 */
namespace PriveRo.Utils.Configuration.ClientSystem
{
    public class ClientSystemOptions
    {
        public ClientSystemOptions()
        {
            // Created here so brand fields can be set at once; the public setter may still replace
            // it with null.
            BrandOptions = new BrandOptions();
        }

        public string Name { get; set; }

        public string ExportPackageName { get; set; }

        public BrandOptions BrandOptions { get; set; }

        public string MetricaId { get; set; }

        public string IgsHost { get; set; }

        public string RelativeDomain { get; set; }
    }
}
