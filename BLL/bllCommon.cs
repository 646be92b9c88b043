using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BLL
{
    public class bllCommon
    {
        /// <summary>
        /// The AD service's cipher (AES, key from the AdityCydatixKey setting): "Dec" takes a plain value and gives
        /// it encrypted for the service; "Enc" takes a value the service encrypted and gives it plain.
        /// </summary>
        public static string GetAdityCydatixEncryptedValue(string value, string mode)
        {
            using (Aes aes = Aes.Create())
            {
                byte[] key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(bllBase.WebConfigVal(null, "AdityCydatixKey") ?? ""));
                aes.Key = key;
                aes.IV = new byte[16];
                if (mode == "Enc")
                {
                    byte[] data = Convert.FromBase64String(value);
                    return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
                }
                byte[] plain = Encoding.UTF8.GetBytes(value ?? "");
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
