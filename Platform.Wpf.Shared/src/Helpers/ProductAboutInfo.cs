using System.Reflection;

namespace Platform.Wpf.Shared.Helpers
{
    public static class ProductAboutInfo
    {
        public static string AssemblyVersion => Assembly.GetEntryAssembly().GetName().Version.ToString();

        public static string AssemblyDescription
        {
            get
            {
                // Passing false skips inherited attributes; only the first match is read.
                var description = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (description.Length > 0)
                {
                    return ((AssemblyDescriptionAttribute)description[0]).Description;
                }

                return string.Empty;
            }
        }

        public static string AssemblyProduct
        {
            get
            {
                var product = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (product.Length > 0)
                {
                    return ((AssemblyProductAttribute)product[0]).Product;
                }

                return string.Empty;
            }
        }

        public static string AssemblyCopyright
        {
            get
            {
                var copyrights = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (copyrights.Length > 0)
                {
                    return ((AssemblyCopyrightAttribute)copyrights[0]).Copyright;
                }

                return string.Empty;
            }
        }

        public static string AssemblyCompany
        {
            get
            {
                var companies = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (companies.Length > 0)
                {
                    return ((AssemblyCompanyAttribute)companies[0]).Company;
                }

                return string.Empty;
            }
        }
    }
}
