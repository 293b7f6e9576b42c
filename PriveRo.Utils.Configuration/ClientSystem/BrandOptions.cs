/*
 * Holds a brand's display and contact settings as plain strings, all null until set; nothing here
 * validates or fills them in.
 */
namespace PriveRo.Utils.Configuration.ClientSystem
{
    public class BrandOptions
    {
        public string BrandName { get; set; }

        public string Title { get; set; }

        public string LogoName { get; set; }

        public string BrandColor { get; set; }

        public string FavIconFileName { get; set; }

        public string TsPhone { get; set; }

        public string Email { get; set; }

        public string SiteLink { get; set; }

        public string MainHost { get; set; }
    }
}
