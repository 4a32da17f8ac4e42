/*
 * Computes the MD5 digest of a file's bytes as a lowercase hexadecimal string, either from a path,
 * which is opened read-only and closed after hashing, or from a stream the caller owns.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace SmartUpdate.Common.Utility
{
    public static class FileSecurityUtility
    {
        public static string GetMD5HashFromFile(string fileName)
        {
            FileStream file = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            string md5Hash = GetMD5HashFromFileStream(file);
            file.Close();
            return md5Hash;
        }
        public static string GetMD5HashFromFileStream(FileStream fileStream)
        {
            try
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                // ComputeHash reads from the stream's current position to its end.
                byte[] retVal = md5.ComputeHash(fileStream);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits, so the 16-byte digest always
                    // gives 32 characters.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }
    }

}
