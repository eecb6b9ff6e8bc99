namespace Bible_Trivia_AE {
    /// <summary>
    /// Question difficulty; a right answer scores the value plus one.
    /// </summary>
    public enum Level { easy, med, hard };
}
