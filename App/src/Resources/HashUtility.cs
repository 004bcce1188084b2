/*
 * Computes a 32-bit FNV-1a hash over a string's UTF-16 chars and returns 0 for null.
 */
using System.Resources;

namespace Resources
{
    internal sealed class HashUtility
    {
        internal static uint Fnv1aHash(string text)
        {
            uint hash = 0U;
            if (text != null)
            {
                hash = 2166136261U;
                for (int i = 0; i < text.Length; i++)
                {
                    // XORs each char into the hash, then multiplies by the FNV prime. This relies
                    // on unchecked 32-bit wrap-around, and the casts keep the bits unchanged.
                    hash = (uint)(((int)text[i] ^ (int)hash) * 16777619);
                }
            }
            return hash;
        }
    }
}
