/*
 * Exposes site, mail-server and registration-mail settings as static readonly strings, grouped in
 * nested classes, with every one read through Get.
 */
using System.Configuration;

namespace EvreTix.Components
{
    //站点设置，读自Web.config的appSettings
    public static class SiteConfig
    {
        static string Get(string key)
        {
            // A key missing from appSettings yields null.
            return ConfigurationManager.AppSettings[key];
        }
        public static class SiteInfo
        {
            /// <summary>
            /// Each nested class reads its keys once per AppDomain, no later than its first use, so
            /// later reads return the stored strings.
            /// </summary>
            public static readonly string SiteUrl = Get("SiteUrl");
            public static readonly string SiteName = Get("SiteName");
        }
        public static class MailConfig
        {
            public static readonly string MailFrom = Get("MailFrom");
            public static readonly string MailServer = Get("MailServer");
            public static readonly string MailServerUserName = Get("MailServerUserName");
            public static readonly string MailServerPassWord = Get("MailServerPassWord");
        }
        public static class QMail
        {
            public static readonly string RegValidateTitle = Get("RegValidateTitle");
            public static readonly string RegValidateContext = Get("RegValidateContext");
        }
    }
}
