/*
 * Runs a timed bonus round in which up to four players each pick one of three answers while five
 * picture clues fade in one after another. SwappedHandler picks one of twelve clue sets at random,
 * records which of the three answers is right, and reloads the sprites. Update then drives a
 * three-stage state machine (playing, correct, moveOn) through HandleStates, reads input in
 * HandleInput, and ends play early once every present player has chosen. Points go to the
 * LivingRoomScreen as soon as a correct choice is made, and fewer are given the more clues are
 * showing. Draw reads the showChoices and showCorrect flags set by the state machine to reveal who
 * picked what and then the right answer, after which control returns to the living room.
 */
#region Using Statements

using System;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace Bible_Trivia_AE
{
    /// <summary>
    /// Bonus round screen where players guess a character from a series of clues.
    /// </summary>
    public class WhoAmIScreen : Screen
    {
        #region New Fields

        /// <summary>
        /// All six clue-area sprites start on the same image. SwappedHandler replaces each of them
        /// with a chosen character's set and then reloads them, so these first values matter only
        /// until that first swap.
        /// </summary>
        Sprite background = new Sprite("Bonus Round//Who Am I//Jesus//Jesus 1");
        Sprite clue1 = new Sprite("Bonus Round//Who Am I//Jesus//Jesus 1");
        Sprite clue2 = new Sprite("Bonus Round//Who Am I//Jesus//Jesus 1");
        Sprite clue3 = new Sprite("Bonus Round//Who Am I//Jesus//Jesus 1");
        Sprite clue4 = new Sprite("Bonus Round//Who Am I//Jesus//Jesus 1");
        Sprite clue5 = new Sprite("Bonus Round//Who Am I//Jesus//Jesus 1");
        /// <summary>
        /// Marks the correct answer once showCorrect is set. Draw places it at one of three x
        /// positions chosen by correctAnswer.
        /// </summary>
        Sprite highlight = new Sprite("Bonus Round//Bonus round highlight");

        /// <summary>
        /// Counts how many clues have been revealed, with none covering the opening delay.
        /// RevealClues only ever moves it forward one step at a time, and Score reads it to decide
        /// how many points a correct choice is worth.
        /// </summary>
        enum ClueState{none, firstClue, secondClue, thirdClue, fourthClue, fifthClue};
        ClueState currentClue = ClueState.none;

        /// <summary>
        /// playing accepts input and runs the clock, correct is the suspense pause after play ends,
        /// and moveOn holds the revealed answer on screen before returning. HandleStates and Update
        /// only move this forward.
        /// </summary>
        enum GameState{playing, correct, moveOn};
        GameState currState = GameState.playing;

        /// <summary>
        /// The starting value is the delay before the first clue. RevealClues resets it to 5.6
        /// seconds for each later clue.
        /// </summary>
        TimeSpan timeTilNextClue = TimeSpan.FromSeconds(2.0);
        /// <summary>
        /// Length of play. Draw also shows its whole seconds on screen.
        /// </summary>
        TimeSpan playTimer = TimeSpan.FromSeconds(30.0);
        /// <summary>
        /// Pause between the end of play and the highlighting of the right answer.
        /// </summary>
        TimeSpan correctChoiceSuspense = TimeSpan.FromSeconds(3.0);
        /// <summary>
        /// How long the revealed answer stays up before control goes back to the living room.
        /// </summary>
        TimeSpan showAnswersTimer = TimeSpan.FromSeconds(2.0);

        /// <summary>
        /// Choices use 0, 1 and 2 for the A, B and X buttons. correctAnswer uses the same scale,
        /// which is also the column index for the highlight and for the digits in DrawChoices.
        /// </summary>
        int player1Choice;
        int player2Choice;
        int player3Choice;
        int player4Choice;
        int correctAnswer = 0;

        /// <summary>
        /// A set flag locks in that player's first answer and counts toward CheckIfAllChosen.
        /// </summary>
        bool p1Chosen;
        bool p2Chosen;
        bool p3Chosen;
        bool p4Chosen;

        /// <summary>
        /// One rumble timer per player. HandleMotors updates each of them every frame so the
        /// duration passed to Vibrate can run out.
        /// </summary>
        VibrationTimer vib1;
        VibrationTimer vib2;
        VibrationTimer vib3;
        VibrationTimer vib4;

        Random rand = new Random();

        /// <summary>
        /// showChoices is set when play ends, by timeout or because every present player has
        /// chosen. showCorrect is set when the suspense timer runs out. randomCharacter holds the 0
        /// to 11 pick made in SwappedHandler.
        /// </summary>
        bool showChoices;
        bool showCorrect;
        int randomCharacter;

        
        #endregion

        /// <summary>
        /// Constructs the bonus round screen, initializing members to their default
        /// values.
        /// </summary>
        public WhoAmIScreen(ScreenManager screenMan)
            : base(screenMan)
        {
            // Starting in TransitionOn lets the screen fade in over the 1.5 seconds below. The
            // zero off-time means it leaves without a fade.
            currentScreenState = ScreenState.TransitionOn;

            transitionOnTime = TimeSpan.FromSeconds(1.5);
            transitionOffTime = TimeSpan.FromSeconds(0);

            // Each timer is bound to the matching GameManager player's pad index when the screen
            // is built, whether or not that slot in GameManager.data is filled.
            vib1 = new VibrationTimer(GameManager.player1.Index);
            vib2 = new VibrationTimer(GameManager.player2.Index);
            vib3 = new VibrationTimer(GameManager.player3.Index);
            vib4 = new VibrationTimer(GameManager.player4.Index);
        }

        #region Initialize

        /// <summary>
        /// Initializes the state of the screen. Nothing needs to be done
        /// here, so this immediately calls the base.Initialize method.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        /// <summary>
        /// Loads the content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            // Called again from SwappedHandler after the sprites are replaced, so the origin and
            // opacity settings below are applied to the new objects each round.
            background.LoadContent(content);

            clue1.LoadContent(content);
            // Origin is read only after LoadContent, because the Y value used is the loaded origin
            // less 10. X is set to 0 for each clue, and all five share x = 300 in Draw.
            clue1.Origin = new Vector2(0, clue1.Origin.Y - 10);
            clue2.LoadContent(content);
            clue2.Origin = new Vector2(0, clue2.Origin.Y - 10);
            clue3.LoadContent(content);
            clue3.Origin = new Vector2(0, clue3.Origin.Y - 10);
            clue4.LoadContent(content);
            clue4.Origin = new Vector2(0, clue4.Origin.Y - 10);
            clue5.LoadContent(content);
            clue5.Origin = new Vector2(0, clue5.Origin.Y - 10);

            highlight.LoadContent(content);

            // Clues start fully transparent, and RevealClues raises their opacity toward 1 one at
            // a time.
            clue1.Opacity = 0.0f;
            clue2.Opacity = 0.0f;
            clue3.Opacity = 0.0f;
            clue4.Opacity = 0.0f;
            clue5.Opacity = 0.0f;

            // Passes this screen's content manager on to the base screen's loading.
            base.LoadContent(content);
        }

        #region Unload Content

        /// <summary>
        /// Unloads the graphics content loaded by this screen.
        /// </summary>
        public override void UnloadContent()
        {
            // ContentManager.Unload releases every asset loaded through this screen's content
            // manager, including all the clue and highlight textures.
            content.Unload();

            base.UnloadContent();
        }

        #endregion

        public override void SwappedHandler()
        {
            // rand.Next(12) returns 0 to 11, one value per case below, so every case can be
            // reached and no default is needed.
            randomCharacter = rand.Next(12);
            switch (randomCharacter)
            {
                // Each case points all six sprites at one character's folder and sets which answer
                // column, 0, 1 or 2, is correct for that character.
                case 0:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Daniel//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Daniel//Daniel 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Daniel//Daniel 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Daniel//Daniel 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Daniel//Daniel 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Daniel//Daniel 5");
                    // Example: with case 2, correctAnswer becomes 1, so a B press scores and the
                    // highlight is drawn at the middle position.
                    correctAnswer = 0;
                    break;
                case 1:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Deborah//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Deborah//Deborah 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Deborah//Deborah 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Deborah//Deborah 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Deborah//Deborah 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Deborah//Deborah 5");
                    correctAnswer = 0;
                    break;
                case 2:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Goliath//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Goliath//Goliath 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Goliath//Goliath 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Goliath//Goliath 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Goliath//Goliath 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Goliath//Goliath 5");
                    correctAnswer = 1;
                    break;
                case 3:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Isaac//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Isaac//Isaac 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Isaac//Isaac 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Isaac//Isaac 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Isaac//Isaac 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Isaac//Isaac 5");
                    correctAnswer = 1;
                    break;
                case 4:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Jesus//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Jesus//Jesus 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Jesus//Jesus 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Jesus//Jesus 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Jesus//Jesus 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Jesus//Jesus 5");
                    correctAnswer = 2;
                    break;
                case 5:
                    background = new Sprite
                        ("Bonus Round//Who Am I//John//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//John//John 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//John//John 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//John//John 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//John//John 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//John//John 5");
                    correctAnswer = 2;
                    break;
                case 6:
                    background = new Sprite
                        ("Bonus Round//Who Am I//King Saul//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//King Saul//Saul 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//King Saul//Saul 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//King Saul//Saul 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//King Saul//Saul 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//King Saul//Saul 5");
                    correctAnswer = 0;
                    break;
                case 7:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Moses//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Moses//Moses 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Moses//Moses 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Moses//Moses 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Moses//Moses 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Moses//Moses 5");
                    correctAnswer = 1;
                    break;
                case 8:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Paul//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Paul//Paul 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Paul//Paul 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Paul//Paul 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Paul//Paul 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Paul//Paul 5");
                    correctAnswer = 2;
                    break;
                case 9:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Peter//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Peter//Peter 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Peter//Peter 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Peter//Peter 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Peter//Peter 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Peter//Peter 5");
                    correctAnswer = 2;
                    break;
                case 10:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Samson//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Samson//Samson 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Samson//Samson 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Samson//Samson 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Samson//Samson 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Samson//Samson 5");
                    correctAnswer = 0;
                    break;
                case 11:
                    background = new Sprite
                        ("Bonus Round//Who Am I//Stephen//game screen");
                    clue1 = new Sprite
                        ("Bonus Round//Who Am I//Stephen//Stephen 1");
                    clue2 = new Sprite
                        ("Bonus Round//Who Am I//Stephen//Stephen 2");
                    clue3 = new Sprite
                        ("Bonus Round//Who Am I//Stephen//Stephen 3");
                    clue4 = new Sprite
                        ("Bonus Round//Who Am I//Stephen//Stephen 4");
                    clue5 = new Sprite
                        ("Bonus Round//Who Am I//Stephen//Stephen 5");
                    correctAnswer = 1;
                    break;
            }

            // Must follow the assignments above, because the newly created sprites get their
            // textures, origins and zero opacity only here.
            LoadContent();
            // The ticking sound plays through the round. HandleStates stops it on timeout, and
            // Update stops it when every present player has chosen.
            GameManager.audio.PlaySound("tick tock 2");

            base.SwappedHandler();
        }

        #region Handle Input

        public override void HandleInput()
        {
            // Input is read only while playing. Once the state moves to correct, presses are
            // ignored and the recorded choices are final.
            if (currState == GameState.playing)
            {
                // Empty player slots are skipped. Each player's pad buttons are read by that
                // player's own index, alongside the shared keyboard keys.
                if (GameManager.data.player1 != null)
                {
                    // The chosen flag makes a player's first answer final for the round.
                    if (!p1Chosen)
                    {
                        // A maps to choice 0, B to 1 and X to 2. Each press gives a half-second
                        // full-strength rumble on that player's pad and plays a confirmation
                        // sound.
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed
                            (GameManager.player1.Index, Buttons.A))
                        {
                            vib1.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player1Choice = 0;
                            p1Chosen = true;

                            // Scoring happens at the moment of choosing, so the points reflect the
                            // clue showing right now. Score(0) refers to player one's index.
                            if (correctAnswer == player1Choice)
                                Score(0);
                        }
                        if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed
                            (GameManager.player1.Index, Buttons.B))
                        {
                            vib1.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player1Choice = 1;
                            p1Chosen = true;

                            if (correctAnswer == player1Choice)
                                Score(0);
                        }
                        if (GameManager.input.KeyPressed(Keys.X) || GameManager.input.ButtonPressed
                            (GameManager.player1.Index, Buttons.X))
                        {
                            vib1.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player1Choice = 2;
                            p1Chosen = true;

                            if (correctAnswer == player1Choice)
                                Score(0);
                        }
                    }
                }
                // Same handling as player one, but for player two. It scores with index 1.
                if (GameManager.data.player2 != null)
                {
                    if (!p2Chosen)
                    {
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed
                            (GameManager.player2.Index, Buttons.A))
                        {
                            vib2.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player2Choice = 0;
                            p2Chosen = true;

                            if (correctAnswer == player2Choice)
                                Score(1);
                        }
                        if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed
                            (GameManager.player2.Index, Buttons.B))
                        {
                            vib2.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player2Choice = 1;
                            p2Chosen = true;

                            if (correctAnswer == player2Choice)
                                Score(1);
                        }
                        if (GameManager.input.KeyPressed(Keys.X) || GameManager.input.ButtonPressed
                            (GameManager.player2.Index, Buttons.X))
                        {
                            vib2.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player2Choice = 2;
                            p2Chosen = true;

                            if (correctAnswer == player2Choice)
                                Score(1);
                        }
                    }
                }
                // Same handling for player three, scoring with index 2.
                if (GameManager.data.player3 != null)
                {
                    if (!p3Chosen)
                    {
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed
                            (GameManager.player3.Index, Buttons.A))
                        {
                            vib3.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player3Choice = 0;
                            p3Chosen = true;

                            if (correctAnswer == player3Choice)
                                Score(2);
                        }
                        if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed
                            (GameManager.player3.Index, Buttons.B))
                        {
                            vib3.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player3Choice = 1;
                            p3Chosen = true;

                            if (correctAnswer == player3Choice)
                                Score(2);
                        }
                        if (GameManager.input.KeyPressed(Keys.X) || GameManager.input.ButtonPressed
                            (GameManager.player3.Index, Buttons.X))
                        {
                            vib3.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player3Choice = 2;
                            p3Chosen = true;

                            if (correctAnswer == player3Choice)
                                Score(2);
                        }
                    }
                }
                // Same handling for player four, scoring with index 3.
                if (GameManager.data.player4 != null)
                {
                    if (!p4Chosen)
                    {
                        if (GameManager.input.KeyPressed(Keys.A) || GameManager.input.ButtonPressed
                            (GameManager.player4.Index, Buttons.A))
                        {
                            vib4.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player4Choice = 0;
                            p4Chosen = true;

                            if (correctAnswer == player4Choice)
                                Score(3);
                        }
                        if (GameManager.input.KeyPressed(Keys.B) || GameManager.input.ButtonPressed
                            (GameManager.player4.Index, Buttons.B))
                        {
                            vib4.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player4Choice = 1;
                            p4Chosen = true;

                            if (correctAnswer == player4Choice)
                                Score(3);
                        }
                        if (GameManager.input.KeyPressed(Keys.X) || GameManager.input.ButtonPressed
                            (GameManager.player4.Index, Buttons.X))
                        {
                            vib4.Vibrate(1, 1, TimeSpan.FromSeconds(0.5));
                            GameManager.audio.PlaySound("Chosen");
                            player4Choice = 2;
                            p4Chosen = true;

                            if (correctAnswer == player4Choice)
                                Score(3);
                        }
                    }
                }
            }
            
            // The base input handling runs in every state, after the choice checks.
            base.HandleInput();
        }

        #endregion

        #region Update

        /// <summary>
        /// Handles logic for the game. If something happens that causes a need
        /// to move to a different screen, this method is responsible for doing that.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // HandleStates runs first, so a timeout in this frame moves the state off playing
            // before HandleInput. Any press in that same frame is then ignored.
            HandleStates(gameTime);

            HandleInput();

            // Motors update every frame in every state, so a rumble started by a last-moment
            // choice still runs out.
            HandleMotors(gameTime);

            // CheckIfAllChosen returns false outside playing, so this block runs at most once. It
            // skips the rest of the clock and, unlike a timeout, plays no "Times Up" sound. If no
            // player slots are filled, it is true on the first playing update.
            if (CheckIfAllChosen())
            {
                showChoices = true;
                GameManager.audio.StopSound("tick tock 2");
                currState = GameState.correct;
            }

            base.Update(gameTime);
        }

        #region New Methods

        /// <summary>
        /// Awards points by how many clues were showing: 5 for none or the first, 4 for the second,
        /// 3 for the third, 2 for the fourth and 1 for the fifth. Example: a correct B press while
        /// the third clue is fading in adds 3 to that player. The points go to the screen
        /// registered as "Living Room".
        /// </summary>
        private void Score(int player)
        {
            switch (currentClue)
            {
                case ClueState.none:
                    (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(player, 5);
                    break;
                case ClueState.firstClue:
                    (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(player, 5);
                    break;
                case ClueState.secondClue:
                    (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(player, 4);
                    break;
                case ClueState.thirdClue:
                    (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(player, 3);
                    break;
                case ClueState.fourthClue:
                    (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(player, 2);
                    break;
                case ClueState.fifthClue:
                    (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).AddScore(player, 1);
                    break;
            }
        }

        /// <summary>
        /// Returns true only while playing and only when every filled player slot has chosen.
        /// Absent players never hold up the round.
        /// </summary>
        private bool CheckIfAllChosen()
        {
            if (currState == GameState.playing)
            {
                bool allChosen = true;

                if (GameManager.data.player1 != null && !p1Chosen)
                    allChosen = false;
                if (GameManager.data.player2 != null && !p2Chosen)
                    allChosen = false;
                if (GameManager.data.player3 != null && !p3Chosen)
                    allChosen = false;
                if (GameManager.data.player4 != null && !p4Chosen)
                    allChosen = false;

                return allChosen;
            }
            else
                return false;
        }

        /// <summary>
        /// The three stage checks are separate ifs, not else-ifs, so a stage can end and the next
        /// one begin in the same frame. Example: if playTimer drops below zero, the state becomes
        /// correct and correctChoiceSuspense is reduced by that same elapsed time at once.
        /// </summary>
        private void HandleStates(GameTime gameTime)
        {
            if (currState == GameState.playing)
            {
                // Clues keep revealing only while playing, so the clue step that Score reads
                // freezes when play ends.
                RevealClues(gameTime);

                // The clock runs only while playing. When every present player chooses early, the
                // remaining seconds are left on the display.
                playTimer -= gameTime.ElapsedGameTime;
                
                if (playTimer < TimeSpan.Zero)
                {
                    showChoices = true;
                    // Clamping to zero keeps the on-screen seconds at 0 rather than showing a
                    // negative value.
                    playTimer = TimeSpan.Zero;
                    GameManager.audio.StopSound("tick tock 2");
                    GameManager.audio.PlaySound("Times Up");
                    currState = GameState.correct;
                }
            }

            if (currState == GameState.correct)
            {
                // Counts down the three-second pause before the right answer is shown.
                correctChoiceSuspense -= gameTime.ElapsedGameTime;
                
                if (correctChoiceSuspense < TimeSpan.Zero)
                {
                    correctChoiceSuspense = TimeSpan.Zero;
                    // Turns on the highlight in Draw. The moveOn stage below then counts down how
                    // long it stays visible.
                    showCorrect = true;
                    GameManager.audio.PlaySound("Correct");
                    currState = GameState.moveOn;
                }
            }

            if (currState == GameState.moveOn)
            {
                // Counts down the two seconds that the answer stays on screen.
                showAnswersTimer -= gameTime.ElapsedGameTime;
                
                if (showAnswersTimer < TimeSpan.Zero)
                {
                    // The active check means GoBack is called only once. Setting TransitionOn
                    // straight after makes later frames skip this block.
                    if (currentScreenState == ScreenState.Active)
                    {
                        (GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).GoBack(false);
                        currentScreenState = ScreenState.TransitionOn;
                        // At zero, the timer text in Draw, whose color is multiplied by
                        // transitionPosition, draws transparent for as long as the value stays
                        // zero.
                        transitionPosition = 0.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Called only while playing. The steps are sequential ifs, so when one step's timer
        /// expires, the next step's block runs in the same call and already subtracts that frame's
        /// time. Clues therefore appear about 2, 7.6, 13.2, 18.8 and 24.4 seconds into play, each a
        /// frame earlier than those exact sums, which leaves the fifth clue about 5.6 seconds
        /// before the 30-second clock expires.
        /// </summary>
        private void RevealClues(GameTime gameTime)
        {
            if (currentClue == ClueState.none)
            {
                timeTilNextClue -= gameTime.ElapsedGameTime;
                
                if (timeTilNextClue <= TimeSpan.Zero)
                {
                    // Every later clue is shown for 5.6 seconds before the next one starts to
                    // appear.
                    timeTilNextClue = TimeSpan.FromSeconds(5.6);
                    currentClue = ClueState.firstClue;
                }
            }

            if (currentClue == ClueState.firstClue)
            {
                timeTilNextClue -= gameTime.ElapsedGameTime;

                if (timeTilNextClue <= TimeSpan.Zero)
                {
                    timeTilNextClue = TimeSpan.FromSeconds(5.6);
                    currentClue = ClueState.secondClue;
                }

                // Opacity rises by 0.05 per update, so a clue goes from 0 to fully visible in 20
                // updates, and the clamp stops any overshoot. Once the step moves on, this clue
                // keeps the opacity it reached.
                clue1.Opacity += 0.05f;
                clue1.Opacity = MathHelper.Clamp(clue1.Opacity, 0.0f, 1.0f);
            }

            if (currentClue == ClueState.secondClue)
            {
                timeTilNextClue -= gameTime.ElapsedGameTime;

                if (timeTilNextClue <= TimeSpan.Zero)
                {
                    timeTilNextClue = TimeSpan.FromSeconds(5.6);
                    currentClue = ClueState.thirdClue;
                }

                clue2.Opacity += 0.05f;
                clue2.Opacity = MathHelper.Clamp(clue2.Opacity, 0.0f, 1.0f);
            }

            if (currentClue == ClueState.thirdClue)
            {
                timeTilNextClue -= gameTime.ElapsedGameTime;

                if (timeTilNextClue <= TimeSpan.Zero)
                {
                    timeTilNextClue = TimeSpan.FromSeconds(5.6);
                    currentClue = ClueState.fourthClue;
                }

                clue3.Opacity += 0.05f;
                clue3.Opacity = MathHelper.Clamp(clue3.Opacity, 0.0f, 1.0f);
            }

            if (currentClue == ClueState.fourthClue)
            {
                timeTilNextClue -= gameTime.ElapsedGameTime;

                if (timeTilNextClue <= TimeSpan.Zero)
                {
                    timeTilNextClue = TimeSpan.FromSeconds(5.6);
                    currentClue = ClueState.fifthClue;
                }

                clue4.Opacity += 0.05f;
                clue4.Opacity = MathHelper.Clamp(clue4.Opacity, 0.0f, 1.0f);
            }

            // The last step has no timer, and clue five keeps fading in until play ends.
            if (currentClue == ClueState.fifthClue)
            {
                clue5.Opacity += 0.05f;
                clue5.Opacity = MathHelper.Clamp(clue5.Opacity, 0.0f, 1.0f);
            }
        }

        /// <summary>
        /// Advances each rumble timer so a vibration set by Vibrate stops after its duration.
        /// </summary>
        private void HandleMotors(GameTime gameTime)
        {
            vib1.Update(gameTime);
            vib2.Update(gameTime);
            vib3.Update(gameTime);
            vib4.Update(gameTime);
        }

        #endregion

        #endregion

        #region Draw

        /// <summary>
        /// Draws the game screen.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch, GameTime gameTime)
        {
            // With the default Begin settings, sprites are drawn in call order, so things drawn
            // later cover things drawn earlier.
            spriteBatch.Begin();

            // The highlight is drawn before the background, so it sits beneath it in this batch.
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
                }
            }

            // The background is centered on the screen center reported by the screen manager.
            background.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            // The five clues are stacked at the same x, roughly 48 pixels apart. Each one stays
            // invisible until RevealClues raises its opacity.
            clue1.Draw(spriteBatch, new Vector2(300, 185), Color.White);
            clue2.Draw(spriteBatch, new Vector2(300, 233), Color.White);
            clue3.Draw(spriteBatch, new Vector2(300, 282), Color.White);
            clue4.Draw(spriteBatch, new Vector2(300, 329), Color.White);
            clue5.Draw(spriteBatch, new Vector2(300, 378), Color.White);

            DrawChoices(spriteBatch);

            // TimeSpan.Seconds is the whole-seconds part, so 29.7 seconds left shows as 29.
            // Because play lasts under a minute, it equals the whole seconds remaining.
            GameManager.gameText["Main"].Draw(playTimer.Seconds.ToString(), new Vector2(1100, 120), Color.White * transitionPosition);
            
            spriteBatch.End();

            base.Draw(spriteBatch, primBatch, gameTime);
        }

        #region New Methods

        /// <summary>
        /// Draws nothing until play has ended. Each answer column gets a group of player digits,
        /// and each player has a fixed x offset of about 45 pixels within the group, so up to four
        /// numbers sit side by side under the answer they picked. A player who never chose gets no
        /// digit.
        /// </summary>
        private void DrawChoices(SpriteBatch spriteBatch)
        {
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

        #endregion

        #endregion
    }
}
