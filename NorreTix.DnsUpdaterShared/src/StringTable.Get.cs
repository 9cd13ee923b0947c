internal static partial class StringTable {
    /// <summary>
    /// The table's data is not part of these files, so each id stands as its own text: names and
    /// resource keys stay distinct, and the .resx files are keyed by these ids.
    /// </summary>
    internal static string Get(int id) {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
