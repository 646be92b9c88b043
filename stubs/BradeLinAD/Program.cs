// Stand-in for the AD login service that Service1 asks when the BradeLinAD setting is on: answers the
// IService.GetADID SOAP call on the address given. The user id and password arrive encrypted with the shared
// key; the reply, also encrypted, is "true,userid,Authenticated,EmployeeName:login" for an account listed in
// the accounts file (lines "userid|password|login"), else "false,userid,Invalid credentials,EmployeeName:".
// Usage: BradeLinAD.exe http://127.0.0.1:PORT/ KEY ACCOUNTS-FILE
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

class Program
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Tempuri = "http://tempuri.org/";

    static void Main(string[] args)
    {
        byte[] key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(args[1]));
        var listener = new HttpListener();
        listener.Prefixes.Add(args[0]);
        listener.Start();
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            XElement call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Element(Tempuri + "GetADID");
            string user = Cipher(key, (string)call.Element(Tempuri + "userid"), false);
            string password = Cipher(key, (string)call.Element(Tempuri + "password"), false);
            string[] account = File.ReadAllLines(args[2]).Select(line => line.Split('|')).FirstOrDefault(a => a[0] == user && a[1] == password);
            string answer = account != null ? "true," + user + ",Authenticated,EmployeeName:" + account[2] : "false," + user + ",Invalid credentials,EmployeeName:";
            var reply = new XElement(Soap + "Envelope", new XElement(Soap + "Body",
                new XElement(Tempuri + "GetADIDResponse", new XElement(Tempuri + "GetADIDResult", Cipher(key, answer, true)))));
            byte[] body = Encoding.UTF8.GetBytes(reply.ToString());
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    static string Cipher(byte[] key, string value, bool encrypt)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            aes.IV = new byte[16];
            byte[] data = encrypt ? Encoding.UTF8.GetBytes(value) : Convert.FromBase64String(value);
            byte[] result = (encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor()).TransformFinalBlock(data, 0, data.Length);
            return encrypt ? Convert.ToBase64String(result) : Encoding.UTF8.GetString(result);
        }
    }
}
