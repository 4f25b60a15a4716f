/*
 * Holds the application's branding as process-wide static state: bitmaps and icon, product name
 * and description, company contact text and links, and visibility values for optional UI parts.
 * Each private Set* method writes one brand's values into those properties in a single pass, and
 * the static constructor applies SetDynamic before any static property is first read. Properties
 * have private setters, so only this class changes them. A property that a Set* method does not
 * assign keeps its earlier value, either its initializer or whatever a previous Set* call left.
 * Three constants give identifiers that no Set* method touches.
 */
using System;
using System.Windows;
using System.Drawing;

namespace Platform.Wpf.Resources.Resources
{
    using Resources = Platform.Wpf.Resources.Properties.Resources;

    /// <summary>
    /// No instance state is declared. All branding lives in static properties, so every reader in
    /// the process sees the same brand, and whatever the last Set* call wrote is what all of them
    /// get.
    /// </summary>
    public class ChangableResourcesProvider
    {
        /// <summary>
        /// Constants are copied into calling code at compile time. Reading PlatformName,
        /// ApplicationId or CustomNotificationTemplateName therefore never triggers the static
        /// constructor, and changing one requires rebuilding every assembly that uses it.
        /// </summary>
        public const string PlatformName = "DynamicTradingPlatform";      

        public const string ApplicationId = "DynamicTradingPlatform";

        /// <summary>
        /// The images and the icon are System.Drawing objects from the generated Resources class,
        /// not WPF image sources; ConvertToBitmapImage can turn a Bitmap into a BitmapImage for WPF
        /// controls.
        /// </summary>
        public static Bitmap LoadingImage { get; private set; }
        public static Bitmap Logo { get; private set; }
        public static Bitmap SplashScreenBackground { get; private set; }
        public static Icon PlatformIcon { get; private set; }
        public static string ApplicationName { get; private set; }
        /// <summary>
        /// ApplicationDescription may be an empty string, as SetNORMEREL sets it, so code reading
        /// it should expect empty text as well as a full paragraph.
        /// </summary>
        public static string ApplicationDescription { get; private set; }
        public static string DxFeedDescription { get; private set; }
        /// <summary>
        /// It has no initializer, so before a Set* method runs it holds default(Visibility), which
        /// is Visible. Every Set* method in this class assigns it, most of them to Collapsed.
        /// </summary>
        public static Visibility DxFeedElementsVisibility { get; private set; }
        /// <summary>
        /// Initializers run before the static constructor body, so these are the values a Set*
        /// method leaves in place when it skips the property. SetDefault, SetReleaseDma,
        /// SetTorrizoCapital and Set_LanveRel never assign GetDxFeedDataVisibility or
        /// GetQuoteMediaDataVisibility, so if one of them runs first both stay Collapsed, whereas
        /// SetDynamic turns GetQuoteMediaDataVisibility to Visible.
        /// </summary>
        public static Visibility GetDxFeedDataVisibility { get; private set; } = Visibility.Collapsed;
        public static Visibility GetQuoteMediaDataVisibility { get; private set; } = Visibility.Collapsed;
        /// <summary>
        /// It starts Visible and only Set_LanveRel assigns it, setting it to Collapsed, so once
        /// that method runs no other Set* method here brings it back to Visible.
        /// </summary>
        public static Visibility ExtraDocsVisibility { get; private set; } = Visibility.Visible;
        public static string ApplicationCompany { get; private set; }
        public static string ApplicationCompanyAddress { get; private set; }
        /// <summary>
        /// ApplicationCompanyEmail and ApplicationCompanyWebSite are plain display text, while
        /// ApplicationCompanyEmailMailTo and ApplicationCompanyWebSiteNavigation are absolute Uri
        /// values. Each Set* method assigns the text and the Uri on separate lines, so editing a
        /// brand's contact means updating both, and the Uri string must keep its scheme or new Uri
        /// throws.
        /// </summary>
        public static string ApplicationCompanyEmail { get; private set; }
        public static Uri ApplicationCompanyEmailMailTo { get; private set; }
        public static string ApplicationCompanyWebSite { get; private set; }
        public static Uri ApplicationCompanyWebSiteNavigation { get; private set; }
        /// <summary>
        /// The legal, privacy and EULA links are separate properties even where a brand points all
        /// three at the same address, as SetNORVEVEX and both SetDORTELIN methods do, so each can
        /// be changed on its own.
        /// </summary>
        public static Uri ApplicationCompanyLegalInfo { get; private set; }
        public static Uri ApplicationCompanyPrivacyPolicy { get; private set; }
        public static Uri ApplicationCompanyEula { get; private set; }
        /// <summary>
        /// Every Set* method in this class assigns the same two addresses to DxFeedUri and
        /// DevexpertsUri, so these do not vary by brand.
        /// </summary>
        public static Uri DxFeedUri { get; private set; }
        public static Uri DevexpertsUri { get; private set; }

