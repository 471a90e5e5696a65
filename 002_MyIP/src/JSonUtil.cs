/*
 * Static helpers that read one named property from a Newtonsoft.Json JObject and return it as a
 * string, integer, floating-point or Boolean value. Each helper looks the key up with TryGetValue,
 * converts the token's ToString text with the matching .NET Parse method, and returns a default
 * (empty string, zero or false) when the key is absent.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MyIP
{
    public class JSonUtil
    {
        #region JSON操作
        /// <summary>
        /// 文字列型の値を取得
        /// </summary>
        public static string getStringParam(string param, JObject jo)
        {
            string str = "";
            JToken token;
            // An absent key leaves str as the empty string; a key holding JSON null also ends up
            // as an empty string, because a null token prints as empty text.
            if (jo.TryGetValue(param, out token))
            {
                str = token + "";
            }

            return str;
        }

        /// <summary>
        /// 整数型の値を取得
        /// </summary>
        public static int getIntParam(string param, JObject jo)
        {
            int i = 0;
            JToken token;
            if (jo.TryGetValue(param, out token))
            {
                // Parsing the token's text means a JSON number 42 and a JSON string "42" both give
                // 42, while null, a fraction such as 1.5 or a value outside the Int32 range throws
                // instead of returning the default.
                i = Int32.Parse(token.ToString());
            }

            return i;
        }

        /// <summary>
        /// 整数型の値を取得
        /// </summary>
        public static short getShortParam(string param, JObject jo)
        {
            short i = 0;
            JToken token;
            if (jo.TryGetValue(param, out token))
            {
                i = Int16.Parse(token.ToString());
            }

            return i;
        }


        /// <summary>
        /// 整数型の値を取得
        /// </summary>
        public static UInt32 getUIntParam(string param, JObject jo)
        {
            UInt32 i = 0;
            JToken token;
            if (jo.TryGetValue(param, out token))
            {
                i = UInt32.Parse(token.ToString());
            }

            return i;
        }

        /// <summary>
        /// 小数型の値を取得
        /// </summary>
        public static double getDoubleParam(string param, JObject jo)
        {
            double d = 0;
            JToken token;
            if (jo.TryGetValue(param, out token))
            {
                // Double.Parse reads the text with the current culture's number format.
                d = Double.Parse(token.ToString());
            }

            return d;
        }
        /// <summary>
        /// 真偽値を取得
        /// </summary>
        public static bool getBooleanParam(string param, JObject jo)
        {
            bool b = false;
            JToken token;
            if ( jo.TryGetValue(param, out token))
            {
                // Boolean.Parse accepts "True" or "False" in any letter case, which is how a JSON
                // true or false token prints; any other text throws.
                b = Boolean.Parse(token.ToString());
            }

            return b;
        }

        #endregion
    }
}
