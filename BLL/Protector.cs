using System;
using System.Text;

namespace BLL
{
    /// <summary>The login token the job scheduler puts in a page's query string: the text "user|password|datastring|branch|firm|year"
    /// as UTF-8 in URL-safe base64 (- and _ for + and /, no padding), so that it passes query strings and a second URL decoding unchanged.</summary>
    public static class Protector
    {
        public static string DeCodeData(string data)
        {
            string text = (data ?? "").Trim().Replace('-', '+').Replace('_', '/');
            return Encoding.UTF8.GetString(Convert.FromBase64String(text.PadRight(text.Length + (4 - text.Length % 4) % 4, '=')));
        }
    }
}
