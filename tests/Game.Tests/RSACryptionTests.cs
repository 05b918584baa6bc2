/*
 * Checks RSACryption against keys from RSACryptoServiceProvider: a SHA1 signature must verify
 * under the public XML key and fail for an altered message, and RSAEncrypt output must decrypt
 * with the private key.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class RSACryptionTests
{
    // The server signs its pay data; the client checks it with SignatureDeformatter before trusting it.
    [Fact]
    public void SignatureFromTheKeyHolderVerifiesAndATamperedMessageDoesNot()
    {
        using (var rsa = new RSACryptoServiceProvider(1024))
        {
            string message = "{\"order\":\"42\",\"money\":6}";
            byte[] signature = rsa.SignData(Encoding.UTF8.GetBytes(message), SHA1.Create());
            // Passing false exports only the public modulus and exponent, so verification runs
            // without the private key.
            string publicKey = rsa.ToXmlString(false);

            Assert.True(RSACryption.SignatureDeformatter(publicKey, message, Convert.ToBase64String(signature)));
            // Changing "6" to "600" alters the money value while reusing the old signature, which
            // must fail.
            Assert.False(RSACryption.SignatureDeformatter(publicKey, message.Replace("6", "600"), Convert.ToBase64String(signature)));
        }
    }

    [Fact]
    public void EncryptedTextDecryptsBackWithThePrivateKey()
    {
        using (var rsa = new RSACryptoServiceProvider(1024))
        {
            string cipher = RSACryption.RSAEncrypt(rsa.ToXmlString(false), "scan-login 1234");
            // False selects PKCS#1 v1.5 padding, so this round trip holds only if RSAEncrypt pads
            // that way and encodes text as UTF-8.
            Assert.Equal("scan-login 1234", Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(cipher), false)));
        }
    }
}
