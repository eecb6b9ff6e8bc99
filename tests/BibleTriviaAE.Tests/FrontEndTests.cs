/*
 * Plays the screens from the intro up to player selection with the keyboard and pads through
 * GameDriver. The checks cover the active screen, a menu's selected entry, the prompts, the audio
 * and the trial flags. Each Fact runs GameDriver.Play<FrontEndTests>() and is paired with an
 * internal static method of its name plus Script, which holds the steps. Most scripts begin with
 * ToMainMenu, which waits for Cover and presses A. The menu paths depend on the main menu's
 * layout: entries 0 to 4, Play to Exit, along a row that wraps, and entry 5, Become a Christian,
 * reached with Down.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Bible_Trivia_AE;
using XNALibrary;
using Xunit;

namespace BibleTriviaAE.Tests
{
    /// <summary>
    /// The screens before player selection, played with the keyboard from the start.
    /// </summary>
    public class FrontEndTests
    {
        /// <summary>
        /// The cast throws if the named screen is not a MenuScreen, so only menu screens can be
        /// passed.
        /// </summary>
        static int Selected(string screen)
        {
            return ((MenuScreen)GameDriver.Screen(screen)).selectedEntry;
        }

        static GameDriver ToMainMenu(GameDriver driver)
        {
            return driver.UntilScreen("Cover").Press(Keys.A).UntilScreen("MainMenu");
        }

        [Fact]
        public void IntroPlaysThenCoverThenAOpensMainMenu() { GameDriver.Play<FrontEndTests>(); }

        internal static void IntroPlaysThenCoverThenAOpensMainMenuScript(StarterGame game, GameDriver driver)
        {
            // The VideoPlayer compiled into the game reports Playing only while less than the
            // video's Duration has passed since Play, so this wait must catch the intro before
            // that time runs out.
            driver.Until(() => ((CompanyIntroScreen)GameDriver.Screen("CompanyIntro")).player.State == MediaState.Playing, "the intro video")
                .UntilScreen("Cover")
                .Check(() => GameManager.audio.IsSongPlaying("Funk Game Loop"), "the cover song plays")
                .Check(() => StarterGame.TrialQueried && StarterGame.isTrial, "the trial is read after the intro")
                .Until(() => GameDriver.Prompt(game, 0) == "START GAME", "the START GAME prompt")
                .Press(Keys.A)
                .UntilScreen("MainMenu")
                .Check(() => GameManager.mainPlayer == GameManager.player1 && StarterGame.drawDots, "A makes player one the main player over the backdrop")
                .Until(() => GameDriver.Prompt(game, 0) == "CONTINUE", "the CONTINUE prompt")
                .End();
        }

        [Fact]
        public void MainMenuWrapsLeftAndRightAndUpDownReachesBecomeAChristian() { GameDriver.Play<FrontEndTests>(); }

        internal static void MainMenuWrapsLeftAndRightAndUpDownReachesBecomeAChristianScript(StarterGame game, GameDriver driver)
        {
            // From Play (0), Left wraps to 4 and Right wraps back to 0. Right then goes to 1, Down
            // gives 5 and Up returns to 1, so the final A opens Options.
            ToMainMenu(driver).Press(Keys.Left).Check(() => Selected("MainMenu") == 4, "Left from Play wraps to Exit")
                .Press(Keys.Right).Check(() => Selected("MainMenu") == 0, "Right from Exit wraps to Play")
                .Press(Keys.Right).Press(Keys.Down).Check(() => Selected("MainMenu") == 5, "Down goes to Become a Christian")
                .Press(Keys.Up).Check(() => Selected("MainMenu") == 1, "Up goes back to Options")
                .Press(Keys.A).UntilScreen("Options")
                .End();
        }

        [Fact]
        public void OptionsXSetsTheVolumesAndAReturns() { GameDriver.Play<FrontEndTests>(); }

        internal static void OptionsXSetsTheVolumesAndAReturnsScript(StarterGame game, GameDriver driver)
        {
            // Right and A on the main menu open entry 1, Options. There, X acts on the selected
            // volume, and the checks follow songVolume and the Default category volume.
            ToMainMenu(driver).Press(Keys.Right).Press(Keys.A).UntilScreen("Options")
                .Press(Keys.Right).Press(Keys.X).Check(() => GameManager.audio.songVolume == 0, "music off")
                .Press(Keys.Left).Press(Keys.X).Check(() => GameManager.audio.songVolume == 1, "music on")
                .Press(Keys.Left).Press(Keys.X).Check(() => GameManager.audio.categoryVolumes["Default"] == 0, "Left from music wraps to sound effects off")
                .Press(Keys.A).UntilScreen("MainMenu")
                .End();
        }

        [Fact]
        public void OtherGamesGridMovesWithinRowsAndColumns() { GameDriver.Play<FrontEndTests>(); }

        internal static void OtherGamesGridMovesWithinRowsAndColumnsScript(StarterGame game, GameDriver driver)
        {
            // The expected numbers fit a grid of two rows of five: Down from 0 gives 5, Left from
            // 5 wraps to 9 in the same row, Down from 9 wraps to 4 and Right from 4 wraps to 0.
            ToMainMenu(driver).Press(Keys.Right).Press(Keys.Right).Press(Keys.A).UntilScreen("Other")
                .Press(Keys.Down).Check(() => Selected("Other") == 5, "Down moves a row")
                .Press(Keys.Left).Check(() => Selected("Other") == 9, "Left wraps within the row")
                .Press(Keys.Down).Check(() => Selected("Other") == 4, "Down wraps to the top row")
                .Press(Keys.Right).Check(() => Selected("Other") == 0, "Right wraps within the row")
                .Press(Keys.A).UntilScreen("MainMenu")
                .End();
        }

        [Fact]
        public void CreditsStepThroughPortraitsAndAReturns() { GameDriver.Play<FrontEndTests>(); }

        internal static void CreditsStepThroughPortraitsAndAReturnsScript(StarterGame game, GameDriver driver)
        {
            // Two Lefts from Play give 4, then 3, so entry 3 opens Credits. There, Left from 0
            // wraps to 4 and two Rights go 4, 0, 1, which fits five portraits.
            ToMainMenu(driver).Press(Keys.Left).Press(Keys.Left).Press(Keys.A).UntilScreen("Credits")
                .Press(Keys.Left).Check(() => Selected("Credits") == 4, "Left wraps to the last portrait")
                .Press(Keys.Right).Press(Keys.Right).Check(() => Selected("Credits") == 1, "Right steps on and wraps")
                .Press(Keys.A).UntilScreen("MainMenu")
                .End();
        }

        [Fact]
        public void BecomeAChristianTurnsFourPagesThenReturns() { GameDriver.Play<FrontEndTests>(); }

        internal static void BecomeAChristianTurnsFourPagesThenReturnsScript(StarterGame game, GameDriver driver)
        {
            // After three presses on NEXT the screen must still be active and show CONTINUE, so
            // there are four pages; the fourth A leaves.
            ToMainMenu(driver).Press(Keys.Down).Press(Keys.A).UntilScreen("BecomeAChristian")
                .Until(() => GameDriver.Prompt(game, 0) == "NEXT", "the NEXT prompt")
                .Press(Keys.A).Press(Keys.A).Press(Keys.A)
                .Until(() => GameDriver.Prompt(game, 0) == "CONTINUE", "CONTINUE on the last page")
                .Check(() => GameDriver.Active == "BecomeAChristian", "three presses stay on the pages")
                .Press(Keys.A).UntilScreen("MainMenu")
                .End();
        }

        [Fact]
        public void ExitNoReturnsAndYesQuitsAfterThanks() { GameDriver.Play<FrontEndTests>(); }

        internal static void ExitNoReturnsAndYesQuitsAfterThanksScript(StarterGame game, GameDriver driver)
        {
            // The first A after Back returns to the menu, so the confirmation starts on No. Left
            // moves from Play to Exit to reopen it, then Left and A choose Yes. The final step
            // fails the script if the game is still running after the 12-second wait.
            ToMainMenu(driver).Press(Keys.Back).UntilScreen("ExitConfirmation")
                .Press(Keys.A).UntilScreen("MainMenu")
                .Press(Keys.Left).Press(Keys.A).UntilScreen("ExitConfirmation")
                .Press(Keys.Left).Press(Keys.A)
                .Check(() => GameManager.audio.IsSoundPlaying("Thanks"), "Thanks plays")
                .Wait(12)
                .Do(() => driver.Fail("the game did not quit"));
        }

        [Fact]
        public void PlayInTheTrialOpensThePurchasePromptWhichBuysNothing() { GameDriver.Play<FrontEndTests>(); }

        internal static void PlayInTheTrialOpensThePurchasePromptWhichBuysNothingScript(StarterGame game, GameDriver driver)
        {
            // Play reaches the Trial prompt because Guide.IsTrialMode starts true. ShowMarketplace
            // does nothing, so Yes leaves IsTrialMode true and the prompt in place; Right then A
            // goes on to ChoosePlayers.
            ToMainMenu(driver).Press(Keys.A).UntilScreen("ObjectofGame")
                .Press(Keys.A).UntilScreen("Trial")
                .Press(Keys.Left).Press(Keys.A)
                .Check(() => GameManager.audio.IsSoundPlaying("Wrong") && Guide.IsTrialMode, "Yes plays Wrong and buys nothing")
                .Check(() => GameDriver.Active == "Trial", "Yes stays on the prompt")
                .Press(Keys.Right).Press(Keys.A).UntilScreen("ChoosePlayers")
                .End();
        }

        [Fact]
        public void EndingTheTrialAfterTheIntroGoesToTheMainMenuOnce() { GameDriver.Play<FrontEndTests>(); }

        internal static void EndingTheTrialAfterTheIntroGoesToTheMainMenuOnceScript(StarterGame game, GameDriver driver)
        {
            // IsTrialMode's setter is internal and is open to the test assembly through
            // InternalsVisibleTo. Clearing it while the cover shows must leave StarterGame.isTrial
            // false by the time the main menu is reached.
            driver.UntilScreen("Cover")
                .Do(() => Guide.IsTrialMode = false)
                .UntilScreen("MainMenu")
                .Check(() => !StarterGame.isTrial && StarterGame.drawDots, "the upgrade is acted on once")
                .Press(Keys.Right).Press(Keys.A).UntilScreen("Options")
                .End();
        }

        [Fact]
        public void ARepeatedPromptRequestLeavesTheShownPromptInPlace() { GameDriver.Play<FrontEndTests>(); }

        internal static void ARepeatedPromptRequestLeavesTheShownPromptInPlaceScript(StarterGame game, GameDriver driver)
        {
            // Holds the control list that was current while START GAME showed. A second request
            // for the same prompt must leave its first control engaged, a different prompt must
            // disengage it, and a request with no controls must leave no prompt at index 0.
            List<SlideInControl> controls = null;
            driver.UntilScreen("Cover")
                .Until(() => GameDriver.Prompt(game, 0) == "START GAME", "the START GAME prompt")
                .Do(() =>
                {
                    controls = GameDriver.Field<List<SlideInControl>>(game, "currentControls");
                    game.ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "START GAME", Vector2.Zero, Vector2.One));
                })
                .Check(() => controls[0].engaged, "the same prompt is not replayed")
                .Do(() => game.ChangeControls(new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE", Vector2.Zero, Vector2.One)))
                .Check(() => !controls[0].engaged, "a different prompt replaces it")
                .Do(() => game.ChangeControls())
                .Until(() => GameDriver.Prompt(game, 0) == null, "an empty request clears the prompts")
                .End();
        }

        [Fact]
        public void PadBackAndBLeaveTheScreensThatReadThem() { GameDriver.Play<FrontEndTests>(); }

        internal static void PadBackAndBLeaveTheScreensThatReadThemScript(StarterGame game, GameDriver driver)
        {
            // drawDots is cleared first so the check after Back from Options shows that the return
            // turns it on. Each screen is left with the pad button it reads, Back or B. Down and
            // three Lefts bring the selection to 0, as checked, before Play is opened twice: once
            // left with B from ObjectofGame and once with Back from the Trial prompt. Back on the
            // main menu opens the exit confirmation.
            ToMainMenu(driver)
                .Do(() => StarterGame.drawDots = false)
                .Press(Keys.Right).Press(Keys.A).UntilScreen("Options").PressButton(Buttons.Back).UntilScreen("MainMenu")
                .Check(() => StarterGame.drawDots, "Back from Options turns the backdrop on")
                .Press(Keys.Right).Press(Keys.A).UntilScreen("Other").PressButton(Buttons.Back).UntilScreen("MainMenu")
                .Press(Keys.Right).Press(Keys.A).UntilScreen("Credits").PressButton(Buttons.B).UntilScreen("MainMenu")
                .Press(Keys.Down).Press(Keys.A).UntilScreen("BecomeAChristian").PressButton(Buttons.Back).UntilScreen("MainMenu")
                .Press(Keys.Down).Press(Keys.Left).Press(Keys.Left).Press(Keys.Left).Check(() => Selected("MainMenu") == 0, "back on Play")
                .Press(Keys.A).UntilScreen("ObjectofGame").PressButton(Buttons.B).UntilScreen("MainMenu")
                .Press(Keys.A).UntilScreen("ObjectofGame").PressButton(Buttons.A).UntilScreen("Trial").PressButton(Buttons.Back).UntilScreen("MainMenu")
                .PressButton(Buttons.Back).UntilScreen("ExitConfirmation")
                .End();
        }
    }
}
