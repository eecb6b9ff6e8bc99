/*
 * Runs a timed three-choice bonus round for up to four players. Each swap-in picks one of six
 * verse images at random, together with the index of its right answer. Every present player picks
 * once with A, B or X, and a right pick adds 2 points through the Living Room screen right away.
 * The round leaves the playing phase when its 30-second timer runs out or when all present players
 * have chosen. After a 3-second pause the right answer is highlighted, and 5 seconds later the
 * Living Room's GoBack is called. Update runs the phases, then input, then rumble, then the
 * all-chosen check.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using XNALibrary;

namespace Bible_Trivia_AE
{
    public class FinishtheVerseScreen : Screen
    {
        /// <summary>
        /// Choice values 0, 1 and 2 stand for the A, B and X buttons and use the same numbering as
        /// correctAnswer.
        /// </summary>
        int player1Choice, player2Choice, player3Choice, player4Choice;
        /// <summary>
        /// Once a flag is set, HandleInput skips that player, so presses on later frames neither
        /// change the choice nor score again.
        /// </summary>
        bool p1Chosen, p2Chosen, p3Chosen, p4Chosen;
        /// <summary>
        /// One rumble timer per controller slot, created in the constructor from the Index of
        /// player1 through player4 and stepped every frame by HandleMotors.
        /// </summary>
        VibrationTimer vib1, vib2, vib3, vib4;
        /// <summary>
        /// Round phases in order: playing accepts picks, correct waits before the reveal, and
        /// moveOn shows the answer before leaving.
        /// </summary>
        enum GameState
        {
            playing,
            correct,
            moveOn
        }
        GameState currState = GameState.playing;
        Sprite background = new Sprite("Bonus Round//Who Am I//Jesus//Jesus 1");
        Sprite highlight = new Sprite("Bonus Round//Bonus round highlight");
        /// <summary>
        /// Round length; HandleStates clamps it to zero when it runs out, so the on-screen
        /// countdown ends at 0.
        /// </summary>
        TimeSpan playTimer = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Pause between the end of picking and the reveal of the right answer.
        /// </summary>
        TimeSpan correctChoiceSuspense = TimeSpan.FromSeconds(3);
        /// <summary>
        /// How long the revealed answer stays on screen before the Living Room is asked to go back.
        /// </summary>
        TimeSpan showAnswersTimer = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Index 0-2 of the right choice for the current image, set together with the background in
        /// SwappedHandler.
        /// </summary>
        int correctAnswer = 0;
        Random rand = new Random();
        /// <summary>
        /// showChoices makes DrawChoices draw the players' picks, and showCorrect makes Draw place
        /// the highlight on the right answer; this class only ever sets them to true.
        /// </summary>
        bool showChoices, showCorrect;

        public FinishtheVerseScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // The screen starts in a transitioning state. HandleStates only leaves the round when
            // the state is Active, so the base class has to move it to Active first.
            currentScreenState = ScreenState.TransitionOn;
            transitionOnTime = TimeSpan.FromSeconds(1.5);
            transitionOffTime = TimeSpan.FromSeconds(0);

            // Each timer is bound to a fixed controller slot whether or not that player has data,
            // and HandleMotors updates all four.
            vib1 = new VibrationTimer(XNALibrary.GameManager.player1.Index);
            vib2 = new VibrationTimer(XNALibrary.GameManager.player2.Index);
            vib3 = new VibrationTimer(XNALibrary.GameManager.player3.Index);
            vib4 = new VibrationTimer(XNALibrary.GameManager.player4.Index);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            background.LoadContent(content);
            highlight.LoadContent(content);

            base.LoadContent(content);
        }

        public override void UnloadContent()
        {
            // Unloads everything loaded through this screen's content manager, which includes both
            // sprites loaded in LoadContent.
            content.Unload();
            base.UnloadContent();
        }

        public override void SwappedHandler()
        {
            // Next(6) yields 0 to 5, one value per image. For example, 3 picks the John 316 image
            // with correctAnswer 1, so B is the scoring button.
            switch (rand.Next(6))
            {
                case 0:
                    background = new Sprite("Bonus Round//Finish the Verse//Acts 5");
                    correctAnswer = 0;
                    break;
                case 1:
                    background = new Sprite("Bonus Round//Finish the Verse//John 146");
                    correctAnswer = 0;
                    break;
                case 2:
                    background = new Sprite("Bonus Round//Finish the Verse//John 847");
                    correctAnswer = 2;
                    break;
                case 3:
                    background = new Sprite("Bonus Round//Finish the Verse//John 316");
                    correctAnswer = 1;
                    break;
                case 4:
                    background = new Sprite("Bonus Round//Finish the Verse//Joshua 2415");
                    correctAnswer = 2;
                    break;
                case 5:
                    background = new Sprite("Bonus Round//Finish the Verse//Matthew 24");
                    correctAnswer = 1;
                    break;
            }

            // The ticking starts with the round and is stopped either when everyone has chosen or
            // when time runs out.
            GameManager.audio.PlaySound("tick tock 2");

            base.SwappedHandler();
        }

        public override void HandleInput()
        {
            // Picks are read only in the playing phase, and the same key and button mapping
            // repeats for each player slot below.
            if (currState == GameState.playing)
            {
                // A slot without player data is skipped here, and likewise in CheckIfAllChosen and
                // DrawChoices.
                if (GameManager.data.player1 != null)
                {
                    if (!p1Chosen)
                    {
                        // The keyboard keys are not tied to a player, so one keyboard press counts
                        // as a pick for every present player who has not chosen yet; controller
                        // buttons use only that player's Index.
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.A))
                        {
                            vib1.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player1Choice = 0;
                            p1Chosen = true;

                            // Scoring happens at pick time, not at the reveal, so the points are
                            // already added while the round is still running.
                            if (correctAnswer == player1Choice)
                            {
                                // Player slots are passed 0-based: slot 1 is 0 and slot 4 is 3.
                                Score(0);
                            }
                        }
                        if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed(GameManager.player1.Index, Buttons.B))
                        {
                            vib1.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                            vib1.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                // Same pattern for slot 2, which scores as index 1; slots 3 and 4 below score as 2
                // and 3.
                if (GameManager.data.player2 != null)
                {
                    if (!p2Chosen)
                    {
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player2.Index, Buttons.A))
                        {
                            vib2.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                            vib2.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                            vib2.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                if (GameManager.data.player3 != null)
                {
                    if (!p3Chosen)
                    {
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player3.Index, Buttons.A))
                        {
                            vib3.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                            vib3.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                            vib3.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                if (GameManager.data.player4 != null)
                {
                    if (!p4Chosen)
                    {
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed(GameManager.player4.Index, Buttons.A))
                        {
                            vib4.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                            vib4.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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
                            vib4.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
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

        public override void Update(GameTime gameTime)
        {
            // Phases run before input, so on the frame the timer expires the phase is already
            // correct and that frame's presses are not read.
            HandleStates(gameTime);
            HandleInput();
            // Rumble is stepped after input, so a vibration started this frame gets its first
            // update in the same frame.
            HandleMotors(gameTime);

            // Checked after input so the last pick ends the round on the same frame. With no
            // present players the check is true at once and the round skips straight to the
            // correct phase.
            if (CheckIfAllChosen())
            {
                showChoices = true;
                GameManager.audio.StopSound("tick tock 2",false);
                // This path does not play "Times Up"; only the timeout in HandleStates does.
                currState = GameState.correct;
            }
            
            base.Update(gameTime);
        }


        void Score(int player)
        {
            (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(player, 2);
        }

        bool CheckIfAllChosen()
        {
            // Outside the playing phase this returns false, so the all-chosen branch in Update
            // runs at most once per round.
            if (currState == GameState.playing)
            {
                bool chosen;

                // Starts true and is cleared by any present player who has not picked; absent
                // slots never hold the round open.
                chosen = true;

                if (GameManager.data.player1 != null && !p1Chosen)
                    chosen = false;
                if (GameManager.data.player2 != null && !p2Chosen)
                    chosen = false;
                if (GameManager.data.player3 != null && !p3Chosen)
                    chosen = false;
                if (GameManager.data.player4 != null && !p4Chosen)
                    chosen = false;

                return chosen;
            }

            return false;
        }


        void HandleStates(GameTime gameTime)
        {
            // The three phase checks run in sequence in one call, so after a phase change the next
            // phase's timer also takes that same frame's elapsed time.
            if (currState == GameState.playing)
            {
                playTimer -= gameTime.ElapsedGameTime;

                // The comparison is strictly below zero, so if the remaining time lands exactly on
                // zero the timeout fires one frame later.
                if (playTimer < TimeSpan.Zero)
                {
                    showChoices = true;
                    // Clamped so the countdown shows 0 instead of a negative number.
                    playTimer = TimeSpan.Zero;
                    GameManager.audio.StopSound("tick tock 2", false);
                    GameManager.audio.PlaySound("Times Up");
                    currState = GameState.correct;
                }
            }
            if (currState == GameState.correct)
            {
                // 3 seconds in total; at about 16.7 ms per frame, the reveal comes roughly 180
                // frames after picking ends.
                correctChoiceSuspense -= gameTime.ElapsedGameTime;

                if (correctChoiceSuspense < TimeSpan.Zero)
                {
                    correctChoiceSuspense = TimeSpan.Zero;
                    showCorrect = true;
                    GameManager.audio.PlaySound("Correct");
                    currState = GameState.moveOn;
                }
            }
            if (currState == GameState.moveOn)
            {
                // The revealed answer stays up for 5 seconds before the return is attempted.
                showAnswersTimer -= gameTime.ElapsedGameTime;

                if (showAnswersTimer < TimeSpan.Zero)
                {
                    // Leaves only from the Active state. Setting TransitionOn then stops the
                    // Living Room call from running again on later frames while the timer is still
                    // below zero.
                    if (currentScreenState == ScreenState.Active)
                    {
                        (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).GoBack(false);
                        currentScreenState = ScreenState.TransitionOn;
                        transitionPosition = 0;
                    }
                }
            }
        }

        void HandleMotors(GameTime gameTime)
        {
            // All four timers are updated each frame, including those of slots without players.
            vib1.Update(gameTime);
            vib2.Update(gameTime);
            vib3.Update(gameTime);
            vib4.Update(gameTime);
        }
        

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            spriteBatch.Begin();

            if (showCorrect)
            {
                // Highlight X centres are 297, 640 and 979 for choices A, B and X. The highlight
                // is drawn before the background, so the background is layered on top of it.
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
                }
            }
            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            DrawChoices(spriteBatch);

            // TimeSpan.Seconds is the seconds component, so 29.4 s left shows 29. The text colour
            // is multiplied by transitionPosition, so it fades with the screen transition.
            GameManager.gameText["Main"].Draw(playTimer.Seconds.ToString(), new Vector2(1100, 120), Color.White * transitionPosition);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch, gameTime);
        }

        void DrawChoices(SpriteBatch spriteBatch)
        {
            // Picks stay hidden during play and appear only once showChoices is set by a timeout
            // or by everyone choosing.
            if (!showChoices)
                return;

            // Each player's number is drawn in the column of their pick, and within a column the
            // numbers 1 to 4 sit side by side about 45 pixels apart, e.g. column A at X 231, 277,
            // 323 and 368.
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
                    }
                }
            }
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
                    }
                }
            }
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
                    }
                }
            }
            // Player 4's markers sit one pixel higher than the others, at Y 539 instead of 540.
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
                    }
                }
            }
        }
    }
}
