using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XNALibrary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using static XNALibrary.Text;

namespace Bible_Trivia_AE
{
	/// <summary>
	/// One turn's question screen: pick a difficulty, answer before the countdown ends, then wait
	/// for a continue press. The question pools are static, so questions already asked stay removed
	/// across every instance of this screen until a pool runs dry.
	/// </summary>
	public class MainGameScreen : Screen
	{
		static List<Question> remainingQuestionsEasy = new List<Question>();
		static List<Question> remainingQuestionsMed = new List<Question>();
		static List<Question> remainingQuestionsHard = new List<Question>();

		enum GameState
		{
			diff,
			play,
			moveOnTimer,
			moveOn
		}
		GameState currState = GameState.diff;

		Question currQuestion;
		bool didChoose;

		Sprite background = new Sprite("MainGame//Question Screen");
		Sprite openMid = new Sprite("MainGame//Scroll mid");

		Sprite highlightCorrect = new Sprite("MainGame//answer highlight correct");
		Sprite highlightWrong = new Sprite("MainGame//answer highlight wrong");

		Random rand = new Random();

		int diffLevel = 0;
		int correct = 0;
		int chosen = 0;
		string result = "";

		TimeSpan timeLeft = TimeSpan.FromSeconds(30);
		TimeSpan moveOnSuspense = TimeSpan.FromSeconds(3);

		Vector2 pulseScale = Vector2.One;
		Color timerColor = Color.White;

		bool showCorrect;

		float textAlpha = 0f;

		public MainGameScreen(ScreenManager screenMan)
			: base(screenMan)
		{
			currentScreenState = ScreenState.TransitionOn;
			IsPopup = true;

			transitionOffTime = TimeSpan.FromSeconds(0);
		}

