namespace Hospital.Story
{
    /// <summary>
    /// The texts a chapter carries: its title and one description per stage. Saved by name in
    /// the chapter's save string.
    /// </summary>
    public enum ChapterTextType
    {
        Title,
        Teaser,
        InProgress,
        Claim,
        Epilogue
    }
}
