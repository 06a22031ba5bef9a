using System;
using System.Security.Cryptography;
using System.Text;


/// <summary>
/// MD5 for Unity2d/Unity3d
/// 
/// Example Code ====================================
///  string tstStr = "converted MD5 sum";
///  tstStr = MD5Wrapper.Md5Sum(tstStr);
/// 
/// Please NOTE this is a very light weight MD5 handler library
/// </summary>
[UnityEngine.NotRenamed]
[UnityEngine.NotConverted]
public static class MD5Wrapper
{
    /// ------------------------------------------------------------------------
    /// <summary>
    /// Get a string containing a formatted MD5 sum, given a string input
    /// </summary>
    [UnityEngine.NotRenamed]
    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        // A null input throws here, before any hashing.
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hashed bytes to a string (base 16)
        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes lowercase hex padded to two digits, so 0x0A gives "0a" rather than
            // "a". The 16 hash bytes give 32 characters.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

}