		/// <summary>
		/// Each file is read in five-line records: question, three answers, then the reference
		/// line. A file whose line count is not a multiple of five makes an answer line null and
		/// Contains throws. Only the pool for the given difficulty is appended to, and trial mode
		/// reads its own smaller set of files.
		/// </summary>
		private void ReadQuestions(int diff)
		{
			//try to query for trial mode
			if (Guide.IsTrialMode)
			{
				if (diff == (int)Level.easy )
				{
					using (StreamReader sr = new StreamReader("Questions//Trial mode//easy.txt"))
					{
						string q = sr.ReadLine();
						//do for each line
						while (q != null)
						{
							//replace the new line \n with actual new and carriage return
							q = q.Replace(@"\n", "\n");
							// Stays 0 if no answer carries the CORRECT marker; then no choice can
							// score, and no correct highlight is drawn.
							int corr = 0;
							string _a1 = sr.ReadLine();
							string _a2 = sr.ReadLine();
							string _a3 = sr.ReadLine();
							//determine which answer is correct
							string verse = sr.ReadLine();

							//looking for the "CORRECT" keyword
							if (_a1.Contains("CORRECT"))
								corr = 1;
							// Later answers win, so if several lines carry the marker the last one
							// becomes the correct answer.
							if (_a2.Contains("CORRECT"))
								corr = 2;
							if (_a3.Contains("CORRECT"))
								corr = 3;

							//take CORRECT out of answer
							_a1 = _a1.Replace("CORRECT", "");
							// The marker is stripped wherever it appears in the line, not only at
							// the start or end.
							_a2 = _a2.Replace("CORRECT", "");
							_a3 = _a3.Replace("CORRECT", "");

							//add to the lists
							remainingQuestionsEasy.Add(new Question(q, _a1, _a2, _a3, verse, corr));

							//read next line
							q = sr.ReadLine();
						}
					}
				} // finish reading easy questions

				if (diff == (int)Level.med)
				{
					using (StreamReader sr = new StreamReader(@"Questions//Trial mode//medium.txt"))
					{
						string q = sr.ReadLine();
						//do for each line
						while (q != null)
						{
							//replace the new line \n with actual new and carriage return
							q = q.Replace(@"\n", "\n");
							int corr = 0;
							string _a1 = sr.ReadLine();
							string _a2 = sr.ReadLine();
							string _a3 = sr.ReadLine();
							//determine which answer is correct
							string verse = sr.ReadLine();

							//looking for the "CORRECT" keyword
							if (_a1.Contains("CORRECT"))
								corr = 1;
							if (_a2.Contains("CORRECT"))
								corr = 2;
							if (_a3.Contains("CORRECT"))
								corr = 3;

							//take CORRECT out of answer
							_a1 = _a1.Replace("CORRECT", "");
							_a2 = _a2.Replace("CORRECT", "");
							_a3 = _a3.Replace("CORRECT", "");

							//add to the lists
							remainingQuestionsMed.Add(new Question(q, _a1, _a2, _a3, verse, corr));

							//read next line
							q = sr.ReadLine();
						}
					}
				} // finish reading medium questions

				if (diff == (int)Level.hard)
				{
					using (StreamReader sr = new StreamReader(@"Questions//Trial mode//hard.txt"))
					{
						string q = sr.ReadLine();
						//do for each line
						while (q != null)
						{
							//replace the new line \n with actual new and carriage return
							q = q.Replace(@"\n", "\n");
							int corr = 0;
							string _a1 = sr.ReadLine();
							string _a2 = sr.ReadLine();
							string _a3 = sr.ReadLine();
							//determine which answer is correct
							string verse = sr.ReadLine();

							//looking for the "CORRECT" keyword
							if (_a1.Contains("CORRECT"))
								corr = 1;
							if (_a2.Contains("CORRECT"))
								corr = 2;
							if (_a3.Contains("CORRECT"))
								corr = 3;

							//take CORRECT out of answer
							_a1 = _a1.Replace("CORRECT", "");
							_a2 = _a2.Replace("CORRECT", "");
							_a3 = _a3.Replace("CORRECT", "");

							//add to the lists
							remainingQuestionsHard.Add(new Question(q, _a1, _a2, _a3, verse, corr));

							//read next line
							q = sr.ReadLine();
						}
					}
				} // finish reading hard questions
	
			}
			else
			{

				if (diff == (int)Level.easy)
				{
					using (StreamReader sr = new StreamReader("Questions//easy.txt"))
					{
						string q = sr.ReadLine();
						//do for each line
						while (q != null)
						{
							//replace the new line \n with actual new and carriage return
							q = q.Replace(@"\n", "\n");
							int corr = 0;
							string _a1 = sr.ReadLine();
							string _a2 = sr.ReadLine();
							string _a3 = sr.ReadLine();
							//determine which answer is correct
							string verse = sr.ReadLine();

							//looking for the "CORRECT" keyword
							if (_a1.Contains("CORRECT"))
								corr = 1;
							if (_a2.Contains("CORRECT"))
								corr = 2;
							if (_a3.Contains("CORRECT"))
								corr = 3;

							//take CORRECT out of answer
							_a1 = _a1.Replace("CORRECT", "");
							_a2 = _a2.Replace("CORRECT", "");
							_a3 = _a3.Replace("CORRECT", "");

							//add to the lists
							remainingQuestionsEasy.Add(new Question(q, _a1, _a2, _a3, verse, corr));

							//read next line
							q = sr.ReadLine();
						}
					}
				} // finish reading easy questions

				if (diff == (int)Level.med)
				{
					using (StreamReader sr = new StreamReader(@"Questions//medium.txt"))
					{
						string q = sr.ReadLine();
						//do for each line
						while (q != null)
						{
							//replace the new line \n with actual new and carriage return
							q = q.Replace(@"\n", "\n");
							int corr = 0;
							string _a1 = sr.ReadLine();
							string _a2 = sr.ReadLine();
							string _a3 = sr.ReadLine();
							//determine which answer is correct
							string verse = sr.ReadLine();

							//looking for the "CORRECT" keyword
							if (_a1.Contains("CORRECT"))
								corr = 1;
							if (_a2.Contains("CORRECT"))
								corr = 2;
							if (_a3.Contains("CORRECT"))
								corr = 3;

							//take CORRECT out of answer
							_a1 = _a1.Replace("CORRECT", "");
							_a2 = _a2.Replace("CORRECT", "");
							_a3 = _a3.Replace("CORRECT", "");

							//add to the lists
							remainingQuestionsMed.Add(new Question(q, _a1, _a2, _a3, verse, corr));

							//read next line
							q = sr.ReadLine();
						}
					}
				} // finish reading medium questions

				if (diff == (int)Level.hard)
				{
					using (StreamReader sr = new StreamReader(@"Questions//hard.txt"))
					{
						string q = sr.ReadLine();
						//do for each line
						while (q != null)
						{
							//replace the new line \n with actual new and carriage return
							q = q.Replace(@"\n", "\n");
							int corr = 0;
							string _a1 = sr.ReadLine();
							string _a2 = sr.ReadLine();
							string _a3 = sr.ReadLine();
							//determine which answer is correct
							string verse = sr.ReadLine();

							//looking for the "CORRECT" keyword
							if (_a1.Contains("CORRECT"))
								corr = 1;
							if (_a2.Contains("CORRECT"))
								corr = 2;
							if (_a3.Contains("CORRECT"))
								corr = 3;

							//take CORRECT out of answer
							_a1 = _a1.Replace("CORRECT", "");
							_a2 = _a2.Replace("CORRECT", "");
							_a3 = _a3.Replace("CORRECT", "");

							//add to the lists
							remainingQuestionsHard.Add(new Question(q, _a1, _a2, _a3, verse, corr));

							//read next line
							q = sr.ReadLine();
						}
					}
				} // finish reading hard questions
			}
		}

