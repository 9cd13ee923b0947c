/*
 * Holds the static state of StringTable: a dictionary presized for 380 entries, plus a reader,
 * byte buffer, index, key and flags.
 */
using System.Collections.Generic;
using System.IO;

internal static partial class StringTable {
    static readonly Dictionary<int, string> enumStrings = new Dictionary<int, string>(380) { };
    private static BinaryReader reader;
    private static byte[] data;
    private static short index;
    private static bool initialized;
    private static byte[] key;
    private static bool inSession;
}
