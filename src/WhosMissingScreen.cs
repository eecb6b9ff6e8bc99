/*
 * Runs a picture quiz round for up to four players. SwappedHandler picks one of six images at
 * random and records which of three answers is right for it (0, 1 or 2, chosen with A, B or X).
 * HandleInput takes one choice per joined player while the round is playing and adds to that
 * player's score on the "Living Room" screen as soon as a matching choice is made. Update then
 * steps a three-stage state machine. Playing ends when every joined player has chosen or the
 * 30-second timer runs out, which reveals the choices; after 3 seconds the correct answer is
 * highlighted, and 5 seconds later control goes back to "Living Room". Draw needs SwappedHandler
 * to have run first, since background is set only there.
 */
using System;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Bible_Trivia_AE
{
    public class WhosMissingScreen : Screen
    {
        /// <summary>
        /// Points at one of the six picture sprites below; it stays null until SwappedHandler
        /// assigns it.
        /// </summary>
        private Sprite background;

        /// <summary>
        /// Each player's answer index, 0 to 2, compared with correctAnswer; it only means something
        /// once the matching chosen flag below is set.
        /// </summary>
        int player1Choice = 0;
        int player2Choice = 0;
        int player3Choice = 0;
        int player4Choice = 0;

        /// <summary>
        /// Set on a player's first valid press and not cleared in this class, so each player
        /// answers once; CheckIfAllChosen reads these flags.
        /// </summary>
        bool p1Chosen = false;
        bool p2Chosen = false;
        bool p3Chosen = false;
        bool p4Chosen = false;

        /// <summary>
        /// One rumble timer per controller, built in the constructor from the four player slots'
        /// indices.
        /// </summary>
        VibrationTimer vib1;
        VibrationTimer vib2;
        VibrationTimer vib3;
        VibrationTimer vib4;

        Sprite adam = new Sprite("Bonus Round//Who's missing//Adam and Eve");
        Sprite daniel = new Sprite("Bonus Round//Who's missing//Daniel");
        Sprite david = new Sprite("Bonus Round//Who's missing//David");
        Sprite jonah = new Sprite("Bonus Round//Who's missing//Jonah");
        Sprite moses = new Sprite("Bonus Round//Who's missing//Moses");
        Sprite noah = new Sprite("Bonus Round//Who's missing//Noah");

        /// <summary>
        /// Index of the right answer for the current picture: 0 for A, 1 for B, 2 for X, matching
        /// the highlight's three x positions in Draw.
        /// </summary>
        int correctAnswer = 0;
        /// <summary>
        /// Turned on when the playing stage ends, whichever way it ends, so DrawChoices starts
        /// showing every player's number under their answer.
        /// </summary>
        bool showChoices = false;

        /// <summary>
        /// Turned on when the suspense countdown ends; Draw then places the highlight under the
        /// correct answer.
        /// </summary>
        bool showCorrect = false;
        Sprite highlight = new Sprite("Bonus Round//Bonus round highlight");

        Random rand = new Random();
        /// <summary>
        /// The three timers run one after another, each counting down only in its own GameState, by
        /// elapsed game time.
        /// </summary>
        TimeSpan playTimer = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Delay between revealing the players' choices and highlighting the right one.
        /// </summary>
        TimeSpan correctChoiceSuspense = TimeSpan.FromSeconds(3);
        /// <summary>
        /// How long the highlighted answer stays up before the round returns to the living room.
        /// </summary>
        TimeSpan showAnswersTimer = TimeSpan.FromSeconds(5);

        /// <summary>
        /// playing takes answers, correct waits on the suspense timer, moveOn waits to leave; the
        /// state only moves forward through this order.
        /// </summary>
        private enum GameState { playing, correct, moveOn };
        GameState currState = GameState.playing;

        public WhosMissingScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            currentScreenState = ScreenState.TransitionOn;
            // Draw multiplies the background and timer colour by transitionPosition, so they fade
            // in over these 1.5 seconds, e.g. 0.5 draws them at half intensity.
            transitionOnTime = TimeSpan.FromSeconds(1.5);
            transitionOffTime = TimeSpan.FromSeconds(0);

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
            adam.LoadContent(content);
            daniel.LoadContent(content);
            david.LoadContent(content);
            jonah.LoadContent(content);
            moses.LoadContent(content);
            noah.LoadContent(content);
            highlight.LoadContent(content);

            base.LoadContent(content);
        }

        public override void SwappedHandler()
        {
            // rand.Next(6) yields 0 to 5, one case per picture, so each call picks a fresh
            // picture; several pictures share an answer index, e.g. Jonah, Moses and Noah all use
            // 2.
            switch (rand.Next(6))
            {
                case 0: background = adam; correctAnswer = 1;
                    break;
                case 1: background = daniel; correctAnswer = 0;
                    break;
                case 2: background = david; correctAnswer = 1;
                    break;
                case 3: background = jonah; correctAnswer = 2;
                    break;
                case 4: background = moses; correctAnswer = 2;
                    break;
                case 5: background = noah; correctAnswer = 2;
                    break;
            }

            // Started here and stopped when the playing stage ends, whether by answers or by
            // timeout.
            GameManager.audio.PlaySound("tick tock 2");

            base.SwappedHandler();
        }

        public override void HandleInput()
        {
            // Answers are taken only in the playing state, so presses during the suspense and
            // reveal stages are ignored.
            if (currState == GameState.playing)
            {
                // Players without a data slot are skipped, and so is a player who has already
                // chosen, so later presses cannot change the answer or add score again.
                if (GameManager.data.player1 != null && !p1Chosen)
                {
                    if (GameManager.input.KeyPressed(Keys.A) ||
                        GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.A))
                    {
                        vib1.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player1Choice = 0;
                        p1Chosen = true;
                        // The score is added at the moment of the press, not at the reveal; slot 0
                        // is player 1, and players 2 to 4 use slots 1 to 3 below.
                        if (correctAnswer == player1Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(0, 2);
                    }
                    if (GameManager.input.KeyPressed(Keys.B) ||
                        GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.B))
                    {
                        vib1.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player1Choice = 1;
                        p1Chosen = true;
                        if (correctAnswer == player1Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(0, 2);
                    }
                    if (GameManager.input.KeyPressed(Keys.X) ||
                        GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.X))
                    {
                        vib1.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player1Choice = 2;
                        p1Chosen = true;
                        if (correctAnswer == player1Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(0, 2);
                    }
                }

                // Same pattern as player 1, with vib2, player 2's controller index and score slot
                // 1; players 3 and 4 follow it with slots 2 and 3.
                if (GameManager.data.player2 != null && !p2Chosen)
                {
                    if (GameManager.input.KeyPressed(Keys.A) ||
                        GameManager.input.ButtonPressed(GameManager.player2.Index, Buttons.A))
                    {
                        vib2.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player2Choice = 0;
                        p2Chosen = true;
                        if (correctAnswer == player2Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(1, 2);
                    }
                    if (GameManager.input.KeyPressed(Keys.B) ||
                        GameManager.input.ButtonPressed(GameManager.player2.Index, Buttons.B))
                    {
                        vib2.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player2Choice = 1;
                        p2Chosen = true;
                        if (correctAnswer == player2Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(1, 2);
                    }
                    if (GameManager.input.KeyPressed(Keys.X) ||
                        GameManager.input.ButtonPressed(GameManager.player2.Index, Buttons.X))
                    {
                        vib2.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player2Choice = 2;
                        p2Chosen = true;
                        if (correctAnswer == player2Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(1, 2);
                    }
                }

                if (GameManager.data.player3 != null && !p3Chosen)
                {
                    if (GameManager.input.KeyPressed(Keys.A) ||
                        GameManager.input.ButtonPressed(GameManager.player3.Index, Buttons.A))
                    {
                        vib3.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player3Choice = 0;
                        p3Chosen = true;
                        if (correctAnswer == player3Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(2, 2);
                    }
                    if (GameManager.input.KeyPressed(Keys.B) ||
                        GameManager.input.ButtonPressed(GameManager.player3.Index, Buttons.B))
                    {
                        vib3.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player3Choice = 1;
                        p3Chosen = true;
                        if (correctAnswer == player3Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(2, 2);
                    }
                    if (GameManager.input.KeyPressed(Keys.X) ||
                        GameManager.input.ButtonPressed(GameManager.player3.Index, Buttons.X))
                    {
                        vib3.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player3Choice = 2;
                        p3Chosen = true;
                        if (correctAnswer == player3Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(2, 2);
                    }
                }

                if (GameManager.data.player4 != null && !p4Chosen)
                {
                    if (GameManager.input.KeyPressed(Keys.A) ||
                        GameManager.input.ButtonPressed(GameManager.player4.Index, Buttons.A))
                    {
                        vib4.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player4Choice = 0;
                        p4Chosen = true;
                        if (correctAnswer == player4Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(3, 2);
                    }
                    if (GameManager.input.KeyPressed(Keys.B) ||
                        GameManager.input.ButtonPressed(GameManager.player4.Index, Buttons.B))
                    {
                        vib4.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player4Choice = 1;
                        p4Chosen = true;
                        if (correctAnswer == player4Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(3, 2);
                    }
                    if (GameManager.input.KeyPressed(Keys.X) ||
                        GameManager.input.ButtonPressed(GameManager.player4.Index, Buttons.X))
                    {
                        vib4.Vibrate(1f, 1f, TimeSpan.FromSeconds(0.5));
                        GameManager.audio.PlaySound("Chosen");
                        player4Choice = 2;
                        p4Chosen = true;
                        if (correctAnswer == player4Choice)
                            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(3, 2);
                    }
                }
            }

            base.HandleInput();
        }

        /// <summary>
        /// Returns true only in the playing state, and only when every player with a data slot has
        /// chosen. If no slot is filled, ret stays true and the stage ends on the first frame.
        /// Outside playing it returns false, so Update does not repeat its stop-and-switch step.
        /// </summary>
        public bool CheckIfAllChosen()
        {
            if (currState == GameState.playing)
            {
                bool ret = true;

                if (GameManager.data.player1 != null)
                    if (!p1Chosen)
                        ret = false;
                if (GameManager.data.player2 != null)
                    if (!p2Chosen)
                        ret = false;
                if (GameManager.data.player3 != null)
                    if (!p3Chosen)
                        ret = false;
                if (GameManager.data.player4 != null)
                    if (!p4Chosen)
                        ret = false;

                return ret;
            }
            return false;
        }

        public override void Update(GameTime gameTime)
        {
            // Input is read before the states advance, so a press on the frame the timer runs out
            // still counts.
            HandleInput();
            HandleStates(gameTime);
            HandleMotors(gameTime);

            // Checked after HandleStates. If the timer already moved the state to correct this
            // frame, this returns false and the tick sound is not stopped twice. When everyone has
            // answered, the suspense countdown starts on the next frame.
            if (CheckIfAllChosen())
            {
                showChoices = true;
                GameManager.audio.StopSound("tick tock 2", false);
                currState = GameState.correct;
            }

            base.Update(gameTime);
        }

        private void HandleMotors(GameTime gameTime)
        {
            // All four timers advance every frame in every state, so a 0.5-second rumble started
            // by a late answer keeps counting through the later stages.
            vib1.Update(gameTime);
            vib2.Update(gameTime);
            vib3.Update(gameTime);
            vib4.Update(gameTime);
        }

        private void HandleStates(GameTime gameTime)
        {
            #region Playing
            if (currState == GameState.playing)
            {
                // For example, at 60 frames per second about 16.7 ms is taken off each frame, so
                // the 30 seconds last about 1800 frames.
                playTimer -= gameTime.ElapsedGameTime;
                // Strictly below zero, so the stage ends on the first frame past zero; the clamp
                // keeps the drawn number at 0 afterwards.
                if (playTimer < TimeSpan.Zero)
                {
                    showChoices = true;
                    playTimer = TimeSpan.Zero;
                    GameManager.audio.StopSound("tick tock 2", false);
                    GameManager.audio.PlaySound("Times Up");
                    // No else separates these blocks, so the correct block below runs in this same
                    // frame and starts taking time off the suspense countdown at once.
                    currState = GameState.correct;
                }
            }
            #endregion
            #region correct
            if (currState == GameState.correct)
            {
                correctChoiceSuspense -= gameTime.ElapsedGameTime;
                if (correctChoiceSuspense < TimeSpan.Zero)
                {
                    correctChoiceSuspense = TimeSpan.Zero;
                    showCorrect = true;
                    // Plays whether or not anyone picked the right answer.
                    GameManager.audio.PlaySound("Correct");
                    currState = GameState.moveOn;
                }
            }
            #endregion
            #region moveOn
            // showAnswersTimer is never clamped; once below zero this block runs every frame but
            // leaves only when the screen is Active.
            if (currState == GameState.moveOn)
            {
                // The move back happens once 5 seconds of reveal time have passed.
                showAnswersTimer -= gameTime.ElapsedGameTime;
                if (showAnswersTimer < TimeSpan.Zero)
                {
                    if (currentScreenState == ScreenState.Active)
                    {
                        (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).GoBack(false);

                        // Set back to TransitionOn with position 0 so the next time this screen
                        // is shown it fades in again; after this the Active check fails and GoBack
                        // is not called twice.
                        currentScreenState = ScreenState.TransitionOn;
                        transitionPosition = 0;
                    }
                }
            }
            #endregion
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Drawn before the background; with SpriteBatch's default sort mode sprites appear in
            // call order, so the background is layered over the highlight.
            if (showCorrect)
            {
                switch (correctAnswer)
                {
                    case 0: highlight.Draw(spriteBatch, new Vector2(297, 582), Color.White);
                        break;
                    case 1: highlight.Draw(spriteBatch, new Vector2(640, 582), Color.White);
                        break;
                    case 2: highlight.Draw(spriteBatch, new Vector2(979, 582), Color.White);
                        break;
                }
            }
            // Faded with transitionPosition, while the highlight and the player numbers use plain
            // white and are not faded.
            background.Draw(spriteBatch, new Vector2(635, 360), Color.White * transitionPosition);

            DrawChoices(spriteBatch);
            // Seconds is the whole-second part, so 12.9 seconds left shows 12; after the clamp it
            // stays at 0.
            GameManager.gameText["Main"].Draw(playTimer.Seconds.ToString(), new Vector2(1100, 120), Color.White * transitionPosition);

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }

        /// <summary>
        /// Draws each joined player's number under the answer their choice field holds, and only
        /// after showChoices is set. Within one answer column the four numbers sit about 45 pixels
        /// apart, e.g. for answer 1 at x 564, 612, 656 and 703, so all four players can share a
        /// column without overlapping.
        /// </summary>
        private void DrawChoices(SpriteBatch spriteBatch)
        {
            if (!showChoices)
                return;
            if (GameManager.data.player1 != null)
            {
                switch (player1Choice)
                {
                    case 0:
                        {
                            GameManager.gameText["Answers"].Draw("1",
                                new Vector2(226, 540), Color.White);
                            break;
                        }
                    case 1:
                        {
                            GameManager.gameText["Answers"].Draw("1",
                                new Vector2(564, 540), Color.White);
                            break;
                        }
                    case 2:
                        {
                            GameManager.gameText["Answers"].Draw("1",
                                new Vector2(907, 540), Color.White);
                            break;
                        }
                }
            }

            if (GameManager.data.player2 != null)
            {
                switch (player2Choice)
                {
                    case 0:
                        {
                            GameManager.gameText["Answers"].Draw("2",
                                new Vector2(272, 540), Color.White);
                            break;
                        }
                    case 1:
                        {
                            GameManager.gameText["Answers"].Draw("2",
                                new Vector2(612, 540), Color.White);
                            break;
                        }
                    case 2:
                        {
                            GameManager.gameText["Answers"].Draw("2",
                                new Vector2(952, 540), Color.White);
                            break;
                        }
                }
            }

            if (GameManager.data.player3 != null)
            {
                switch (player3Choice)
                {
                    case 0:
                        {
                            GameManager.gameText["Answers"].Draw("3",
                                new Vector2(318, 540), Color.White);
                            break;
                        }
                    case 1:
                        {
                            GameManager.gameText["Answers"].Draw("3",
                                new Vector2(656, 540), Color.White);
                            break;
                        }
                    case 2:
                        {
                            GameManager.gameText["Answers"].Draw("3",
                                new Vector2(996, 540), Color.White);
                            break;
                        }
                }
            }

            if (GameManager.data.player4 != null)
            {
                switch (player4Choice)
                {
                    case 0:
                        {
                            GameManager.gameText["Answers"].Draw("4",
                                new Vector2(363, 539), Color.White);
                            break;
                        }
                    case 1:
                        {
                            GameManager.gameText["Answers"].Draw("4",
                                new Vector2(703, 539), Color.White);
                            break;
                        }
                    case 2:
                        {
                            GameManager.gameText["Answers"].Draw("4",
                                new Vector2(1042, 539), Color.White);
                            break;
                        }
                }
            }
        }
    }
}
