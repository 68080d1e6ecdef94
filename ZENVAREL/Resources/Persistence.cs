/*
 * Stores one usage record per key name as a binary "pack" value under the current user's
 * Software\BLS key and reads it back. Save packs the first-use ticks, last-use ticks and use count
 * into 20 bytes, passes them through Rotate and writes them. Load undoes those steps and rebuilds
 * a ResourceInfo. ClearTrialState deletes the whole per-name subkey.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;

namespace ZENVAREL.Resources
{
    internal static class Persistence
    {
        private const string ValueName = "pack";
        private const string ConfigurationContainer = @"Software\BLS";

        /// <summary>
        /// Returns null when no binary "pack" value exists, though CreateKey has still created the
        /// subkey by then.
        /// </summary>
        internal static ResourceInfo Load(string strKeyName, int nMax)
        {
            using (RegistryKey rkResource = CreateKey(strKeyName))
            {
                if (rkResource.GetValue(ValueName) is byte[] abyData)
                {
                    // Rotate is its own inverse, so undoing Save's Rotate must come before any
                    // field is parsed.
                    Rotate(abyData);
#pragma warning disable IDE1006 // Naming Styles
                    // Offset 0 holds the first-use ticks Save wrote and offset 8 the last-use
                    // ticks; the two DateTimeOffsets below swap these variables back, so each one
                    // ends up with its own value.
                    long ticksLastUse = BitConverter.ToInt64(abyData, 0);
                    long ticksFirstUse = BitConverter.ToInt64(abyData, 8);
                    int nCount = BitConverter.ToInt32(abyData, 16);
                    DateTimeOffset dtoLastUse = new DateTimeOffset(ticksFirstUse, new TimeSpan(0));
                    DateTimeOffset dtoFirstUse = new DateTimeOffset(ticksLastUse, new TimeSpan(0));
#pragma warning restore IDE1006 // Naming Styles

                    return new ResourceInfo(nCount, nMax, dtoLastUse, dtoFirstUse);
                }

                return null;
            }
        }

        internal static void Save(string strKeyName, ResourceInfo ci)
        {
            if (string.IsNullOrEmpty(strKeyName))
            {
                return;
            }

            if (ci == null)
            {
                return;
            }

            using (RegistryKey rkResource = CreateKey(strKeyName))
            {
                List<byte> lstBytes = new List<byte>();
                lstBytes.AddRange(BitConverter.GetBytes(ci.FirstUse.Ticks));
                lstBytes.AddRange(BitConverter.GetBytes(ci.LastUse.Ticks));
                lstBytes.AddRange(BitConverter.GetBytes(ci.Used));

                byte[] abyData = lstBytes.ToArray();

                Rotate(abyData);

                rkResource.SetValue(ValueName, abyData, RegistryValueKind.Binary);
            }
        }

        /// <summary>
        /// XORs each byte in place with a key that starts at 0x35 and grows by 0x4f per byte,
        /// wrapping at 256 (0x35, 0x84, 0xD3, then 0x22). Running it twice restores the input.
        /// </summary>
        private static void Rotate(byte[] abyData)
        {
            byte by = 0x35;
            for (int n = 0; n < abyData.Length; ++n)
            {
                unchecked
                {
                    abyData[n] = (byte)((int)abyData[n] ^ by);
                    by += 0x4f;
                }
            }
        }

        /// <summary>
        /// A missing container only trips a debug assertion, while DeleteSubKey throws if the named
        /// subkey is absent.
        /// </summary>
        internal static void ClearTrialState(string strKeyName)
        {
            using (RegistryKey rkConfig = Registry.CurrentUser.OpenSubKey(ConfigurationContainer, true))
            {
                if (rkConfig is null)
                {
                    Debug.Assert(false);

                    return;
                }

                rkConfig.DeleteSubKey(strKeyName);
            }
        }

        /// <summary>
        /// CreateSubKey opens the key for writing and creates Software\BLS and the group subkey if
        /// they are missing.
        /// </summary>
        private static RegistryKey CreateKey(string strGroup)
        {
            return Registry.CurrentUser.CreateSubKey(ConfigurationContainer + "\\" + strGroup);
        }
    }
}
