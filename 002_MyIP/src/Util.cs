using System;
using System.Text;

namespace MyIP
{
    /// <summary>
    /// The form in which RADPASS is kept in the registry: the password's UTF-8 bytes in Base64.
    /// </summary>
    public static class Util
    {
        public static string pwdenc(string pwd)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(pwd));
        }

        /// <summary>
        /// Gives "" for a value that is not in the pwdenc form, such as the RADPASS placeholder
        /// that ReadRegistory writes.
        /// </summary>
        public static string pwddec(string enc)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(enc));
            }
            catch (FormatException)
            {
                return "";
            }
        }
    }
}
