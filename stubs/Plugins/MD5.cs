// Stand-in for xBrainLab's MD5 (xBrainLab.Security.Cryptography), which is not served here; handed on to
// System.Security.Cryptography.MD5.
using System.Text;

namespace xBrainLab.Security.Cryptography
{
    public static class MD5
    {
        public static string GetHashString(string input)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                var hex = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
