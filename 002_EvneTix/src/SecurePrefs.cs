/*
 * Stores strings and ints in PlayerPrefs with both the key name and the value encrypted. Rijndael
 * runs in ECB mode with PKCS7 padding, using a 32-character key that is generated once from a GUID
 * and kept in PlayerPrefs. Encryption uses no IV, so the same name always encrypts to the same
 * stored key, which is what lets HasKey, Get and delete find an entry. Ciphertext is stored as
 * Base64 text.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

/**
 * Wrapper around PlayerPrefs, making setting and getting values secure.
 */

public class SecurePrefs
{
    private static string _key = string.Empty;

    /// <summary>
    /// A GUID without dashes is 32 hex characters, so the key is 32 UTF-8 bytes. It is saved at
    /// once so later sessions can decrypt earlier values.
    /// </summary>
    private static string getKey()
    {
        if (string.IsNullOrEmpty(_key))
        {
            _key = PlayerPrefs.GetString("5ffdsp%*$dv+$", string.Empty);
            if (string.IsNullOrEmpty(_key))
            {
                _key = System.Guid.NewGuid().ToString().Replace("-", string.Empty).Substring(0, 32);
                PlayerPrefs.SetString("5ffdsp%*$dv+$", _key);
                PlayerPrefs.Save();
            }
        }

        return _key;
    }

    /// <summary>
    /// Drops the cached key and reads it again, generating a new one if none is stored.
    /// </summary>
    public static void reloadKey()
    {
        _key = string.Empty;
        getKey();
    }

    public static bool HasKey(string param)
    {
        return PlayerPrefs.HasKey(Encrypt(param));
    }

    public static void deleteKey(string param)
    {
        PlayerPrefs.DeleteKey(Encrypt(param));
    }

    public static string GetString(string param)
    {
        return GetString(param, string.Empty);
    }

    /// <summary>
    /// A missing entry returns defaultValue, which matches the comparison below, so nothing is
    /// decrypted.
    /// </summary>
    public static string GetString(string param, string defaultValue)
    {
        string result = PlayerPrefs.GetString(Encrypt(param), defaultValue);

        if (result != defaultValue && !string.IsNullOrEmpty(result))
        {
            return Decrypt(result);
        }

        return defaultValue;
    }

    public static string RAWGetString(string param)
    {
        return RAWGetString(param, string.Empty);
    }

    /// <summary>
    /// Returns the stored ciphertext as it is, without decrypting.
    /// </summary>
    public static string RAWGetString(string param, string defaultValue)
    {
        string result = PlayerPrefs.GetString(Encrypt(param), defaultValue);

        if (result != defaultValue)
        {
            return result;
        }

        return defaultValue;
    }

    public static void SetString(string param, string text)
    {
        PlayerPrefs.SetString(Encrypt(param), Encrypt(text));
        PlayerPrefs.Save();
    }

    public static int GetInt(string param)
    {
        return GetInt(param, 0);
    }

    /// <summary>
    /// The default is passed as text; a missing entry returns that same text, so defaultValue comes
    /// back without parsing.
    /// </summary>
    public static int GetInt(string param, int defaultValue)
    {
        string result = PlayerPrefs.GetString(Encrypt(param), defaultValue.ToString());

        if (result != defaultValue.ToString() && !string.IsNullOrEmpty(result))
        {
            return int.Parse(Decrypt(result));
        }

        return defaultValue;
    }

    /// <summary>
    /// Like SetString, this saves at once, so the value persists even if the game ends without a
    /// save.
    /// </summary>
    public static void SetInt(string param, int num)
    {
        PlayerPrefs.SetString(Encrypt(param), Encrypt(num.ToString()));
        PlayerPrefs.Save();
    }

    public static string Encrypt(string toEncrypt)
    {
        byte[] keyArray = Encoding.UTF8.GetBytes(getKey());
        byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        // PKCS7 pads to whole 16-byte blocks, so even an empty string encrypts to 16 bytes, which
        // is 24 Base64 characters.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }


    public static string Decrypt(string toDecrypt)
    {
        // Null or empty input is returned unchanged instead of being decoded.
        if (string.IsNullOrEmpty(toDecrypt))
            return toDecrypt;
        byte[] keyArray = Encoding.UTF8.GetBytes(getKey());
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Encoding.UTF8.GetString(resultArray);
    }
}
