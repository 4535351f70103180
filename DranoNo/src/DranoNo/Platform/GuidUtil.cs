using System;
using System.Security.Cryptography;
using System.Text;

namespace DranoNo.Platform
{
    /// <summary>
    /// Derives stable Guids from other Guids.
    /// </summary>
    public static class GuidUtil
    {
        /// <summary>
        /// Returns the name-based (version 5, SHA-1) Guid of the type's name within the family id,
        /// so the same family and closed type always give the same id.
        /// </summary>
        public static Guid Variation(Guid familyId, Type closedType)
        {
            byte[] ns = familyId.ToByteArray();
            // RFC 4122 hashes the namespace id in network byte order
            Array.Reverse(ns, 0, 4);
            Array.Reverse(ns, 4, 2);
            Array.Reverse(ns, 6, 2);
            byte[] name = Encoding.UTF8.GetBytes(closedType.ToString());
            byte[] data = new byte[ns.Length + name.Length];
            ns.CopyTo(data, 0);
            name.CopyTo(data, ns.Length);
            byte[] hash;
            using (SHA1 sha = SHA1.Create())
                hash = sha.ComputeHash(data);
            byte[] g = new byte[16];
            Array.Copy(hash, g, 16);
            g[6] = (byte)((g[6] & 0x0F) | 0x50);
            g[8] = (byte)((g[8] & 0x3F) | 0x80);
            Array.Reverse(g, 0, 4);
            Array.Reverse(g, 4, 2);
            Array.Reverse(g, 6, 2);
            return new Guid(g);
        }
    }
}
