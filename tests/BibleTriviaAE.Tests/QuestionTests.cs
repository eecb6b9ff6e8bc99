/*
 * Scripts for the trivia question the living room shows on its TV screen manager, plus one
 * in-process test of how questions are read and drawn. ToQuestion waits for the room's prompts,
 * then presses A until the TV's active screen is a MainGameScreen in its diff state. The scripts
 * then pick a level with A, B or X, answer with a key chosen from the current question at the
 * moment of pressing, and check result, score, reveal and turn through private fields. Question is
 * re-read at each use and is null when the TV shows something else, so Of and State throw then.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Bible_Trivia_AE;
using XNALibrary;
using Xunit;

namespace BibleTriviaAE.Tests
{
    /// <summary>
    /// The trivia question on the TV: difficulty, answer, score, next player.
    /// </summary>
    public class QuestionTests
    {
        static MainGameScreen Question
        {
            get { return GameDriver.TV.activeScreen as MainGameScreen; }
        }

        static T Of<T>(string field) { return GameDriver.Field<T>(Question, field); }

        /// <summary>
        /// Name of the currState enum value, compared with strings such as diff and play.
        /// </summary>
        static string State { get { return GameDriver.Field<object>(Question, "currState").ToString(); } }

        /// <summary>
        /// From the living room's prompts, A takes the camera to the question.
        /// </summary>
        internal static GameDriver ToQuestion(StarterGame game, GameDriver driver)
        {
            // Waits up to 40 seconds for the MOVE prompt, twice Until's default.
            return driver.Until(() => GameDriver.Prompt(game, 1) == "MOVE", "the living room's prompts", 40)
                .Press(Keys.A)
                .Until(() => Question != null && State == "diff", "the question screen");
        }

        /// <summary>
        /// Maps an answer number to a key: 1 is A, 2 is B, any other value X.
        /// </summary>
        internal static Keys Key(int answer) { return answer == 1 ? Keys.A : answer == 2 ? Keys.B : Keys.X; }

        [Fact]
        public void BPicksAMediumTrialQuestionAndRunningOutOfTimeIsWrong() { GameDriver.Play<QuestionTests>(); }

        /// <summary>
        /// The drawn question must be one of the two trial-set medium questions, with their line
        /// breaks. No answer is pressed, so within 32 seconds the result must become Wrong with a
        /// score of 0, and then the reveal and CONTINUE must appear within 5 seconds.
        /// </summary>
        internal static void BPicksAMediumTrialQuestionAndRunningOutOfTimeIsWrongScript(StarterGame game, GameDriver driver)
        {
            string[] trialMedium = { "Who was sold into Egypt\nby his brothers?", "Whose wife became a\npillar of salt?" };
            ToQuestion(game, LivingRoomTests.ToLivingRoom(driver))
                .Press(Keys.B)
                .Check(() => State == "play" && Of<int>("diffLevel") == (int)Level.med, "B picks medium")
                .Check(() => Array.IndexOf(trialMedium, Of<Question>("currQuestion").question) >= 0, "a medium question of the trial set, with its line break")
                .Check(() => GameManager.audio.IsSoundPlaying("tick tock 2") && !GameManager.audio.IsSongPlaying("Funk Game Loop"), "the clock ticks and the song pauses")
                .Until(() => Of<string>("result") == "Wrong", "time to run out", 32)
                .Check(() => GameManager.audio.IsSoundPlaying("Times Up") && GameManager.data.player1Score == 0, "time up scores nothing")
                .Until(() => Of<bool>("showCorrect") && GameDriver.Prompt(game, 0) == "CONTINUE", "the right answer and CONTINUE after the wait", 5)
                .End();
        }

        /// <summary>
        /// Number of the right answer, read from the current question when the step runs.
        /// </summary>
        internal static int Right { get { return Of<Question>("currQuestion").correct; } }

        [Fact]
        public void ARightAnswerScoresTheLevelAndContinuePassesTheTurn() { GameDriver.Play<QuestionTests>(); }

        /// <summary>
        /// Pad two joins so there is a second player to pass the turn to, and X picks the level a
        /// right answer scores 3 on. Press takes a function so Key(Right) is computed after the
        /// question is drawn, not when the script is queued.
        /// </summary>
        internal static void ARightAnswerScoresTheLevelAndContinuePassesTheTurnScript(StarterGame game, GameDriver driver)
        {
            ToQuestion(game, LivingRoomTests.ToChoosePlayers(driver)
                    .PressButton(Buttons.Start, PlayerIndex.Two)
                    .Press(Keys.A).UntilScreen("Living Room"))
                .Press(Keys.X)
                .Press(() => Key(Right))
                .Check(() => Of<string>("result") == "Correct" && GameManager.data.player1Score == 3, "a right hard answer scores 3")
                .Until(() => GameDriver.Prompt(game, 0) == "CONTINUE", "CONTINUE after the wait", 5)
                .Check(() => !Of<bool>("showCorrect"), "no reveal after a right answer")
                .Press(Keys.A)
                .Until(() => !GameDriver.Field<bool>(GameDriver.Room, "drawMyManager"), "back in the living room")
                .Check(() => GameManager.data.playersTurn == 1, "the turn passes to player two")
                .Until(() => GameManager.audio.IsSoundPlaying("player2"), "Bill calls player two", 15)
                .Check(() => GameDriver.Field<int>(GameDriver.Field<Player>(GameDriver.Room, "player2"), "currAnimation") == 4, "player two stands")
                .End();
        }

        [Fact]
        public void AWrongAnswerScoresNothingAndShowsTheRightOneAfterTheWait() { GameDriver.Play<QuestionTests>(); }

        /// <summary>
        /// Right % 3 + 1 always gives a different answer in 1 to 3: 1 gives 2, 2 gives 3, 3 gives
        /// 1. With one player the turn must stay at slot 0.
        /// </summary>
        internal static void AWrongAnswerScoresNothingAndShowsTheRightOneAfterTheWaitScript(StarterGame game, GameDriver driver)
        {
            ToQuestion(game, LivingRoomTests.ToLivingRoom(driver))
                .Press(Keys.A)
                .Press(() => Key(Right % 3 + 1))
                .Check(() => Of<string>("result") == "Wrong" && GameManager.data.player1Score == 0 && !Of<bool>("showCorrect"), "a wrong answer scores nothing, the right one waits")
                .Until(() => Of<bool>("showCorrect"), "the right answer after the wait", 4)
                .Press(Keys.A)
                .Until(() => !GameDriver.Field<bool>(GameDriver.Room, "drawMyManager"), "back in the living room")
                .Check(() => GameManager.data.playersTurn == 0, "a lone player keeps the turn")
                .End();
        }
    
        /// <summary>
        /// Reads a static private question list of MainGameScreen by field name. The test reads and
        /// clears the live list.
        /// </summary>
        static List<Question> Pool(string name)
        {
            return (List<Question>)typeof(MainGameScreen).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        }

        /// <summary>
        /// Invokes a private instance method of the screen with the level as its only argument.
        /// </summary>
        static void Call(MainGameScreen screen, string method, int level)
        {
            typeof(MainGameScreen).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(screen, new object[] { level });
        }

        [Fact]
        public void RecordsAreReadFromTheSetTheTrialCallsForAndDrawnWithoutRepeats()
        {
            // Runs in the test process, not through Play, on a screen built over a manager for
            // RulesTests.Game.
            MainGameScreen screen = new MainGameScreen(new ScreenManager(RulesTests.Game));
            List<Question> medium = Pool("remainingQuestionsMed");
            medium.Clear();
            // Trial mode is off so ReadQuestions loads the full medium set; finally turns it back
            // on even if reading throws.
            Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = false;
            try
            {
                Call(screen, "ReadQuestions", (int)Level.med);
            }
            finally
            {
                Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = true;
            }
            // Expects four medium records; the lions question keeps its line break, has Daniel as
            // answer one and correct number 1, and the correct numbers run 1, 2, 3, 1 in list
            // order.
            Assert.Equal(4, medium.Count);
            Question lions = medium.Find(q => q.question.StartsWith("Who was thrown"));
            Assert.Equal("Who was thrown into the\nlions' den?", lions.question);
            Assert.Equal(("Daniel", 1), (lions.answer1, lions.correct));
            Assert.Equal(new[] { 1, 2, 3, 1 }, medium.ConvertAll(q => q.correct).ToArray());
            Assert.Equal("Daniel 6:16", lions.verse);

            // With trial mode back on, the asserts expect the medium pool to refill from the trial
            // set when empty. Two draws must give two different questions and leave the pool
            // empty, and a third must refill it, leave one, and draw one of the two already asked.
            medium.Clear();
            HashSet<string> asked = new HashSet<string>();
            for (int i = 0; i < 2; i++)
            {
                Call(screen, "RandomQuestion", (int)Level.med);
                // HashSet.Add returns false on a repeat, so a question drawn twice fails here.
                Assert.True(asked.Add(GameDriver.Field<Question>(screen, "currQuestion").question));
            }
            Assert.Empty(medium);
            Call(screen, "RandomQuestion", (int)Level.med);
            Assert.Single(medium);
            Assert.Contains(GameDriver.Field<Question>(screen, "currQuestion").question, asked);
        }
    }
}
