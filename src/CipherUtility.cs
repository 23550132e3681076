/*
 * Turns config bytes into text. GetString reads raw UTF-8, and Decrypt reverses the Base64 and AES
 * layers using the fixed key and IV held as hex constants.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class CipherUtility
{
    // AES-256-CBC, PKCS7; a config's .bytes file is the Base64 text of its encrypted JSON.
    private const string KeyHex = "5868ca4dd55637b1bfc0872384aef927a064669c76e8d523a10e1cbc46c7932c";
    private const string IvHex = "7da64ea62e6af35bff0a8fef1cbc3305";

    public static string GetString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    public static string Decrypt(string cipherText)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Convert.FromHexString(KeyHex);
            // Text that is not valid Base64 throws FormatException before any decryption; a wrong
            // key or IV usually fails the padding check and throws.
            byte[] plain = aes.DecryptCbc(Convert.FromBase64String(cipherText), Convert.FromHexString(IvHex), PaddingMode.PKCS7);
            return Encoding.UTF8.GetString(plain);
        }
    }
}
