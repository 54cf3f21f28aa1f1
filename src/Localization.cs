/*
 * Picks the user interface culture for the resource strings from the Windows user locale, and
 * swaps English status words inside strings for their translations. SetUp sets Resources.Culture,
 * which the Resources strings that Localize reads use, so SetUp needs to run before those strings
 * are wanted.
 */
using Ixtelin.UpdateNInstallManagerUI.Resources.Cultures;
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Ixtelin.UpdateNInstallManagerUI
{
    class Localization
    {
        /// <summary>
        /// Windows call that returns the current user's default locale ID as an integer.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern int GetUserDefaultLCID();

        public static void SetUp()
        {
            try
            {
                int country_id = GetUserDefaultLCID();

                // Several locale IDs map to one culture. Within each group the IDs share their low
                // byte, so variants such as 0x407 and 0x807 get the same translation.
                switch (country_id)
                {
                    case 0x407: //de-DE
                    case 0x807:
                    case 0xC07:
                    case 0x1007:
                    case 0x1407:
                        Resources.Cultures.Resources.Culture = new CultureInfo("de-DE");
                        break;
                    case 0xC0A: //es-ES
                    case 0x80A:
                    case 0x40A:
                    case 0x100A:
                    case 0x140A:
                    case 0x180A:
                    case 0x1C0A:
                    case 0x200A:
                    case 0x240A:
                    case 0x280A:
                    case 0x2C0A:
                    case 0x300A:
                    case 0x340A:
                    case 0x380A:
                    case 0x3C0A:
                    case 0x400A:
                    case 0x440A:
                    case 0x480A:
                    case 0x4C0A:
                    case 0x500A:
                    case 0x540A:
                    case 0x580A:
                        Resources.Cultures.Resources.Culture = new CultureInfo("es-ES");
                        break;
                    case 0x40C://fr-FR
                    case 0x80C:
                    case 0xC0C:
                    case 0x100C:
                    case 0x140C:
                    case 0x180C:
                    case 0x1C0C:
                    case 0x200C:
                    case 0x240C:
                    case 0x280C:
                    case 0x2C0C:
                    case 0x300C:
                    case 0x340C:
                    case 0x380C:
                    case 0x3C0C:
                    case 0xE40C:
                        Resources.Cultures.Resources.Culture = new CultureInfo("fr-FR");
                        break;
                    case 0x411://ja-JP				
                        Resources.Cultures.Resources.Culture = new CultureInfo("ja-JP");
                        break;
                    case 0x412://ko-KR
                        Resources.Cultures.Resources.Culture = new CultureInfo("ko-KR");
                        break;
                    case 0x416: //pt-BR
                    case 0x816:
                        Resources.Cultures.Resources.Culture = new CultureInfo("pt-BR");
                        break;
                    case 0x419://ru-RU
                    case 0x819:
                        Resources.Cultures.Resources.Culture = new CultureInfo("ru-RU");
                        break;
                    case 0x804://zh-CN
                    case 0x1004:
                        Resources.Cultures.Resources.Culture = new CultureInfo("zh-CN");
                        break;
                    case 0x404://zh-CHT
                    case 0xC04:
                    case 0x1404:
                        Resources.Cultures.Resources.Culture = new CultureInfo("zh-CHT");
                        break;
                    // An empty name gives the invariant culture, so lookups use the neutral
                    // resources.
                    default: //en-Us
                        Resources.Cultures.Resources.Culture = new CultureInfo("");
                        break;
                }

                Log.LoggerInstance.Debug("RzWizard UI : {0} : {1}", MethodBase.GetCurrentMethod().Name, "Localization.SetUp() Successfully.");
            }
            catch (Exception ex)
            {
                // Any exception is logged at Debug level and swallowed, so Resources.Culture keeps
                // whatever value it had before the call.
                Log.LoggerInstance.Debug("RzWizard UI : {0} exception : {1}", MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Replaces only the first key in the chain below that strSource contains, using ordinal,
        /// case-sensitive matching. Every occurrence of that key is replaced. A null strSource
        /// throws NullReferenceException at the first Contains.
        /// </summary>
        public static string Localize(string strSource)
        {
            // Stays null when no key matches, so callers get null rather than the unchanged input.
            string strTarget = null;
            // The order of the checks decides the result. "None" is tested first, so "None Failed"
            // comes back as the translated None followed by " Failed", with Failed left in
            // English.
            if (strSource.Contains("None"))
            {
                strTarget = strSource.Replace("None", Resources.Cultures.Resources.None);
            }
            else if (strSource.Contains("Installing"))
            {
                // For example, "Installing 2 of 5" becomes Resources.Installing followed by " 2 of
                // 5".
                strTarget = strSource.Replace("Installing", Resources.Cultures.Resources.Installing);
            }
            else if (strSource.Contains("Downloading"))
            {
                strTarget = strSource.Replace("Downloading", Resources.Cultures.Resources.Downloading);
            }
            else if (strSource.Contains("Updating"))
            {
                strTarget = strSource.Replace("Updating", Resources.Cultures.Resources.Updating);
            }
            else if (strSource.Contains("Skipping"))
            {
                strTarget = strSource.Replace("Skipping", Resources.Cultures.Resources.Skipping);
            }
            else if (strSource.Contains("Completed"))
            {
                strTarget = strSource.Replace("Completed", Resources.Cultures.Resources.Completed);
            }
            else if (strSource.Contains("Skipped"))
            {
                strTarget = strSource.Replace("Skipped", Resources.Cultures.Resources.Skipped);
            }
            else if (strSource.Contains("DownloadFailed"))
            {
                // DownloadFailed and InstallationFailed are tested before the shorter Failed.
                // Otherwise "DownloadFailed" would match Failed and become "Download" plus the
                // Failed translation.
                strTarget = strSource.Replace("DownloadFailed", Resources.Cultures.Resources.DownloadFailed);
            }
            else if (strSource.Contains("InstallationFailed"))
            {
                strTarget = strSource.Replace("InstallationFailed", Resources.Cultures.Resources.InstallationFailed);
            }
            else if (strSource.Contains("Failed"))
            {
                // Also catches any other text ending in or containing Failed, such as
                // "UpdateFailed", and translates only the Failed part.
                strTarget = strSource.Replace("Failed", Resources.Cultures.Resources.Failed);
            }
            else if (strSource.Contains("Unknown"))
            {
                strTarget = strSource.Replace("Unknown", Resources.Cultures.Resources.Unknown);
            }
            else if (strSource.Contains("NothingToDo"))
            {
                strTarget = strSource.Replace("NothingToDo", Resources.Cultures.Resources.NothingToDo);
            }
            else if (strSource.Contains("Preparing"))
            {
                strTarget = strSource.Replace("Preparing", Resources.Cultures.Resources.Preparing);
            }
            else if (strSource.Contains("Checking for required components"))
            {
                // The whole phrase is matched, so a wording that differs by case or spacing falls
                // through and the method returns null.
                strTarget = strSource.Replace("Checking for required components", Resources.Cultures.Resources.Checking_for_required_components);
            }

            return strTarget;
        }
    }
}
