/*
 * Checks a purchase message against a base64 RSA signature using a key stored in the class. Verify
 * hashes the message's UTF-8 bytes with SHA-1 and returns true only when the signature matches.
 */
using UnityEngine;
using System;
using System.Runtime;
using System.Security;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

public class PurchaseVerify
{
    /// <summary>
    /// Despite the name, this holds an XML RSAKeyValue (modulus and exponent), parsed by
    /// FromXmlString on every call.
    /// </summary>
    private static string sBase64PublicKey =
        "<RSAKeyValue><Modulus>gjT0OBA/fbFUopEAbyl0ad9OcWXcwg9UgqEaxc3PZ3sjf4ytWEoYPqG2bMjJC/sszmv8DCtLMCORg5DrDdduc0DFFSrtxU6xNqTmpckZWSAdRFkJBvjxFrL42kkYqJPLhlyi9Og8KkfyqS9Wv7KYD3Cx8mb4n5UBbwjjv7GYrC2JQyxH+TYeLdXTNOPNS4Dhtm9Cz/10If7lHO1FummF9ERhlA4Vt3axL3Q2ciHkPhWdRm88w0RWVWiHdtKwP88Vbr9flmrH/gSj02CxryE2nJUnBJjVGlgFOROOCv1OYeyw9dF/nb9xaFAbySDbwUgYxVDgNXovR0ShFeV4VoZOaQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

    public static bool Verify(string message, string base64Signature)
    {
        // Stays false unless VerifyData succeeds. Any exception, such as malformed base64 or a
        // null argument, is caught and swallowed, so a failure reads as an invalid signature.
        bool verifyResult = false;
        try
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(sBase64PublicKey);
            byte[] signature = Convert.FromBase64String(base64Signature);

            SHA1Managed sha = new SHA1Managed();
            byte[] data = Encoding.UTF8.GetBytes(message);
            verifyResult = rsa.VerifyData(data, sha, signature);
        }
        catch (System.Exception)
        {
        }

        return verifyResult;
    }
}
