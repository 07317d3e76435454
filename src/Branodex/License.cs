using System.Security.Cryptography;
namespace Branodex
{
    /// <summary>
    /// License Class
    /// </summary>
    public class License
    {
        /// <summary>
        /// RedirectUrl is an address where a License registration site is. If you use other License system and don't want to use our License system, just modify this "RedirectUrl" and "LicenseName" methods. 
        /// </summary>
        public static string RedirectUrl = "http://licensing.example";
        
        
        /// <summary>
        /// Key for a decrypted keycode. 
        /// </summary>
        public static string LicenseKey ="LICENSE_KEY_PLACEHOLDER";
        /// <summary>
        /// Value is for an encrypted value. 
        /// </summary>
        public static byte[] LicenseVector = { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        /// <summary>
        /// This method oversees to check Licensee name. 
        /// </summary>
        /// <param name="SiteName">Licensee name</param> 
        /// <returns>Always returns True.</returns>
        public static bool LicenseName(string SiteName)
        {
            // The flag starts true and nothing changes it, so SiteName is never read and every
            // name, null or empty included, is accepted.
            bool IsSamename = true;
            
           
             return IsSamename;
        }
        /// <summary>
        /// This method oversee checking License 
        /// </summary>
        /// <param name="LicenseeUrl"> Licensee Name by Domain Url</param>
        public static bool CheckLicense(string LicenseeUrl)
        {
            // Starts as valid, so only a rejection by LicenseName can clear it.
            bool IsNotUrlName = true;
            // The result rests only on LicenseName. Since that always returns true, this branch is
            // never taken, and CheckLicense returns true for any LicenseeUrl, including null or
            // empty.
            if (!LicenseName(LicenseeUrl))
             {
                IsNotUrlName = false;
             } 

           return IsNotUrlName;
        }
    }
}
