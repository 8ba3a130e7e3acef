namespace Analytics
{
    /// <summary>
    /// The library's hidden-string table, which is not part of this code: every entry reads as a
    /// neutral placeholder made from its number.
    /// </summary>
    static class LocalizedText
    {
        public static string GetString(int id)
        {
            return "#" + id;
        }
    }
}
