/// <summary>
/// Gives a trim that returns an empty string on null or empty input, and replaces ampersands,
/// apostrophes and double quotes with XML entities.
/// </summary>
public static class UtilStrings
{
    public static string TrimSpace(string untrimmed)
    {
        if (string.IsNullOrEmpty(untrimmed))
        {
            return string.Empty;
        }
        return untrimmed.Trim();
    }

    public static string ReplaceUnsafeChars(string source)
    {
        // The ampersand must be replaced first; otherwise the entities added afterwards would be
        // escaped again.
        source = source.Replace("&", "&amp;");
        source = source.Replace("'", "&apos;");
        source = source.Replace("\"", "&quot;");
        return source;
    }
}
