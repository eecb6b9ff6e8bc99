using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BibleTriviaAE.Tests")]
