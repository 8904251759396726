/*
 * Shortens a Guid to a 22-character URL-safe Base64 string, and tests whether a Guid is the empty
 * Guid.
 */
using System;
using System.Diagnostics;

namespace System
{
    public static class GuidExtension
    {
        [DebuggerStepThrough]
        public static string Shrink(this Guid target)
        {
            string base64 = Convert.ToBase64String(target.ToByteArray());
            string urlSafe = base64.Replace("/", "_").Replace("+", "-");
            // 16 bytes encode to 24 Base64 characters ending in "=="; the first 22 keep all 128
            // bits.
            return urlSafe.Substring(0, 22);
        }

        [DebuggerStepThrough]
        public static bool IsEmpty(this Guid target)
        {
            return target == Guid.Empty;
        }
    }
}
