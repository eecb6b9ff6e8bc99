/*
 * Runs a picture bonus round in which up to four players each pick one of three answers, with A, B
 * and X mapped to 0, 1 and 2. SwappedHandler picks one of seven pictures at random, along with its
 * correct index. HandleInput records each present player's first pick and adds 2 to that player's
 * score on the "Living Room" screen as soon as the pick matches. Update drives a three-stage state
 * machine: play lasts 30 seconds or until every present player has chosen, a 3-second pause
 * follows before the correct slot is highlighted, and after 5 more seconds control goes back to
 * the Living Room. Draw layers the highlight, the picture, each player's number on the choice they
 * made, and the seconds left.
 */
using System;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Bible_Trivia_AE
{
    public class NameItScreen : Screen
    {
        #region GameState

        /// <summary>
        /// Stages run in declared order and only move forward; HandleStates can pass through more
        /// than one stage in the same frame.
        /// </summary>
        private enum GameState
        { 
            playing,
            correct,
            moveOn
        }

        #endregion 
        #region Variables

            /// <summary>
            /// Replaced in SwappedHandler by the picture chosen for the round; this initial path is
            /// the sprite that LoadContent loads.
            /// </summary>
            Sprite background = new Sprite("Bonus Round//Who Am I//Jesus//Jesus 1");
            Sprite highlight = new Sprite("Bonus Round//Bonus round highlight");

            /// <summary>
            /// Only the playing stage accepts answers; CheckIfAllChosen also returns false outside
            /// it, so the switch to correct happens once.
            /// </summary>
            GameState currState = GameState.playing;

            /// <summary>
            /// Counts down in HandleStates and is clamped to zero on expiry; Draw shows its Seconds
            /// part, so 29.4 seconds left displays as 29.
            /// </summary>
            TimeSpan playTimer = TimeSpan.FromSeconds(30);
            /// <summary>
            /// Starts counting in the same frame that play ends, so with a 16 ms frame it is
            /// already at 2.984 seconds when first checked.
            /// </summary>
            TimeSpan correctChoiceSuspense = TimeSpan.FromSeconds(3);
            /// <summary>
            /// Not clamped on expiry, so it keeps falling below zero while the return waits for the
            /// screen to become Active.
            /// </summary>
            TimeSpan showAnswersTimer = TimeSpan.FromSeconds(5);

            /// <summary>
            /// Index 0, 1 or 2 of the right answer, matching A, B or X; it also selects the
            /// highlight x position (297, 640 or 979) in Draw.
            /// </summary>
            int correctAnswer = 0;

            /// <summary>
            /// Each choice value is meaningful only while the matching pNChosen flag is true;
            /// DrawChoices reads it only then.
            /// </summary>
            int player1Choice;
            int player2Choice;
            int player3Choice;
            int player4Choice;

            /// <summary>
            /// Set on a player's first accepted press and never cleared here, which locks in that
            /// player's answer for the round.
            /// </summary>
            bool p1Chosen;
            bool p2Chosen;
            bool p3Chosen;
            bool p4Chosen;

            Random rand = new Random();

            /// <summary>
            /// One timer per player slot, each created from that player's controller index and
            /// updated every frame whether or not the player is present.
            /// </summary>
            VibrationTimer vib1;
            VibrationTimer vib2;
            VibrationTimer vib3;
            VibrationTimer vib4;

            /// <summary>
            /// Both flags only ever turn on here: showChoices when play ends, showCorrect when the
            /// pause ends.
            /// </summary>
            bool showChoices;
            bool showCorrect;

        #endregion

        #region Initialize

        /// <summary>
        /// Constructor.
        /// </summary>
        public NameItScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // Starts transitioning on over 1.5 seconds; with an off time of zero, the screen
            // leaves without a fade.
            currentScreenState = ScreenState.TransitionOn;
            transitionOnTime = TimeSpan.FromSeconds(1.5f);
            transitionOffTime = TimeSpan.FromSeconds(0f);

            // GameManager.player1..4 must already exist when the screen is constructed, because
            // their Index is read here.
            vib1 = new VibrationTimer(GameManager.player1.Index);
            vib2 = new VibrationTimer(GameManager.player2.Index);
            vib3 = new VibrationTimer(GameManager.player3.Index);
            vib4 = new VibrationTimer(GameManager.player4.Index);
        }

        public override void Initialize()
        {

            base.Initialize();

        }

        public override void LoadContent()
        {

            // Loads the two sprites through this screen's content manager, which UnloadContent
            // empties as a whole.
            background.LoadContent(content);
            highlight.LoadContent(content);
            base.LoadContent(content);
        }

        public override void UnloadContent()
        {
            // Unloads everything this screen's content manager loaded, including both sprites,
            // before the base class runs its own cleanup.
            content.Unload();
            base.UnloadContent();
        }
        #endregion

        #region SwappedHandler

        public override void SwappedHandler()
        {


            // Next(7) returns 0 to 6, so every case below is reachable and each one sets both the
            // picture and its answer index; for example, a roll of 3 gives "Magen David" with
            // answer 2, which is X.
            switch (rand.Next(7))
            {
                case 0:
                    background = new Sprite("Bonus Round//Name This//Ark of the Covenant");
                    correctAnswer = 1;
                    break;
                case 1:
                    background = new Sprite("Bonus Round//Name This//Petra");
                    correctAnswer = 0;
                    break;
                case 2:
                    background = new Sprite("Bonus Round//Name This//Calvary");
                    correctAnswer = 2;
                    break;
                case 3:
                    background = new Sprite("Bonus Round//Name This//Magen David");
                    correctAnswer = 2;
                    break;
                case 4:
                    background = new Sprite("Bonus Round//Name This//Paul 1");
                    correctAnswer = 0;
                    break;
                case 5:
                    background = new Sprite("Bonus Round//Name This//Paul 2");
                    correctAnswer = 1;
                    break;
                case 6:
                    background = new Sprite("Bonus Round//Name This//Sukkah");
                    correctAnswer = 1;
                    break;
            }

            // The "tick tock 2" loop is stopped later by Update when everyone has chosen, or by
            // HandleStates when time runs out.
            GameManager.audio.PlaySound("tick tock 2");

            base.SwappedHandler();

        }


        #endregion

        #region HandleInput

        public override void HandleInput()
        {
            // Inputs are read only during play, so presses during the pause or the answer display
            // are ignored.
            if (currState == GameState.playing)
            {
                //Player1
                if (GameManager.data.player1 != null)
                {
                    // The guard is checked once, before all three button tests, so later tests in
                    // this block still run in the same frame even after an earlier one sets the
                    // flag.
                    if (!p1Chosen)
                    {
                        // The keyboard keys are not tied to a player, so one key press counts for
                        // every present player who has not yet chosen; gamepad buttons are read
                        // per player index.
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.A))
                        {
                            vib1.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player1Choice = 0;
                            p1Chosen = true;
                            // Scoring happens at the moment of the press, not when the answer is
                            // revealed; for example, with correctAnswer 1, pressing B calls
                            // Score(0) for player one right away.
                            if (correctAnswer == player1Choice)
                            {
                                Score(0);
                            }
                        }

                        if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.B))
                        {
                            vib1.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player1Choice = 1;
                            p1Chosen = true;
                            if (correctAnswer == player1Choice)
                            {
                                Score(0);
                            }
                        }

                        if (GameManager.input.KeyPressed(Keys.X) || GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.X))
                        {
                            vib1.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player1Choice = 2;
                            p1Chosen = true;
                            if (correctAnswer == player1Choice)
                            {
                                Score(0);
                            }
                        }
                    }
                }

                //Player2
                if (GameManager.data.player2 != null)
                {
                    // Player two repeats player one's logic with its own flag, choice, vibration
                    // timer and score slot 1.
                    if (!p2Chosen)
                    {
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player2.Index, Buttons.A))
                        {
                            vib2.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player2Choice = 0;
                            p2Chosen = true;
                            if (correctAnswer == player2Choice)
                            {
                                Score(1);
                            }
                        }

                        if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed(GameManager.player2.Index, Buttons.B))
                        {
                            vib2.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player2Choice = 1;
                            p2Chosen = true;
                            if (correctAnswer == player2Choice)
                            {
                                Score(1);
                            }
                        }

                        if (GameManager.input.KeyPressed(Keys.X) || GameManager.input.ButtonPressed(GameManager.player2.Index, Buttons.X))
                        {
                            vib2.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player2Choice = 2;
                            p2Chosen = true;
                            if (correctAnswer == player2Choice)
                            {
                                Score(1);
                            }
                        }
                    }
                }

                //Player3
                if (GameManager.data.player3 != null)
                {
                    // Player three uses score slot 2 and the third controller index.
                    if (!p3Chosen)
                    {
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player3.Index, Buttons.A))
                        {
                            vib3.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player3Choice = 0;
                            p3Chosen = true;
                            if (correctAnswer == player3Choice)
                            {
                                Score(2);
                            }
                        }

                        if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed(GameManager.player3.Index, Buttons.B))
                        {
                            vib3.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player3Choice = 1;
                            p3Chosen = true;
                            if (correctAnswer == player3Choice)
                            {
                                Score(2);
                            }
                        }

                        if (GameManager.input.KeyPressed(Keys.X) || GameManager.input.ButtonPressed(GameManager.player3.Index, Buttons.X))
                        {
                            vib3.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player3Choice = 2;
                            p3Chosen = true;
                            if (correctAnswer == player3Choice)
                            {
                                Score(2);
                            }
                        }
                    }
                }

                //Player4
                if (GameManager.data.player4 != null)
                {
                    // Player four uses score slot 3 and the fourth controller index.
                    if (!p4Chosen)
                    {
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player4.Index, Buttons.A))
                        {
                            vib4.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player4Choice = 0;
                            p4Chosen = true;
                            if (correctAnswer == player4Choice)
                            {
                                Score(3);
                            }
                        }

                        if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed(GameManager.player4.Index, Buttons.B))
                        {
                            vib4.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player4Choice = 1;
                            p4Chosen = true;
                            if (correctAnswer == player4Choice)
                            {
                                Score(3);
                            }
                        }

                        if (GameManager.input.KeyPressed(Keys.X) || GameManager.input.ButtonPressed(GameManager.player4.Index, Buttons.X))
                        {
                            vib4.Vibrate(1f, 1f, TimeSpan.FromSeconds(.5));
                            GameManager.audio.PlaySound("Chosen");
                            player4Choice = 2;
                            p4Chosen = true;
                            if (correctAnswer == player4Choice)
                            {
                                Score(3);
                            }
                        }
                    }
                }
            }
            base.HandleInput();
        }


        #endregion

        #region Update

        public override void Update(GameTime gameTime)
        {
            // States are advanced before input is read, so in the frame where the timer runs out
            // the state is already correct and a late press is not accepted.
            HandleStates(gameTime);
            HandleInput();
            HandleMotors(gameTime);

            // The all-chosen check runs after this frame's input, so the last player's press ends
            // play in the same frame. Unlike a timeout, this path plays no "Times Up" sound.
            if (CheckIfAllChosen())
            {
                showChoices = true;
                GameManager.audio.StopSound("tick tock 2", false);
                currState = GameState.correct;
            }


            base.Update(gameTime);
        }

        /// <summary>
        /// Adds 2 for the given zero-based player slot; the "Living Room" entry must be a
        /// LivingRoomScreen, otherwise the as cast yields null and the call throws.
        /// </summary>
        private void Score(int player)
        {
            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(player, 2);
        }

        /// <summary>
        /// Returns true when every player slot that is present has chosen; absent slots (null data)
        /// are skipped, so with no players present it returns true on the first playing frame.
        /// </summary>
        private bool CheckIfAllChosen()
        {
            if (currState == GameState.playing)
            {
                bool thingy = true;

                if (GameManager.data.player1 != null && !p1Chosen)
                    thingy = false;
                if (GameManager.data.player2 != null && !p2Chosen)
                    thingy = false;
                if (GameManager.data.player3 != null && !p3Chosen)
                    thingy = false;
                if (GameManager.data.player4 != null && !p4Chosen)
                    thingy = false;

                return thingy;
            }
            else
                return false;
        }

        private void HandleStates(GameTime gameTime)
        {
            #region Playing

            // The timer is checked with strict less-than, so a value of exactly zero waits one
            // more frame before play ends.
            if (currState == GameState.playing)
            {
                playTimer -= gameTime.ElapsedGameTime;
                if (playTimer < TimeSpan.Zero)
                {
                    // Revealing the choices here makes each player's number appear as soon as time
                    // runs out, before the correct answer is shown.
                    showChoices = true;

                    playTimer = TimeSpan.Zero;
                    GameManager.audio.StopSound("tick tock 2", false);
                    GameManager.audio.PlaySound("Times Up");
                    currState = GameState.correct;
                }
            }
            #endregion
            #region Correct

            // Not an else branch, so a frame that just left playing also starts reducing the
            // suspense timer right away.
            if (currState == GameState.correct)
            {
                correctChoiceSuspense -= gameTime.ElapsedGameTime;
                if (correctChoiceSuspense < TimeSpan.Zero)
                {
                    correctChoiceSuspense = TimeSpan.Zero;
                    // Turning on showCorrect makes Draw start highlighting the slot for
                    // correctAnswer.
                    showCorrect = true;
                    GameManager.audio.PlaySound("Correct");
                    currState = GameState.moveOn;
                }
            }


            #endregion
            #region MoveOn

            if (currState == GameState.moveOn)
            {
                showAnswersTimer -= gameTime.ElapsedGameTime;
                // After 5 seconds of showing the answer, the return to the Living Room still waits
                // until the screen's own state is Active. The state is then reset so
                // that GoBack runs only once.
                if (showAnswersTimer < TimeSpan.Zero)
                {
                    // Until the screen's transition reaches Active, expiry does nothing, and the
                    // check is repeated every frame.
                    if (currentScreenState == ScreenState.Active)
                    {
                        (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).GoBack(false);
                        currentScreenState = ScreenState.TransitionOn;
                        transitionPosition = 0f;
                    }
                }

            }
            #endregion

        }

        /// <summary>
        /// All four timers are advanced every frame, whatever the stage, so a vibration started by
        /// the last press can finish during the pause.
        /// </summary>
        private void HandleMotors(GameTime gameTime)
        {
            vib1.Update(gameTime);
            vib2.Update(gameTime);
            vib3.Update(gameTime);
            vib4.Update(gameTime);
        }

        #endregion

        #region Draw
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            // The whole screen is drawn inside one Begin/End pair, so later draws appear on top of
            // earlier ones.
            spriteBatch.Begin();

            // The highlight is drawn before the background, so the background sprite is layered
            // over it.
            if (showCorrect)
            {
                switch (correctAnswer)
                {
                    case 0:
                        highlight.Draw(spriteBatch, new Vector2(297, 582), Color.White);
                        break;
                    case 1:
                        highlight.Draw(spriteBatch, new Vector2(640, 582), Color.White);
                        break;
                    case 2:
                        highlight.Draw(spriteBatch, new Vector2(979, 582), Color.White);
                        break;
                    default:
                        break;
                }
            }

            // The picture is centred on the screen using the screen manager's centre point.
            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            DrawChoices(spriteBatch);

            // The countdown text fades in with the transition, because its colour is scaled by
            // transitionPosition (0 at the start of the transition).
            GameManager.gameText["Main"].Draw(playTimer.Seconds.ToString(), new Vector2(1100, 120), Color.White * transitionPosition);
            spriteBatch.End();

            base.Draw(spriteBatch, primBatch, gameTime);
        }

        /// <summary>
        /// Each player's number is drawn under the answer that player chose, using a fixed x offset
        /// per player within each answer column. For example, player two's numbers sit about 45 px
        /// to the right of player one's: 277 against 231 for answer 0.
        /// </summary>
        private void DrawChoices(SpriteBatch spriteBatch)
        {
            // Nothing is drawn until play ends, so players cannot see one another's picks while
            // answering.
            if (!showChoices)
                return;

            if (GameManager.data.player1 != null)
            {
                if (p1Chosen)
                {
                    switch (player1Choice)
                    {
                        case 0:
                            GameManager.gameText["Answers"].Draw("1", new Vector2(231, 540), Color.White);
                            break;
                        case 1:
                            GameManager.gameText["Answers"].Draw("1", new Vector2(569, 540), Color.White);
                            break;
                        case 2:
                            GameManager.gameText["Answers"].Draw("1", new Vector2(912, 540), Color.White);
                            break;
                        default:
                            break;
                    }
                }
            }

            // The same layout is used for player two, with its x positions 277, 617 and 957.
            if (GameManager.data.player2 != null)
            {
                if (p2Chosen)
                {
                    switch (player2Choice)
                    {
                        case 0:
                            GameManager.gameText["Answers"].Draw("2", new Vector2(277, 540), Color.White);
                            break;
                        case 1:
                            GameManager.gameText["Answers"].Draw("2", new Vector2(617, 540), Color.White);
                            break;
                        case 2:
                            GameManager.gameText["Answers"].Draw("2", new Vector2(957, 540), Color.White);
                            break;
                        default:
                            break;
                    }
                }
            }
            // Player three's numbers sit at x 323, 661 and 1001.
            if (GameManager.data.player3 != null)
            {
                if (p3Chosen)
                {
                    switch (player3Choice)
                    {
                        case 0:
                            GameManager.gameText["Answers"].Draw("3", new Vector2(323, 540), Color.White);
                            break;
                        case 1:
                            GameManager.gameText["Answers"].Draw("3", new Vector2(661, 540), Color.White);
                            break;
                        case 2:
                            GameManager.gameText["Answers"].Draw("3", new Vector2(1001, 540), Color.White);
                            break;
                        default:
                            break;
                    }
                }
            }
            // Player four's numbers sit at y 539 rather than 540, with x positions 368, 708 and
            // 1047.
            if (GameManager.data.player4 != null)
            {
                if (p4Chosen)
                {
                    switch (player4Choice)
                    {
                        case 0:
                            GameManager.gameText["Answers"].Draw("4", new Vector2(368, 539), Color.White);
                            break;
                        case 1:
                            GameManager.gameText["Answers"].Draw("4", new Vector2(708, 539), Color.White);
                            break;
                        case 2:
                            GameManager.gameText["Answers"].Draw("4", new Vector2(1047, 539), Color.White);
                            break;
                        default:
                            break;
                    }
                }
            } 
        }
        #endregion
    }
}