		public override void Reset()
		{
			GameManager.audio.PlaySound("Page");
			base.Reset();
		}

		/// <summary>
		/// Draws without repeats: the picked question is removed, and the pool is reloaded from
		/// disk only once it is empty. If the file itself has no records, the pool is still empty
		/// and rand.Next(0) returns 0, so indexing throws.
		/// </summary>
		private void RandomQuestion(int diff)
		{
			switch (diff)
			{
				case (int)Level.easy:
					{
						//if we don't have any questions left, read them again
						if (remainingQuestionsEasy.Count == 0)
							ReadQuestions((int)Level.easy);

						//get a random question and add the correct answer
						Question q = remainingQuestionsEasy[rand.Next(remainingQuestionsEasy.Count)];

						//remove this question
						remainingQuestionsEasy.Remove(q);

						//make this question the one we're asking; set correct answer
						currQuestion = q;
						// correct is 1-based (1..3), matching the marker position found while
						// reading.
						correct = q.correct;
						break;
					}
				case (int)Level.med:
					{
						//if we don't have any questions left, read them again
						if (remainingQuestionsMed.Count == 0)
							ReadQuestions((int)Level.med);

						//get a random question 
						Question q = remainingQuestionsMed[rand.Next(remainingQuestionsMed.Count)];

						//remove this question
						remainingQuestionsMed.Remove(q);

						//make this question the one we're asking; set correct answer
						currQuestion = q;
						correct = q.correct;
						break;
					}
				case (int)Level.hard:
					{
						//if we don't have any questions left, read them again
						if (remainingQuestionsHard.Count == 0)
							ReadQuestions((int)Level.hard);

						//get a random question 
						Question q = remainingQuestionsHard[rand.Next(remainingQuestionsHard.Count)];

						//remove this question
						remainingQuestionsHard.Remove(q);

						//make this question the one we're asking; set correct answer
						currQuestion = q;
						correct = q.correct;
						break;
					}
			}

		}

		#region initalize load unload

		/// <summary>
		/// Appends all three pools on each Initialize; because the lists are static, a second
		/// Initialize would double the entries rather than replace them.
		/// </summary>
		public override void Initialize()
		{
			ReadQuestions((int)Level.easy);
			ReadQuestions((int)Level.med);
			ReadQuestions((int)Level.hard);
			base.Initialize();
		}

		public override void LoadContent()
		{
			background.LoadContent(content);
			highlightWrong.LoadContent(content);
			highlightCorrect.LoadContent(content);
			openMid.LoadContent(content);
			base.LoadContent(content);
		}

		public override void UnloadContent()
		{
			content.Unload();

			base.UnloadContent();
		}
		#endregion

		#region Input

