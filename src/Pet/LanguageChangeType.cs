namespace Pet {
    /// <summary>
    /// Manual: the language saved by the player. Auto: the system language (English or Russian).
    /// </summary>
    public enum LanguageChangeType {
        Manual,
        Auto
    }
}
