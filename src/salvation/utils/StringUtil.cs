/*
 * Computes the MD5 digest of a string and returns it as uppercase hexadecimal text.
 */
using System;
using System.Linq;
using System.Text;


namespace com.selredor.salvation.utils
{
    class StringUtil
    {
        public StringUtil()
        {
        }

        public static string Md5(string input)
        {
            // Use input string to calculate MD5 hash 
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            // ASCII encoding turns every non-ASCII character into '?', so strings differing only
            // in such characters give the same hash.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // Convert the byte array to hexadecimal string 
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // "X2" writes each of the 16 hash bytes as two uppercase hex digits, giving a
                // 32-character result.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