		public override void HandleInput()
		{
			switch (currState)
			{
				case GameState.diff:

					// Only the pad of the player whose turn it is is read; the keyboard is
					// accepted for anyone. A, B and X map to easy, medium and hard, the same
					// buttons later used for answers one, two and three.
					if (GameManager.input.ButtonPressed((PlayerIndex)GameManager.data.playersTurn, Buttons.A) || 
						GameManager.input.KeyPressed(Keys.A))
					{
						diffLevel = (int)Level.easy;
						RandomQuestion((int)Level.easy);
						currState = GameState.play;

						//play music and sfx
						GameManager.audio.PlaySound("tick tock 2");
						GameManager.audio.PauseSong();
						// Returning here stops the same A press from also being read as an answer
						// in the play state.
						return;
					}
					if (GameManager.input.ButtonPressed((PlayerIndex)GameManager.data.playersTurn, Buttons.B) ||
						GameManager.input.KeyPressed(Keys.B))
					{
						diffLevel = (int)Level.med;
						RandomQuestion((int)Level.med);
						currState = GameState.play;

						//play music and sfx
						GameManager.audio.PlaySound("tick tock 2");
						GameManager.audio.PauseSong();
						return;
					}
					if (GameManager.input.ButtonPressed((PlayerIndex)GameManager.data.playersTurn, Buttons.X) ||
						GameManager.input.KeyPressed(Keys.X))
					{
						diffLevel = (int)Level.hard;
						RandomQuestion((int)Level.hard);
						currState = GameState.play;

						//play music and sfx
						GameManager.audio.PlaySound("tick tock 2");
						GameManager.audio.PauseSong();
						return;
					}
					break;

				case GameState.play:

					//Choose A answer
					if (GameManager.input.ButtonPressed((PlayerIndex)GameManager.data.playersTurn, Buttons.A) ||
						GameManager.input.KeyPressed(Keys.A))
					{
						// Score is diffLevel + 1, so easy, medium and hard give 1, 2 and 3 points,
						// matching the labels drawn in the difficulty state.
						if (correct == 1)
						{
							result = "Correct";
							currState = GameState.moveOnTimer;
							chosen = (int)AnswerChoice.a;
							didChoose = true;

							//play sounds and music
							GameManager.audio.StopSound("tick tock 2", false);
							GameManager.audio.PlaySound("Correct");
							GameManager.audio.PlaySound("Correct Relief");
							GameManager.audio.ResumeSong();

							//add score
							(GameManager.screens.ScreenList["Living Room"]
								as LivingRoomScreen).AddScore(GameManager.data.playersTurn, diffLevel+1);

						}
						else
						{
							result = "Wrong";
							currState = GameState.moveOnTimer;
							chosen = (int)AnswerChoice.a;
							didChoose = true;

							//play sounds and music
							GameManager.audio.StopSound("tick tock 2", false);
							GameManager.audio.PlaySound("Wrong");
							GameManager.audio.PlaySound("Wrong Relief");
							GameManager.audio.ResumeSong();
						}
						return;
					}

					//Choose B answer
					if (GameManager.input.ButtonPressed((PlayerIndex)GameManager.data.playersTurn, Buttons.B) ||
						GameManager.input.KeyPressed(Keys.B))
					{
						if (correct == 2)
						{
							result = "Correct";
							currState = GameState.moveOnTimer;
							chosen = (int)AnswerChoice.b;
							didChoose = true;

							//play sounds and music
							GameManager.audio.StopSound("tick tock 2", false);
							GameManager.audio.PlaySound("Correct");
							GameManager.audio.PlaySound("Correct Relief");
							GameManager.audio.ResumeSong();

							//add score
							(GameManager.screens.ScreenList["Living Room"]
								as LivingRoomScreen).AddScore(GameManager.data.playersTurn, diffLevel+1);
						}
						else
						{
							result = "Wrong";
							currState = GameState.moveOnTimer;
							chosen = (int)AnswerChoice.b;
							didChoose = true;

							//play sounds and music
							GameManager.audio.StopSound("tick tock 2", false);
							GameManager.audio.PlaySound("Wrong");
							GameManager.audio.PlaySound("Wrong Relief");
							GameManager.audio.ResumeSong();
						}
						return;
					}

					//Choose C answer
					if (GameManager.input.ButtonPressed((PlayerIndex)GameManager.data.playersTurn, Buttons.X) ||
						GameManager.input.KeyPressed(Keys.X))
					{
						if (correct == 3)
						{
							result = "Correct";
							currState = GameState.moveOnTimer;
							chosen = (int)AnswerChoice.c;
							didChoose = true;

							//play sounds and music
							GameManager.audio.StopSound("tick tock 2", false);
							GameManager.audio.PlaySound("Correct");
							GameManager.audio.PlaySound("Correct Relief");
							GameManager.audio.ResumeSong();

							//add score
							(GameManager.screens.ScreenList["Living Room"]
								as LivingRoomScreen).AddScore(GameManager.data.playersTurn, diffLevel+1);
						}
						else
						{
							result = "Wrong";
							currState = GameState.moveOnTimer;
							chosen = (int)AnswerChoice.c;
							didChoose = true;

							//play sounds and music
							GameManager.audio.StopSound("tick tock 2", false);
							GameManager.audio.PlaySound("Wrong");
							GameManager.audio.PlaySound("Wrong Relief");
							GameManager.audio.ResumeSong();
						}
						return;
					}
					break;

				case GameState.moveOn:

					//move on to next turn
					if (GameManager.input.ButtonPressed((PlayerIndex)GameManager.data.playersTurn, Buttons.A) ||
						GameManager.input.KeyPressed(Keys.A))
					{
						//go back to the living room
						(GameManager.screens.ScreenList["Living Room"] as LivingRoomScreen).GoBack(true);

						// Restarts the transition so this screen fades back in on the next visit.
						currentScreenState = ScreenState.TransitionOn;
						transitionPosition = 0f;

						//change controls on the top
						(GameManager.game as StarterGame).ChangeControls();
					}
					break;
			}
			
			base.HandleInput();
		}

