/*
 * The web settings of one application environment and datacenter, read from conf.yaml.
 */
using System;
using System.Collections.Specialized;
using Dorrevio.Net.Utility;

namespace Dorrevio.Net.Settings
{
    public enum WEBSITE_SETTING
    {
        WEBSITE_API_ROOT,
        WEBSITE_API_VERSION
    }

    public class WebConfigSettings
    {
        /// <summary>
        /// Builds one entry for each WEBSITE_SETTING value, reading it from conf.yaml under
        /// applicationEnv, then datacenter, then the value's name; for ("prod", "east"),
        /// WEBSITE_API_ROOT comes from prod, then east, then WEBSITE_API_ROOT. Every enum value
        /// must exist as a key there, and the file is reopened for each value.
        /// </summary>
        public WebConfigSettings(string applicationEnv, string datacenter)
        {
            AppSettings = new NameValueCollection();
            foreach (WEBSITE_SETTING setting in Enum.GetValues<WEBSITE_SETTING>())
                AppSettings[setting.ToString()] = YamlConfManager.GetScalarValue(applicationEnv, datacenter, setting.ToString());
        }

        public NameValueCollection AppSettings { get; private set; }
    }
}
