namespace MultiLang
{
    /// <summary>
    /// Translation of the program's texts. No translation tables ship with the program, so every
    /// key gives its source text.
    /// </summary>
    public static class TR
    {
        public static string Translate(string key, string text)
        {
            return text;
        }
    }
}