		#endregion

		#region Update
		public override void Update(GameTime gameTime)
		{
			// The countdown runs before input, so a press on the frame where time runs out is
			// ignored because the state is no longer play.
			Timer(gameTime);
			MoveOnTimer(gameTime);

			FadeText(gameTime);

			HandleInput();
			base.Update(gameTime);
		}

		/// <summary>
		/// Holds the result on screen for the suspense time (3 seconds) before allowing the player
		/// to continue, then reveals the right answer when the player missed.
		/// </summary>
		private void MoveOnTimer(GameTime gameTime)
		{
			if (currState == GameState.moveOnTimer)
			{
				moveOnSuspense -= gameTime.ElapsedGameTime;

				// Clamped to zero so it stays there; this screen never sets it back to 3 seconds.
				if (moveOnSuspense <= TimeSpan.Zero)
				{
					moveOnSuspense = TimeSpan.Zero;

					//go onto next turn
					currState = GameState.moveOn;

					//change controls on the top
					(GameManager.game as StarterGame).ChangeControls(

						new SlideInControl(SlideInControl.ButtonType.a, "CONTINUE",
						new Vector2(0, 630), new Vector2(160, 630),
						new Color(255, 255, 255), Justification.left));

					//show correct answer if wrong
					if (result == "Wrong")
					{
						showCorrect = true;
						GameManager.audio.PlaySound("Correct");
					}
					
				}
			}
		}

		/// <summary>
		/// Counts down 30 seconds while a question is open. Running out counts as Wrong, but
		/// didChoose stays false, so only the correct highlight is shown afterwards.
		/// </summary>
		private void Timer(GameTime gameTime)
		{
			if (currState == GameState.play)
			{
				//pulse the timer in the last seconds
				{
					// From 10 seconds down the timer turns red and its scale follows the sine of
					// whole elapsed seconds, so the pulse changes once per second and can be
					// negative or zero.
					if (timeLeft <= TimeSpan.FromSeconds(10))
					{
						timerColor = Color.Red;
						pulseScale = new Vector2((float)Math.Sin(gameTime.TotalGameTime.Seconds));
					}
				}


				timeLeft -= gameTime.ElapsedGameTime;
				
				//when time is up
				if (timeLeft < TimeSpan.Zero)
				{
					timeLeft = TimeSpan.Zero;

					result = "Wrong";
					currState = GameState.moveOnTimer;

					//play sounds and music
					GameManager.audio.StopSound("tick tock 2", false);
					GameManager.audio.PlaySound("Times Up");
					GameManager.audio.ResumeSong();
				}
			}
		}

		/// <summary>
		/// Adds 0.01 per frame, so the fade takes 100 frames, about 1.7 seconds at 60 frames per
		/// second. Nothing here resets it to 0.
		/// </summary>
		private void FadeText(GameTime gameTime)
		{
			textAlpha += .01f;
			textAlpha = MathHelper.Clamp(textAlpha, 0, 1);
		}
		#endregion

