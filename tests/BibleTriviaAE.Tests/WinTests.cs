/*
 * End-to-end scripts play the game through GameDriver, from choosing players to the Win screen,
 * and then into a new game. ToWin chains the route: players one and two join, a question comes up,
 * both scores are forced in, player one answers right, and the test waits for the CONTINUE prompt.
 * Each Fact calls GameDriver.Play for the class, and a method with the Fact's name plus Script
 * holds its steps. SetScore keeps the room's Player objects and the shared GameData scores in
 * step. Plays checks the Win screen's animation presets against each avatar's body type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Bible_Trivia_AE;
using XNALibrary;
using Xunit;

namespace BibleTriviaAE.Tests
{
    /// <summary>
    /// Winning at 50 points, and playing again.
    /// </summary>
    public class WinTests
    {
        static void SetScore(string player, int score)
        {
            // The score lives in two places: the room's Player and the GameData field named player
            // plus "Score", e.g. "player1" gives player1Score. Both are set so that neither side
            // disagrees.
            GameDriver.Field<Player>(GameDriver.Room, player).Score = score;
            typeof(GameData).GetField(player + "Score").SetValue(GameManager.data, score);
        }

        /// <summary>
        /// The preset a player's animation on the Win screen plays, and what it should be.
        /// </summary>
        static bool Plays(string player, bool won)
        {
            // Reads the private preset off the Win screen's animation field named player plus
            // "Anim", e.g. player1Anim.
            AvatarAnimationPreset preset = GameDriver.Field<AvatarAnimationPreset>(GameDriver.Field<AvatarAnimation>(GameDriver.Screen("Win"), player + "Anim"), "preset");
            // Any body type other than Female expects Celebrate for a win and MaleCry for a loss.
            bool female = ((AvatarDescription)typeof(GameData).GetField(player).GetValue(GameManager.data)).BodyType == AvatarBodyType.Female;
            if (won)
                return preset == (female ? AvatarAnimationPreset.Clap : AvatarAnimationPreset.Celebrate);
            return preset == (female ? AvatarAnimationPreset.FemaleCry : AvatarAnimationPreset.MaleCry);
        }

        /// <summary>
        /// Players one and two play; at the question player two already has 50 and player one's
        /// right answer brings them to winTo.
        /// </summary>
        static GameDriver ToWin(StarterGame game, GameDriver driver, int player1Before)
        {
            // Scores are forced after the question is reached, so the win is decided by this one
            // right answer. The wait for the TV's currState to read moveOn allows 5 in Until's
            // units before it fails.
            return QuestionTests.ToQuestion(game, LivingRoomTests.ToChoosePlayers(driver)
                    .PressButton(Buttons.Start, PlayerIndex.Two)
                    .Press(Keys.A).UntilScreen("Living Room"))
                .Do(() => { SetScore("player1", player1Before); SetScore("player2", 50); })
                .Check(() => GameDriver.Active == "Living Room", "a win waits while the question is on the TV")
                .Press(Keys.A)
                .Press(() => QuestionTests.Key(QuestionTests.Right))
                .Until(() => GameDriver.Field<object>(GameDriver.TV.activeScreen, "currState").ToString() == "moveOn", "the CONTINUE prompt", 5)
                .Press(Keys.A);
        }

        [Fact]
        public void ATieAtFiftyShowsTwoWinnersOnTheWinScreen() { GameDriver.Play<WinTests>(); }

        internal static void ATieAtFiftyShowsTwoWinnersOnTheWinScreenScript(StarterGame game, GameDriver driver)
        {
            // player1 starts at 49, so the right answer gives the tie the test name describes. The
            // first three checks run while the living room is still active.
            ToWin(game, driver, 49)
                .Check(() => GameDriver.Field<int>(GameDriver.Field<Player>(GameDriver.Room, "player1"), "currAnimation") == 4 && GameDriver.Field<int>(GameDriver.Field<Player>(GameDriver.Room, "player2"), "currAnimation") == 4, "both winners celebrate")
                .Check(() => GameDriver.Field<bool>(GameDriver.Field<Bill>(GameDriver.Room, "bill"), "wonGame"), "Bill's screen shows the winner background")
                .Check(() => GameDriver.Active == "Living Room", "the Win screen waits for the living room")
                .UntilScreen("Win")
                .Check(() => GameManager.audio.IsSongPlaying("Win") && StarterGame.drawDots, "the Win song over the backdrop")
                .Check(() => Plays("player1", true) && Plays("player2", true), "both winners clap or celebrate by body type")
                .End();
        }

        [Fact]
        public void TheOthersCryAndANewGameStartsClean() { GameDriver.Play<WinTests>(); }

        internal static void TheOthersCryAndANewGameStartsCleanScript(StarterGame game, GameDriver driver)
        {
            // At 0, player one stays below 50, so only player two wins.
            ToWin(game, driver, 0)
                .UntilScreen("Win")
                .Check(() => Plays("player1", false) && Plays("player2", true), "the loser cries, the winner cheers")
                .Do(() => { for (int i = 0; i < 3; i++) GameDriver.Call(GameDriver.Room, "CheckIfPassedAllplayInterval"); })
                .Press(Keys.A).UntilScreen("MainMenu")
                .Press(Keys.A).UntilScreen("ObjectofGame").Press(Keys.A).UntilScreen("Trial")
                .Press(Keys.A).UntilScreen("ChoosePlayers").PressButton(Buttons.Start, PlayerIndex.Three)
                .Press(Keys.A).UntilScreen("Living Room")
                .Check(() => GameManager.data.player2 == null && GameManager.data.playersTurn == 0, "only the joined slots, the turn at the lowest")
                .Check(() => GameManager.data.player1Score == 0 && GameManager.data.player3Score == 0 && GameDriver.Field<Player>(GameDriver.Room, "player3").Score == 0, "scores at 0")
                .Check(() => !GameDriver.Field<bool>(GameDriver.Field<Bill>(GameDriver.Room, "bill"), "wonGame"), "a fresh living room")
                .Check(() => !GameDriver.Field<bool>(GameDriver.Room, "allPlay"), "a bonus round's win leaves no all-play for the new game")
                .Until(() => GameManager.audio.IsSoundPlaying("welcome_take1"), "Bill's welcome again")
                .Do(() => GameManager.data.player1Score = 15)
                .Check(() => { GameDriver.Call(GameDriver.Room, "CheckIfPassedAllplayInterval"); return GameDriver.Field<bool>(GameDriver.Room, "allPlay"); }, "a new game's first all-play comes at 15 again")
                .Do(() => GameDriver.Call(GameDriver.Screen("Win"), "SwappedHandler"))
                .Check(() => GameDriver.Field<AvatarDescription>(GameDriver.Screen("Win"), "player2") == null, "the Win screen shows no player of the last game who left")
                .End();
        }
    }
}
