/*
 * Scripts for player selection and the living room, each played in its own game process. A [Fact]
 * method calls GameDriver.Play, which runs the matching method with Script appended to queue the
 * steps. ToChoosePlayers and ToLivingRoom walk the menus with A presses, waiting for every screen
 * to finish transitioning on before the next key. The other scripts, including those in
 * QuestionTests, start from them. Checks read game state through GameManager, and through private
 * fields and methods reached with GameDriver.Field and Call.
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
    /// Player selection, the loading screen and a turn in the living room.
    /// </summary>
    public class LivingRoomTests
    {
        /// <summary>
        /// Presses A on the cover, main menu, objective and trial screens in turn. Each press waits
        /// for its screen to be fully active.
        /// </summary>
        internal static GameDriver ToChoosePlayers(GameDriver driver)
        {
            return driver.UntilScreen("Cover").Press(Keys.A).UntilScreen("MainMenu")
                .Press(Keys.A).UntilScreen("ObjectofGame").Press(Keys.A).UntilScreen("Trial")
                .Press(Keys.A).UntilScreen("ChoosePlayers");
        }

        /// <summary>
        /// With only the main slot joined at player selection, A loads the living room.
        /// </summary>
        internal static GameDriver ToLivingRoom(GameDriver driver)
        {
            return ToChoosePlayers(driver).Press(Keys.A).UntilScreen("Living Room");
        }

        /// <summary>
        /// Play takes the script's name from this method's name through CallerMemberName.
        /// </summary>
        [Fact]
        public void AOnPlayerSelectionLoadsTheLivingRoom() { GameDriver.Play<LivingRoomTests>(); }

        /// <summary>
        /// Player one's score is set to 7 before A, so reading 0 on the loading screen shows the
        /// score was reset rather than never set. The next check also expects slot two empty and
        /// the turn at slot one.
        /// </summary>
        internal static void AOnPlayerSelectionLoadsTheLivingRoomScript(StarterGame game, GameDriver driver)
        {
            ToChoosePlayers(driver)
                .Check(() => GameManager.data.player1 != null, "the main player's slot is joined")
                .Do(() => GameManager.data.player1Score = 7)
                .Press(Keys.A)
                .Until(() => GameDriver.Active == "Loading", "the loading screen")
                .Check(() => GameManager.data.player2 == null && GameManager.data.playersTurn == 0 && GameManager.data.player1Score == 0, "unjoined slots cleared, first turn to slot one, scores reset")
                .UntilScreen("Living Room")
                .Check(() => GameDriver.Room.loaded, "the living room set up the game")
                .End();
        }
    
        /// <summary>
        /// Reads the living room's private camera afresh at each use.
        /// </summary>
        static BTEACam Camera { get { return GameDriver.Field<BTEACam>(GameDriver.Room, "cam"); } }

        [Fact]
        public void PadsJoinAndRedrawAvatarsAndBLeaves() { GameDriver.Play<LivingRoomTests>(); }

        /// <summary>
        /// first is captured by a Do step when that step runs, so the later check compares pad
        /// two's avatar before and after X by reference.
        /// </summary>
        internal static void PadsJoinAndRedrawAvatarsAndBLeavesScript(StarterGame game, GameDriver driver)
        {
            Microsoft.Xna.Framework.GamerServices.AvatarDescription first = null;
            // Start on pad two joins its slot, and X on that pad must give it a different avatar.
            // B then comes from pad one, the default. Right on the main menu must select entry 1,
            // showing input reaches the menu after leaving.
            ToChoosePlayers(driver)
                .Check(() => GameManager.data.player2 == null, "pad two has not joined")
                .PressButton(Buttons.Start, PlayerIndex.Two)
                .Check(() => GameManager.data.player2 != null, "Start joins pad two's slot")
                .Do(() => first = GameManager.data.player2)
                .PressButton(Buttons.X, PlayerIndex.Two)
                .Check(() => GameManager.data.player2 != first, "X draws pad two a new avatar")
                .PressButton(Buttons.B)
                .UntilScreen("MainMenu")
                .Check(() => StarterGame.drawDots && GameDriver.Screen("ChoosePlayers").currentScreenState == XNALibrary.Screen.ScreenState.Hidden, "B goes back to the main menu at once")
                .Press(Keys.Right).Check(() => ((MenuScreen)GameDriver.Screen("MainMenu")).selectedEntry == 1, "the menu works again")
                .End();
        }

        [Fact]
        public void TheTurnCallsThePlayerThenATakesTheCameraToTheQuestion() { GameDriver.Play<LivingRoomTests>(); }

        /// <summary>
        /// Waits for the welcome, the call to player one within 20 seconds, the prompts within 10,
        /// and the player camera mode. After A, once the TV shows MainGame, the camera position is
        /// compared with exact float equality.
        /// </summary>
        internal static void TheTurnCallsThePlayerThenATakesTheCameraToTheQuestionScript(StarterGame game, GameDriver driver)
        {
            ToLivingRoom(driver)
                .Until(() => GameManager.audio.IsSoundPlaying("welcome_take1"), "Bill's welcome")
                .Until(() => GameManager.audio.IsSoundPlaying("player1"), "Bill calls player one", 20)
                .Until(() => GameDriver.Prompt(game, 0) == "CONTINUE" && GameDriver.Prompt(game, 1) == "MOVE", "the CONTINUE and MOVE prompts", 10)
                .Until(() => Camera.currMode == Camera3D.CameraMode.player, "the player's camera")
                .Press(Keys.A)
                .Until(() => GameDriver.TV.activeScreen != null && GameDriver.TV.activeScreen.myName == "MainGame", "the question on the GameDriver.TV")
                .Check(() => Camera.Position == new Vector3(-12.777f, 0.9f, -12.47f), "the camera is at the GameDriver.TV")
                .End();
        }

        /// <summary>
        /// World matrix of the scene object held in the living room's private field of the given
        /// name.
        /// </summary>
        static Matrix ClockHand(string name)
        {
            SynapseGaming.LightingSystem.Rendering.SceneObject hand = GameDriver.Field<SynapseGaming.LightingSystem.Rendering.SceneObject>(GameDriver.Room, name);
            return hand.World;
        }

        [Fact]
        public void TheRoomShowsTheClockBillAndTheSeatedPlayers() { GameDriver.Play<LivingRoomTests>(); }

        /// <summary>
        /// Pad three joins while pad two does not, so the seated players are slots one and three
        /// and the couch holds two avatars.
        /// </summary>
        internal static void TheRoomShowsTheClockBillAndTheSeatedPlayersScript(StarterGame game, GameDriver driver)
        {
            // pendulum is captured by a Do step and compared again after Wait(0.5).
            Matrix pendulum = Matrix.Identity;
            // The hour hand's M22 must be within 0.01 of the cosine of 90 degrees minus 30 degrees
            // an hour. At 3:00 that is 90 - 90 = 0 degrees, cos 1; at 15:00 it is 90 - 450 = -360
            // degrees, also 1. ChangePlayer is then called directly. From slot one it must skip
            // the empty slot two to playersTurn 2, which LastPlayer reports as last, and the next
            // call must wrap to 0.
            ToChoosePlayers(driver)
                .PressButton(Buttons.Start, PlayerIndex.Three)
                .Press(Keys.A).UntilScreen("Living Room")
                .Check(() => GameDriver.Field<SynapseGaming.LightingSystem.Core.SceneInterface>(GameDriver.Room, "sceneInterface").AvatarManager.Avatars.Count == 2, "both joined players sit on the couch")
                .Check(() => Math.Abs(ClockHand("hour").M22 - Math.Cos(-MathHelper.ToRadians((DateTime.Now.Hour + DateTime.Now.Minute / 60f) * 30) + MathHelper.ToRadians(90))) < 0.01, "the hour hand follows the time")
                .Do(() => pendulum = ClockHand("pendulum"))
                .Wait(0.5)
                .Check(() => ClockHand("pendulum") != pendulum, "the pendulum swings")
                .Check(() => ((SynapseGaming.LightingSystem.Effects.Forward.LightingEffect)GameDriver.Field<SynapseGaming.LightingSystem.Rendering.SceneObject>(GameDriver.Field<Bill>(GameDriver.Room, "bill"), "billboard").RenderableMeshes[0].Effect).DiffuseMapTexture != null, "Bill's picture is on his screen")
                .Check(() => GameDriver.Field<int>(GameDriver.Field<Player>(GameDriver.Room, "player3"), "currAnimation") == 5, "the players clap at the intro")
                .Until(() => GameDriver.Field<int>(GameDriver.Field<Player>(GameDriver.Room, "player1"), "currAnimation") == 4, "the first player celebrates on the turn", 20)
                .Do(() => GameDriver.Call(GameDriver.Room, "ChangePlayer"))
                .Check(() => GameManager.data.playersTurn == 2 && (bool)GameDriver.Call(GameDriver.Room, "LastPlayer"), "the turn passes to slot three, the last seated")
                .Do(() => GameDriver.Call(GameDriver.Room, "ChangePlayer"))
                .Check(() => GameManager.data.playersTurn == 0 && !(bool)GameDriver.Call(GameDriver.Room, "LastPlayer"), "the turn wraps to slot one, not the last")
                .End();
        }

        [Fact]
        public void WaitingBillRemarksThenWhistles() { GameDriver.Play<LivingRoomTests>(); }

        /// <summary>
        /// After the prompts appear, no remark may sound within 9 seconds. One of the six must
        /// start within 2 more, and the whistle within 21 after that. Array.Exists takes
        /// IsSoundPlaying as its predicate.
        /// </summary>
        internal static void WaitingBillRemarksThenWhistlesScript(StarterGame game, GameDriver driver)
        {
            string[] remarks = { "press_a", "hurry_up", "have_all_day", "particular_reason_waiting", "special_reason_waiting", "waiting_2nd_coming" };
            ToLivingRoom(driver)
                .Until(() => GameDriver.Prompt(game, 1) == "MOVE", "the prompts", 30)
                .Wait(9)
                .Check(() => !Array.Exists(remarks, GameManager.audio.IsSoundPlaying), "no remark before 10 seconds")
                .Until(() => Array.Exists(remarks, GameManager.audio.IsSoundPlaying), "a remark", 2)
                .Until(() => GameManager.audio.IsSoundPlaying("whistle"), "the whistle", 21)
                .End();
        }

        [Fact]
        public void BackOpensThePopupNoReturnsYesLeavesAndTheNextGameLoadsAfresh() { GameDriver.Play<LivingRoomTests>(); }

        /// <summary>
        /// Back must pause the welcome and open ExitMainMenu, and A on the default choice must
        /// return and resume it. Left then A takes the other choice to the main menu, after which
        /// the room must drop bill and dispose avatarTarget4. The room object stays in the screen
        /// list, so its fields can still be read, and walking the menus again must load it anew.
        /// </summary>
        internal static void BackOpensThePopupNoReturnsYesLeavesAndTheNextGameLoadsAfreshScript(StarterGame game, GameDriver driver)
        {
            ToLivingRoom(driver)
                .Until(() => GameManager.audio.IsSoundPlaying("welcome_take1"), "Bill's welcome")
                .Press(Keys.Back).UntilScreen("ExitMainMenu")
                .Check(() => !GameManager.audio.IsSoundPlaying("welcome_take1"), "the room's sounds are paused")
                .Press(Keys.A).UntilScreen("Living Room")
                .Check(() => GameManager.audio.IsSoundPlaying("welcome_take1"), "the room's sounds resume")
                .Press(Keys.Back).UntilScreen("ExitMainMenu")
                .Press(Keys.Left).Press(Keys.A).UntilScreen("MainMenu")
                .Until(() => GameDriver.Field<Bill>(GameDriver.Room, "bill") == null, "the room is unloaded")
                .Check(() => GameDriver.Field<Microsoft.Xna.Framework.Graphics.RenderTarget2D>(GameDriver.Room, "avatarTarget4").IsDisposed, "its avatar targets are released")
                .Press(Keys.A).UntilScreen("ObjectofGame").Press(Keys.A).UntilScreen("Trial")
                .Press(Keys.A).UntilScreen("ChoosePlayers").Press(Keys.A).UntilScreen("Living Room")
                .Check(() => GameDriver.Field<Bill>(GameDriver.Room, "bill") != null, "the room is loaded again")
                .End();
        }
    }
}