		#region Draw
		public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
		{
			spriteBatch.Begin();

			//draw background
			background.Draw(spriteBatch, new Vector2(267, 519), Color.White * transitionPosition);

			openMid.Draw(spriteBatch, new Vector2(640, 290), 
					Color.White * .777f);

			if (currState == GameState.diff)
			{
				GameManager.gameText["Scroll"]
					.Draw("Choose the difficulty level of your question",
						new Vector2(640, 290), Color.Black * .777f * textAlpha,
							0f, Justification.Center);

				GameManager.gameText["Answers"]
					.Draw("Easy (1 point)",
						new Vector2(300, 469), Color.White * .777f,
							0f, Justification.left);

				GameManager.gameText["Answers"]
					.Draw("Medium (2 points)",
						new Vector2(300, 469 + 50), Color.White * .777f,
							0f, Justification.left);

				GameManager.gameText["Answers"]
					.Draw("Hard (3 points)",
						new Vector2(300, 469 + 50 + 50), Color.White * .777f,
							0f, Justification.left);
			}

			if (currState == GameState.play || currState == GameState.moveOnTimer)
			{
				GameManager.gameText["Scroll"]
					.Draw(currQuestion.question,
						new Vector2(640, 290), Color.Black * .777f * textAlpha,
							0f, Justification.Center);

				GameManager.gameText["Answers"]
					.Draw(currQuestion.answer1,
						new Vector2(295, 469), Color.White * .777f,
							0f, Justification.left);

				GameManager.gameText["Answers"]
					.Draw(currQuestion.answer2,
						new Vector2(295, 469 + 50), Color.White * .777f,
							0f, Justification.left);

				GameManager.gameText["Answers"]
					.Draw(currQuestion.answer3,
						new Vector2(295, 469 + 100), Color.White * .777f,
							0f, Justification.left);
			}

			if (currState == GameState.moveOn || currState == GameState.moveOnTimer)
			{
				if (didChoose)
				{
					//handle highlighting answers
					switch (chosen)
					{
						case (int)AnswerChoice.a:
							{
								// chosen is compared with correct - 1, so AnswerChoice a, b and c
								// are taken to be 0, 1 and 2 against the 1-based correct value.
								if (chosen == correct - 1)
									highlightCorrect.Draw(spriteBatch,
									new Vector2(665, 470), Color.White);
								else
									highlightWrong.Draw(spriteBatch,
									new Vector2(665, 470), Color.White);

							} break;
						case (int)AnswerChoice.b:
							{
								if (chosen == correct - 1)
									highlightCorrect.Draw(spriteBatch,
									new Vector2(665, 520), Color.White);
								else
									highlightWrong.Draw(spriteBatch,
									new Vector2(665, 520), Color.White);
							} break;
						case (int)AnswerChoice.c:
							{
								if (chosen == correct - 1)
									highlightCorrect.Draw(spriteBatch,
									new Vector2(665, 568), Color.White);
								else
									highlightWrong.Draw(spriteBatch,
									new Vector2(665, 568), Color.White);
							} break;
					}
				}

				//handle showing correct answer
				if (showCorrect)
				{
					// Draws over the same row spacing as the answers: 470, 520 and 568 for answers
					// one to three.
					switch (correct)
					{
						case 1:
							highlightCorrect.Draw(spriteBatch,
										new Vector2(665, 470), Color.White);
							break;
						case 2:
							highlightCorrect.Draw(spriteBatch,
										new Vector2(665, 520), Color.White);
							break;
						case 3:
							highlightCorrect.Draw(spriteBatch,
										new Vector2(665, 568), Color.White);
							break;
					}
				}


				GameManager.gameText["Scroll"]
					.Draw(currQuestion.question,
						new Vector2(640, 290), Color.Black * .777f,
							0f, Justification.Center);

				GameManager.gameText["Answers"]
					.Draw(currQuestion.answer1,
						new Vector2(295, 469), Color.White * .777f,
							0f, Justification.left);

				GameManager.gameText["Answers"]
					.Draw(currQuestion.answer2,
						new Vector2(295, 469 + 50), Color.White * .777f,
							0f, Justification.left);

				GameManager.gameText["Answers"]
					.Draw(currQuestion.answer3,
						new Vector2(295, 469 + 100), Color.White * .777f,
							0f, Justification.left);

				// Sits at 690 - 35 - 36 = 619, below the third answer row at 569.
				GameManager.gameText["Main"]
					.Draw(currQuestion.verse,
						new Vector2(640, 690 - 35 - 36), Color.White * transitionPosition,
						0f, Justification.Center);
			}
			

			//Show Player
			GameManager.gameText["Main"]
				.Draw("Player: " + (GameManager.data.playersTurn + 1),
					new Vector2(275, 123), Color.White * transitionPosition, 
						0f, Justification.left);

			//show timer
			GameManager.gameText["Main"]
				.Draw("Timer: " + timeLeft.Seconds,
					new Vector2(1000, 123), pulseScale, timerColor * transitionPosition, 
						0f, Justification.right);

			spriteBatch.End();
			base.Draw(spriteBatch, primBatch);
		}
		#endregion
	}
}