        /// <summary>
        /// Fixed text shared by all brands; as a const it is read without running the static
        /// constructor.
        /// </summary>
        public const string CustomNotificationTemplateName = "CustomDynamicNotificationTemplate";

        /// <summary>
        /// Runs once, before the first access to any static property here and after the property
        /// initializers, and applies the SetDynamic brand. Every Set* method builds Uri objects
        /// from literals, so a malformed string makes new Uri throw UriFormatException. That
        /// exception reaches callers as a TypeInitializationException and leaves the class unusable
        /// for the rest of the application domain.
        /// </summary>
        static ChangableResourcesProvider()
        {
            SetDynamic();
        }

        /// <summary>
        /// Sets every property except ExtraDocsVisibility, using the same three visibility values
        /// as SetDynamic (DxFeedElementsVisibility and GetDxFeedDataVisibility Collapsed,
        /// GetQuoteMediaDataVisibility Visible), and leaves ApplicationDescription as an empty
        /// string.
        /// </summary>
        private static void SetNORMEREL()
        {
            // Each Resources property read here is generated from the project's resource file, so
            // a renamed or missing entry fails the build instead of failing at run time.
            LoadingImage = Resources.Loading_NORMEREL;
            Logo = Resources.logowide_NormeRel;
            SplashScreenBackground = Resources.splash_screen_NORMEREL;
            PlatformIcon = Resources.logo_NORMEREL1;
            ApplicationName =  "SetSampleBrand";
            ApplicationDescription = "";
            ApplicationCompany = "SetSampleBrand";
            ApplicationCompanyAddress = "SampleBrand";
            ApplicationCompanyEmail = "SampleBrand";
            ApplicationCompanyEmailMailTo = new Uri("mailto:SampleBrand");
            ApplicationCompanyWebSite = "SampleBrand";
            ApplicationCompanyWebSiteNavigation = new Uri("https://samplebrand.example");
            ApplicationCompanyLegalInfo = new Uri("https://samplebrand.example");
            ApplicationCompanyPrivacyPolicy = new Uri("https://samplebrand.example");
            ApplicationCompanyEula = new Uri("https://samplebrand.example");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            // The same DxFeedDescription text is repeated in every Set* method except SetDefault,
            // so a wording change has to be made in each copy.
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Collapsed;
            GetDxFeedDataVisibility = Visibility.Collapsed;
            GetQuoteMediaDataVisibility = Visibility.Visible;
        }
         /// <summary>
         /// Shares its images, icon, product name and description with SetDORTELINMauritius and
         /// differs only in company, address, e-mail and web links, so an image or text change
         /// meant for both must be made in both methods.
         /// </summary>
         private static void SetDORTELINBahams()
        {
            LoadingImage = Resources.loading_DORTELIN;
            Logo = Resources.logowide_DORTELIN;
            SplashScreenBackground = Resources.splash_screen_DORTELIN;
            PlatformIcon = Resources.logo_DORTELIN;
            ApplicationName =  "Harborline Brokers";
            ApplicationDescription = "Harborline Brokers is a top-tier broker providing trading services for all your needs and services to both retail and institutional clients.";
            ApplicationCompany = "Harborline Brokers (Bahams) ";
            ApplicationCompanyAddress = " #Example House, No. 1 Example Street, Nassau, The Bahamas";
            ApplicationCompanyEmail = "support.bs@harborline.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:support.bs@harborline.example");
            ApplicationCompanyWebSite = "www.harborline.example/bs";
            ApplicationCompanyWebSiteNavigation = new Uri("https://www.harborline.example/bs");
            ApplicationCompanyLegalInfo = new Uri("https://www.harborline.example/bs/legal-documents/");
            ApplicationCompanyPrivacyPolicy = new Uri("https://www.harborline.example/bs/legal-documents/");
            ApplicationCompanyEula = new Uri("https://www.harborline.example/bs/legal-documents/");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Collapsed;
            GetDxFeedDataVisibility = Visibility.Collapsed;
            GetQuoteMediaDataVisibility = Visibility.Visible;
        }
           /// <summary>
           /// Uses the same visibility values as SetDORTELINBahams; its legal, privacy and EULA Uri
           /// properties all receive one address.
           /// </summary>
           private static void SetDORTELINMauritius()
        {
            LoadingImage = Resources.loading_DORTELIN;
            Logo = Resources.logowide_DORTELIN;
            SplashScreenBackground = Resources.splash_screen_DORTELIN;
            PlatformIcon = Resources.logo_DORTELIN;
            ApplicationName =  "Harborline Brokers";
            ApplicationDescription = "Harborline Brokers is a top-tier broker providing trading services for all your needs and services to both retail and institutional clients.";
            ApplicationCompany = "Harborline Brokers (Mauritius) ";
            ApplicationCompanyAddress = "Suite 100, 1st floor, Example Tower, Example Street, Port Louis, Mauritius";
            ApplicationCompanyEmail = "support@harborline.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:support@harborline.example");
            ApplicationCompanyWebSite = "www.harborline.example";
            ApplicationCompanyWebSiteNavigation = new Uri("https://harborline.example/");
            ApplicationCompanyLegalInfo = new Uri("https://harborline.example/legal-documents/");
            ApplicationCompanyPrivacyPolicy = new Uri("https://harborline.example/legal-documents/");
            ApplicationCompanyEula = new Uri("https://harborline.example/legal-documents/");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Collapsed;
            GetDxFeedDataVisibility = Visibility.Collapsed;
            GetQuoteMediaDataVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Loads its own four image resources and sets the three visibility values the same way as
        /// SetDynamic; one terms address serves the legal, privacy and EULA properties.
        /// </summary>
        private static void SetNORVEVEX()
        {
            LoadingImage = Resources.LoadingImageNORVEVEX;
            Logo = Resources.logowide_NORVEVEX1;
            SplashScreenBackground = Resources.splash_screen_NORVEVEX1;
            PlatformIcon = Resources.logo_NORVEVEX;
            ApplicationName =  "Alpine Desk";
            ApplicationDescription = "Alpine Desk provides end-to-end systematic trading solutions. This includes ultra low latency market data technologies, algo-trading development framework, proximity hosting and order routing services, to help hedge funds, market makers, proprietary desks and latency sensitive sell side firms to take the lead.";
            ApplicationCompany = "Alpine Holdings";
            ApplicationCompanyAddress = "1st Floor, Example Centre, Example Lane, London, EC0 0AA";
            ApplicationCompanyEmail = "enquiries@alpineholdings.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:enquiries@alpineholdings.example");
            ApplicationCompanyWebSite = "www.alpineholdings.example";
            ApplicationCompanyWebSiteNavigation = new Uri("https://www.alpineholdings.example/");
            ApplicationCompanyLegalInfo = new Uri("https://www.alpineholdings.example/terms-conditions/");
            ApplicationCompanyPrivacyPolicy = new Uri("https://www.alpineholdings.example/terms-conditions/");
            ApplicationCompanyEula = new Uri("https://www.alpineholdings.example/terms-conditions/");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Collapsed;
            GetDxFeedDataVisibility = Visibility.Collapsed;
            GetQuoteMediaDataVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Has its own loading image, logo and splash background but reuses
        /// Resources.platform_dynamic as its icon, the same icon SetDynamic uses, so replacing that
        /// resource changes both brands.
        /// </summary>
        private static void SetELVENO()
        {
            LoadingImage = Resources.LoadingImageELVENO;
            Logo = Resources.Logo_ELVENO;
            SplashScreenBackground = Resources.splash_screen_background_ELVENO;
            PlatformIcon = Resources.platform_dynamic;
            ApplicationName =  "Cedarpoint Brokerage";
            ApplicationDescription = "Cedarpoint Brokerage Inc provides end-to-end systematic trading solutions. This includes ultra low latency market data technologies, algo-trading development framework, proximity hosting and order routing services, to help hedge funds, market makers, proprietary desks and latency sensitive sell side firms to take the lead.";  
            ApplicationCompany = "Cedarpoint Brokerage Inc.";
            ApplicationCompanyAddress = "Cedarpoint Brokerage Inc. EXAMPLE CORPORATE CENTER, KINGSTOWN, ST VINCENT AND GRENADINES";
            ApplicationCompanyEmail = "support@cedarpoint.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:support@cedarpoint.example");
            ApplicationCompanyWebSite = "www.cedarpoint.example";
            ApplicationCompanyWebSiteNavigation = new Uri("https://cedarpoint.example");
            ApplicationCompanyLegalInfo = new Uri("https://trade.cedarpoint.example/policies");
            ApplicationCompanyPrivacyPolicy = new Uri("https://trade.cedarpoint.example/policie");
            ApplicationCompanyEula = new Uri("https://trade.cedarpoint.example/policies");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Collapsed;
            GetDxFeedDataVisibility = Visibility.Collapsed;
            GetQuoteMediaDataVisibility = Visibility.Visible;
        }

           /// <summary>
           /// This is the brand the static constructor applies, so these values are what readers
           /// see unless another Set* call runs afterwards. It assigns 21 of the 22 properties, all
           /// but ExtraDocsVisibility, which therefore keeps its Visible initializer.
           /// </summary>
           private static void SetDynamic()
        {
            LoadingImage = Resources.LoadingImageDynamic;
            Logo = Resources.logo_dynamic;
            SplashScreenBackground = Resources.splash_screen_background_dynamic;
            PlatformIcon = Resources.platform_dynamic;
            ApplicationName =  "Meridian Desk";
            ApplicationDescription = "Meridian Systems Solutions provides end-to-end systematic trading solutions. This includes ultra low latency market data technologies, algo-trading development framework, proximity hosting and order routing services, to help hedge funds, market makers, proprietary desks and latency sensitive sell side firms to take the lead.";  
            ApplicationCompany = "Meridian Systems Inc.";
            ApplicationCompanyAddress = "1 Example St, Sample City, 00000 Nevada";
            ApplicationCompanyEmail = "info@meridian.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:info@meridian.example");
            ApplicationCompanyWebSite = "www.meridian.example";
            ApplicationCompanyWebSiteNavigation = new Uri("https://www.meridian.example");
            // The file names contain spaces, so they are written percent-encoded as %20 inside the
            // literal.
            ApplicationCompanyLegalInfo = new Uri("https://meridian.example/il-docs/Meridian%20Terms%20of%20Service.pdf");
            ApplicationCompanyPrivacyPolicy = new Uri("https://meridian.example/il-docs/Meridian%20Privacy%20Policy.pdf");
            ApplicationCompanyEula = new Uri("https://meridian.example/meridian_eula.pdf");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Collapsed;
            GetDxFeedDataVisibility = Visibility.Collapsed;
            GetQuoteMediaDataVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Uses the same four images as SetReleaseDma and sets DxFeedElementsVisibility to
        /// Collapsed. It does not touch GetDxFeedDataVisibility, GetQuoteMediaDataVisibility or
        /// ExtraDocsVisibility, so they keep their earlier values: Collapsed, Collapsed and Visible
        /// if this were the first Set* call.
        /// </summary>
        private static void SetDefault()
        {
            LoadingImage = Resources.LoadingImage;
            Logo = Resources.logo_alnolor;
            SplashScreenBackground = Resources.splash_screen_background_daldabex;
            PlatformIcon = Resources.platform;
            ApplicationName =  "BLUEHILL.DESK";
            ApplicationDescription = "Bluehill Software Solutions provides end-to-end systematic trading solutions. This includes ultra low latency market data technologies, algo-trading development framework, proximity hosting and order routing services, to help hedge funds, market makers, proprietary desks and latency sensitive sell side firms to take the lead";  
            ApplicationCompany = "Bluehill Software Sp.z o.o";
            ApplicationCompanyAddress = "00 - 000 Sample City, Poland";
            ApplicationCompanyEmail = "info@bluehill.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:info@bluehill.example");
            ApplicationCompanyWebSite = "www.bluehill.example";
            ApplicationCompanyWebSiteNavigation = new Uri("http://www.bluehill.example");
            ApplicationCompanyLegalInfo = new Uri("http://www.bluehilldesk.example/go/en/legal");
            ApplicationCompanyPrivacyPolicy = new Uri("http://www.bluehilldesk.example/go/en/policy");
            ApplicationCompanyEula = new Uri("http://www.bluehilldesk.example/go/en/eula");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            // This is empty rather than the description the other brands carry, so a view showing
            // DxFeedDescription gets blank text for this brand.
            DxFeedDescription = string.Empty;
            DxFeedElementsVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Matches SetDefault in every image, text and link. It differs only in filling
        /// DxFeedDescription and in setting DxFeedElementsVisibility to Visible, which no other
        /// Set* method here does. Like SetDefault, it leaves the two data-source visibility values
        /// unchanged.
        /// </summary>
        private static void SetReleaseDma()
        {
            LoadingImage = Resources.LoadingImage;
            Logo = Resources.logo_alnolor;
            SplashScreenBackground = Resources.splash_screen_background_daldabex;
            PlatformIcon = Resources.platform;
            ApplicationName =  "BLUEHILL.DESK";
            ApplicationDescription = "Bluehill Software Solutions provides end-to-end systematic trading solutions. This includes ultra low latency market data technologies, algo-trading development framework, proximity hosting and order routing services, to help hedge funds, market makers, proprietary desks and latency sensitive sell side firms to take the lead";  
            ApplicationCompany = "Bluehill Software Sp.z o.o";
            ApplicationCompanyAddress = "00 - 000 Sample City, Poland";
            ApplicationCompanyEmail = "info@bluehill.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:info@bluehill.example");
            ApplicationCompanyWebSite = "www.bluehill.example";
            ApplicationCompanyWebSiteNavigation = new Uri("http://www.bluehill.example");
            ApplicationCompanyLegalInfo = new Uri("http://www.bluehilldesk.example/go/en/legal");
            ApplicationCompanyPrivacyPolicy = new Uri("http://www.bluehilldesk.example/go/en/policy");
            ApplicationCompanyEula = new Uri("http://www.bluehilldesk.example/go/en/eula");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Visible;
        }
        
           /// <summary>
           /// Writes its own images, text and links and collapses DxFeedElementsVisibility. Like
           /// SetDefault, it leaves GetDxFeedDataVisibility and GetQuoteMediaDataVisibility at
           /// whatever they held before.
           /// </summary>
           private static void SetTorrizoCapital()
        {
            LoadingImage = Resources.LoadingImageTorrizo;
            Logo = Resources.logo_torrizo;
            SplashScreenBackground = Resources.splash_screen_background_torrizo;
            PlatformIcon = Resources.TORRIZO;
            ApplicationName =  "KESTREL.INVEST";
            ApplicationDescription = "Kestrel Invest Pty Ltd., Australia's leading financial services company, is also a pioneer in the online brokerage industry. Companies have long been at the forefront of the digital revolution, focusing on providing complete and easy-to-use solutions for traders, investors and participants in stock plans. Through powerful trading platform and professional guidance, using the most advanced computer information, to provide accurate global stock market quotations, grasp the best time to invest in the stock market, investors can simply invest in global market stocks.";
            ApplicationCompany = "Kestrel Invest";
            ApplicationCompanyAddress = "Australian Securities Regulatory Commission (ASIC). AFSL: 000000";
            ApplicationCompanyEmail = "support@kestrel.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:support@kestrel.example");
            ApplicationCompanyWebSite = "kestrel.example";
            ApplicationCompanyWebSiteNavigation = new Uri("http://kestrel.example");
            ApplicationCompanyLegalInfo = new Uri("http://kestrel.example/en/piLou");
            ApplicationCompanyPrivacyPolicy = new Uri("http://kestrel.example/en/baoHu");
            ApplicationCompanyEula = new Uri("http://kestrel.example");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Assigns the same three visibility values as SetDynamic, so GetQuoteMediaDataVisibility
        /// ends Visible and both DxFeed visibilities end Collapsed, whatever ran before.
        /// </summary>
        private static void Set_norroNor()
        {
            LoadingImage = Resources.LoadingImageNorronor;
            Logo = Resources.logo_norronor;
            SplashScreenBackground = Resources.splash_screen_background_norronor;
            PlatformIcon = Resources.norronor;
            ApplicationName =  "Orbitra";
            ApplicationDescription = "Orbitra is a blockchain R&D lab that was created by a publicly-traded company. Orbitra team includes world-class developers formerly of Google, Facebook, Ripple Labs, 1inch and other technology titans. Orbitra’s mission is to promote blockchain adoption by researching innovative use cases in decentralized finance, fintech and trading, logistics, IoT, infrastructure and supply chain management.  Orbitra explores ways to utilize decentralized technologies in various industries, creating value for both enterprise and consumer markets.";
            ApplicationCompany = "Orbitra Corporation";
            ApplicationCompanyAddress = "Example Chambers, 1 Example Cay, Road Town, Tortola, British Virgin Islands";
            ApplicationCompanyEmail = "trading.support@orbitra.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:trading.support@orbitra.example");
            ApplicationCompanyWebSite = "www.orbitra.example";
            ApplicationCompanyWebSiteNavigation = new Uri("https://orbitra-trading.example");
            ApplicationCompanyLegalInfo = new Uri("https://orbitra-trading.example/orbitra_terms.pdf");
            ApplicationCompanyPrivacyPolicy = new Uri("https://orbitra-trading.example/orbitra_policy.pdf");
            ApplicationCompanyEula = new Uri("https://orbitra-trading.example/orbitra_eula.pdf");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Collapsed;
            GetDxFeedDataVisibility = Visibility.Collapsed;
            GetQuoteMediaDataVisibility = Visibility.Visible;
        }

        /// <summary>
        /// The only Set* method that collapses ExtraDocsVisibility. It points the legal, privacy
        /// and EULA properties at a mailto: Uri instead of a web page, so code reading them gets a
        /// mailto scheme rather than http or https. It leaves the two data-source visibility values
        /// unchanged.
        /// </summary>
        private static void Set_LanveRel()
        {
            LoadingImage = Resources.LoadingImageLanverel;
            Logo = Resources.logo_lanverel;
            SplashScreenBackground = Resources.splash_screen_background_lanverel;
            PlatformIcon = Resources.lanverel;
            ApplicationName =  "Quillon Platform";
            ApplicationDescription = "Quillon Systems provides end-to-end systematic trading solutions. This includes ultra low latency market data technologies, algo-trading development framework, proximity hosting and order routing services, to help hedge funds, market makers, proprietary desks and latency sensitive sell side firms to take the lead.";
            ApplicationCompany = "Quillon Systems";
            // Set to an empty string rather than null, so the address reads as blank text.
            ApplicationCompanyAddress = "";
            ApplicationCompanyEmail = "trading.support@orbitra.example";
            ApplicationCompanyEmailMailTo = new Uri("mailto:info@quillonsystems.example");
            ApplicationCompanyWebSite = "quillonsystems.example";
            ApplicationCompanyWebSiteNavigation = new Uri("http://quillonsystems.example");
            // Order inside a Set* method carries no meaning: each line writes a separate property
            // and none reads another, so moving this assignment changes nothing.
            ExtraDocsVisibility = Visibility.Collapsed;
            // A mailto: string is a valid absolute URI, so new Uri accepts it for a property that
            // other brands fill with a web address.
            ApplicationCompanyLegalInfo = new Uri("mailto:info@quillonsystems.example");
            ApplicationCompanyPrivacyPolicy = new Uri("mailto:info@quillonsystems.example");
            ApplicationCompanyEula = new Uri("mailto:info@quillonsystems.example");
            DevexpertsUri = new Uri("https://devexperts.com/en/index.html");
            DxFeedUri = new Uri("https://www.dxfeed.com/");
            DxFeedDescription = "dxFeed is a subsidiary of Devexperts, with the primary focus of  delivering financial markets information and services to buy-side and sell-side institutions of the global financial industry";
            DxFeedElementsVisibility = Visibility.Collapsed;
        }
    }
}
