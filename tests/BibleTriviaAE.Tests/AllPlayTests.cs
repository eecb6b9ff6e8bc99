/*
 * Drives the game through GameDriver to the all-play bonus rounds and checks the room and the TV
 * screens there. It reads and writes private fields and calls private methods by name. Each Fact
 * runs GameDriver.Play<AllPlayTests>() and is paired with an internal static method of the same
 * name plus Script, which holds its steps. ToBonusGame brings a two-player game to a chosen bonus
 * screen, using Always to fix the room's random pick, and PickAndReturn plays one bonus round on
 * top of it. The last test calls VibrationTimer directly with hand-made GameTime values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Bible_Trivia_AE;
using XNALibrary;
using Xunit;

namespace BibleTriviaAE.Tests
{
    /// <summary>
    /// The all-play bonus rounds that start when the top score passes 15, 30 or 45.
    /// </summary>
    public class AllPlayTests
    {
        /// <summary>
        /// Picks the same number every time, so the round's bonus game is known.
        /// </summary>
        class Always : Random
        {
            readonly int value;
            public Always(int value) { this.value = value; }
            /// <summary>
            /// Only Next(int) is overridden, and it ignores maxValue, so value must be below the
            /// bound the room passes or the pick falls out of range; Random's other overloads still
            /// return random numbers.
            /// </summary>
            public override int Next(int maxValue) { return value; }
        }

        /// <summary>
        /// Null when the TV has no active screen, so checks can compare the result with a name
        /// without testing for null first.
        /// </summary>
        static string OnTV { get { return GameDriver.TV.activeScreen == null ? null : GameDriver.TV.activeScreen.myName; } }

        /// <summary>
        /// These helpers read private fields by their string names through GameDriver.Field, so
        /// renaming allPlay, currAnimation or correctAnswer breaks the tests at run time, not at
        /// compile time.
        /// </summary>
        static bool AllPlay { get { return GameDriver.Field<bool>(GameDriver.Room, "allPlay"); } }

        static int Animation(string player) { return GameDriver.Field<int>(GameDriver.Field<Player>(GameDriver.Room, player), "currAnimation"); }

        static int Answer(string screen) { return GameDriver.Field<int>(GameDriver.TV.ScreenList[screen], "correctAnswer"); }

        /// <summary>
        /// Maps an answer index to the key that picks it: 0 gives A, 1 gives B and any other value
        /// gives X, so 2 gives X.
        /// </summary>
        static Keys Key(int answer) { return answer == 0 ? Keys.A : answer == 1 ? Keys.B : Keys.X; }

        /// <summary>
        /// Players one and two play; player one's right easy answer takes the top score to 15 on
        /// the round's last turn, and the bonus game is the one numbered bonusGame.
        /// </summary>
        static GameDriver ToBonusGame(StarterGame game, GameDriver driver, int bonusGame, string screen)
        {
            // Sets playersTurn to 1 and player two's score to 14 before the question, so the right
            // answer lifts it to 15 on the round's last turn; the later checks treat 0 as player
            // one's turn. rand is replaced before A is pressed, so the room's pick is bonusGame.
            return QuestionTests.ToQuestion(game, LivingRoomTests.ToChoosePlayers(driver)
                    .PressButton(Buttons.Start, PlayerIndex.Two)
                    .Press(Keys.A).UntilScreen("Living Room")
                    .Do(() => GameManager.data.playersTurn = 1))
                .Do(() => GameDriver.Field<Player>(GameDriver.Room, "player2").Score = 14)
                .Do(() => GameDriver.Set(GameDriver.Room, "rand", new Always(bonusGame)))
                .Press(Keys.A)
                .Press(() => QuestionTests.Key(QuestionTests.Right))
                .Until(() => GameDriver.Field<object>(GameDriver.TV.activeScreen, "currState").ToString() == "moveOn", "the CONTINUE prompt", 5)
                .Press(Keys.A)
                .Until(() => AllPlay, "the all-play")
                .Until(() => OnTV == screen + "Instruct", "the bonus game's instructions on the GameDriver.TV", 20)
                .Until(() => OnTV == screen && GameDriver.TV.activeScreen.currentScreenState == XNALibrary.Screen.ScreenState.Active, "the bonus game", 15);
        }

        [Fact]
        public void PassingFifteenOnTheLastTurnStartsTheAllPlay() { GameDriver.Play<AllPlayTests>(); }

        /// <summary>
        /// Player one starts at 14, so the right answer makes 15. The first check expects the turn
        /// to have passed to player two with no all-play yet; calling the room's GoBack with true
        /// then takes play past the last turn, after which the all-play starts and the turn is back
        /// at 0.
        /// </summary>
        internal static void PassingFifteenOnTheLastTurnStartsTheAllPlayScript(StarterGame game, GameDriver driver)
        {
            QuestionTests.ToQuestion(game, LivingRoomTests.ToChoosePlayers(driver)
                    .PressButton(Buttons.Start, PlayerIndex.Two)
                    .Press(Keys.A).UntilScreen("Living Room"))
                .Do(() => GameDriver.Field<Player>(GameDriver.Room, "player1").Score = 14)
                .Press(Keys.A)
                .Press(() => QuestionTests.Key(QuestionTests.Right))
                .Until(() => GameDriver.Field<object>(GameDriver.TV.activeScreen, "currState").ToString() == "moveOn", "the CONTINUE prompt", 5)
                .Press(Keys.A)
                .Check(() => !AllPlay && GameManager.data.playersTurn == 1, "15 before the last turn of the round is not yet an all-play")
                .Do(() => GameDriver.Call(GameDriver.Room, "GoBack", true))
                .Check(() => AllPlay && GameManager.data.playersTurn == 0, "after the last turn it is")
                .Check(() => Animation("player1") == 4 && Animation("player2") == 4, "every avatar celebrates")
                .Until(() => GameManager.audio.IsSoundPlaying("everyone_plays"), "Bill says everyone plays", 10)
                .Check(() => OnTV == null || !GameDriver.Field<bool>(GameDriver.Room, "drawMyManager"), "no GameDriver.TV game before the suspense")
                .Until(() => GameDriver.Field<bool>(GameDriver.Room, "drawMyManager") && OnTV.EndsWith("Instruct"), "the camera goes to the GameDriver.TV by itself", 15)
                .Check(() => GameManager.audio.IsSongPlaying("Firebrand"), "the Firebrand song")
                .Wait(1)
                .Check(() => GameDriver.Field<int>(GameDriver.Field<Sprite>(GameDriver.TV.activeScreen, "clock"), "frame") > 0, "the instructions' clock runs")
                .Do(() => GameDriver.Field<Player>(GameDriver.Room, "player1").Score = 29)
                .Do(() => GameManager.data.player1Score = 29)
                .Check(() => { GameDriver.Set(GameDriver.Room, "allPlay", false); GameDriver.Call(GameDriver.Room, "CheckIfPassedAllplayInterval"); return !AllPlay; }, "15 starts an all-play once")
                .Do(() => GameManager.data.player1Score = 30)
                .Check(() => { GameDriver.Call(GameDriver.Room, "CheckIfPassedAllplayInterval"); return AllPlay; }, "30 starts the next")
                .End();
        }

        [Fact]
        public void WhoAmIScoresAnEarlyRightPickAndEachPlayerPicksOnce() { GameDriver.Play<AllPlayTests>(); }

        internal static void WhoAmIScoresAnEarlyRightPickAndEachPlayerPicksOnceScript(StarterGame game, GameDriver driver)
        {
            ToBonusGame(game, driver, 0, "WhoAmI")
                .PressButton(Buttons.A, PlayerIndex.Two)
                .Check(() => GameDriver.Field<bool>(GameDriver.TV.activeScreen, "p2Chosen") && !GameDriver.Field<bool>(GameDriver.TV.activeScreen, "p1Chosen"), "a pad picks only for its own slot")
                .Press(() => Key(Answer("WhoAmI")))
                .Check(() => GameManager.data.player1Score == 5, "a right pick before the clues scores 5")
                .Check(() => GameDriver.Field<int>(GameDriver.TV.activeScreen, "player2Choice") == 0, "player two's pick stands")
                .Until(() => GameDriver.Field<bool>(GameDriver.TV.activeScreen, "showCorrect"), "the right answer once everyone has picked", 5)
                .Until(() => !GameDriver.Field<bool>(GameDriver.Room, "drawMyManager"), "back in the living room", 10)
                .Check(() => GameManager.data.playersTurn == 0, "the same player's turn")
                .Do(() => GameDriver.Set(GameDriver.Room, "allPlay", true))
                .Until(() => OnTV == "WhoAmIInstruct", "Who Am I picked again", 25)
                .Until(() => OnTV == "WhoAmI", "the second Who Am I", 15)
                .Check(() => GameDriver.Field<object>(GameDriver.TV.activeScreen, "currState").ToString() == "playing", "a bonus game picked again plays a fresh round")
                .End();
        }
    
        /// <summary>
        /// Pad two picks a wrong answer, then the keyboard picks the right one for player one,
        /// which ends the round early; a right pick scores 2.
        /// </summary>
        static void PickAndReturn(StarterGame game, GameDriver driver, int bonusGame, string screen)
        {
            // Pad two's A picks answer 0, so player two goes from 15 to 17 when 0 is right and
            // stays at 15 otherwise. Player one starts from 0, so a right pick leaves 2.
            // showCorrect must still be false straight after the picks and must turn true within 5
            // seconds.
            ToBonusGame(game, driver, bonusGame, screen)
                .PressButton(Buttons.A, PlayerIndex.Two)
                .Press(() => Key(Answer(screen)))
                .Check(() => GameManager.data.player1Score == 2, "player one's right pick scores 2")
                .Check(() => GameManager.data.player2Score == (Answer(screen) == 0 ? 17 : 15), "player two's pick scores only if right")
                .Check(() => !GameDriver.Field<bool>(GameDriver.TV.activeScreen, "showCorrect"), "the right answer waits")
                .Until(() => GameDriver.Field<bool>(GameDriver.TV.activeScreen, "showCorrect"), "the right answer after the wait", 5)
                .Until(() => !GameDriver.Field<bool>(GameDriver.Room, "drawMyManager"), "back in the living room", 10)
                .Check(() => GameManager.data.playersTurn == 0 && !AllPlay, "the same player's turn, and normal turns go on")
                .End();
        }

        [Fact]
        public void WhosMissingScoresARightPick() { GameDriver.Play<AllPlayTests>(); }

        internal static void WhosMissingScoresARightPickScript(StarterGame game, GameDriver driver)
        {
            // The number passed is what Always returns, and the screen name is where that pick
            // must lead: 1 for WhosMissing here, and 2 and 3 below for Verse and NameIt.
            PickAndReturn(game, driver, 1, "WhosMissing");
        }

        [Fact]
        public void FinishTheVerseScoresTheRightEnding() { GameDriver.Play<AllPlayTests>(); }

        internal static void FinishTheVerseScoresTheRightEndingScript(StarterGame game, GameDriver driver)
        {
            PickAndReturn(game, driver, 2, "Verse");
        }

        [Fact]
        public void NameItScoresARightPick() { GameDriver.Play<AllPlayTests>(); }

        internal static void NameItScoresARightPickScript(StarterGame game, GameDriver driver)
        {
            PickAndReturn(game, driver, 3, "NameIt");
        }

        [Fact]
        public void TheVibrationTimerStopsTheRumbleWhenItsTimeIsUp()
        {
            Assert.NotNull(RulesTests.Game);
            VibrationTimer timer = new VibrationTimer(PlayerIndex.One);
            timer.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
            // The second GameTime argument is the elapsed time that Update subtracts. 0.5 seconds
            // less 0.4 leaves 0.1, so the timer still runs; a further 0.2 takes it to -0.1, at or
            // below zero, so it stops.
            timer.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.4)));
            Assert.True(GameDriver.Field<bool>(timer, "vibrating"));
            timer.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.2)));
            Assert.False(GameDriver.Field<bool>(timer, "vibrating"));
        }
    }
}
