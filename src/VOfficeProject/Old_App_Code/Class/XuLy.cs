using System.Configuration;

namespace VOfficeProject.Old_App_Code.Class
{
    // Helpers that VBDaKy_LaySo names under this namespace.
    public static class XuLy
    {
        // The unit's configuration value of that name (e.g. OrganId) from Web.config appSettings.
        public static string GetConfigurationEV(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
