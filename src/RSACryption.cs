/*
 * Wraps .NET RSA and SHA1 helpers. RSAEncrypt encrypts text or bytes with a public key given as
 * XML and returns Base64. SignatureDeformatter hashes a string with GetHash and checks a Base64
 * RSA signature against that SHA1 digest. Each call builds a new RSACryptoServiceProvider from the
 * XML, so no key state is kept between calls.
 */
using System;
using System.Text;
using System.Security.Cryptography; // 为RSACryptoServiceProvider类所指定的命名空间
using System.IO;

internal class RSACryption
{
    public RSACryption()
    {
    }
    /// <summary>
    /// RSA加密
    /// </summary>
    /// <param name="xmlPublicKey">公钥xml</param>
    /// <param name="encryptString">字符串</param>
    /// <returns>base64字符串</returns>
    public static string RSAEncrypt(string xmlPublicKey, string encryptString)
    {
        try
        {
            UTF8Encoding byteConverter = new UTF8Encoding();
            // Text is turned into UTF-8 bytes before encryption, so whoever decrypts must decode
            // the plaintext as UTF-8.
            return RSAEncrypt(xmlPublicKey, byteConverter.GetBytes(encryptString));
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    /// <summary>
    /// RSA加密
    /// </summary>
    /// <param name="xmlPublicKey">公钥xml</param>
    /// <param name="encryptString">字符串bytes</param>
    /// <returns>base64字符串</returns>
    public static string RSAEncrypt(string xmlPublicKey, byte[] encryptString)
    {
        try
        {
            RSACryptoServiceProvider _rsa = new RSACryptoServiceProvider();
            _rsa.FromXmlString(xmlPublicKey);

            // false selects PKCS#1 v1.5 padding rather than OAEP. That caps the input at the key
            // size in bytes minus 11: a 1024-bit key accepts at most 117 bytes, and longer input
            // throws CryptographicException.
            byte[] encodeStrByte = _rsa.Encrypt(encryptString, false);

            string strText = Convert.ToBase64String(encodeStrByte);

            return strText;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public static byte[] GetHash(string strSource)
    {
        try
        {
            // A SHA1 digest is always 20 bytes, whatever the input length; the input string is
            // read as UTF-8.
            HashAlgorithm _SHA1 = HashAlgorithm.Create("SHA1");

            byte[] _HashData = Encoding.UTF8.GetBytes(strSource);
            byte[] _EncData = _SHA1.ComputeHash(_HashData);
            return _EncData;

        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public static bool SignatureDeformatter(string strKeyPublic, string strHashbyteDeformatter, string strDeformatterData)
    {
        // The signature must have been made over the SHA1 digest of this same UTF-8 string, and
        // any differing character gives false. Malformed Base64 in strDeformatterData throws
        // FormatException instead of returning false.
        byte[] _HashBytesDeformatter = GetHash(strHashbyteDeformatter);

        RSACryptoServiceProvider _RSAKeyPublic = new RSACryptoServiceProvider();
        _RSAKeyPublic.FromXmlString(strKeyPublic);

        RSAPKCS1SignatureDeformatter _FormatterPublic = new RSAPKCS1SignatureDeformatter(_RSAKeyPublic);
        _FormatterPublic.SetHashAlgorithm("SHA1");

        //转换数据
        byte[] _rgbSignature = Convert.FromBase64String(strDeformatterData);

        if (_FormatterPublic.VerifySignature(_HashBytesDeformatter, _rgbSignature))
        {
            return true;
        }

        return false;
    }

}
