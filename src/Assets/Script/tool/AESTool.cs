/*
 * Encrypts save text with AES in ECB mode with PKCS7 padding, returning Base64, and reverses it.
 * Both directions build a fresh Aes through createAes, using the UTF-8 bytes of KEY as the key.
 * Changing KEY makes existing saves unreadable.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/**存档加密：AES(ECB, PKCS7)，密文为Base64*/
public class AESTool
{
    private const string KEY = "XyShopParkSaveData2021AesKey0318";

    public static string RST_AesEncrypt_Base64(string data)
    {
        using (Aes aes = createAes())
        {
            return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(data), PaddingMode.PKCS7));
        }
    }

    public static string RST_AesDecrypt_Base64(string data)
    {
        using (Aes aes = createAes())
        {
            return Encoding.UTF8.GetString(aes.DecryptEcb(Convert.FromBase64String(data), PaddingMode.PKCS7));
        }
    }

    private static Aes createAes()
    {
        Aes aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(KEY);
        return aes;
    }
}
