namespace Bible_Trivia_AE {
    /// <summary>
    /// The three answers of a question, in the order they are shown.
    /// </summary>
    public enum AnswerChoice { a, b, c };
}
