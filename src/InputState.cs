/*
 * Keeps the current and previous keyboard and gamepad state for four player slots and answers
 * per-frame input queries from them. Update must run once per frame before any query: it shifts
 * the current states into the Last arrays, reads new ones, and advances the auto-repeat countdowns
 * for both thumbsticks in r_keys and r_keysRight. The query methods compare Current against Last
 * for edge-triggered presses, or read Current alone for held input, and the repeat queries read
 * the one-frame trigger flags that Update sets. Each query takes a nullable player; with null,
 * most of them try players One to Four in order and report the first that matches.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace QuabeNix
{
	public class InputState
	{
		/// <summary>
		/// Update casts each index from 0 to MaxInputs-1 to PlayerIndex, which has four values.
		/// </summary>
		public const int MaxInputs = 4;
		public readonly KeyboardState[] CurrentKeyboardStates;
		public readonly GamePadState[] CurrentGamePadStates;

		public readonly KeyboardState[] LastKeyboardStates;
		public readonly GamePadState[] LastGamePadStates;
		/// <summary>
		/// Set true the first time a pad reports connected; nothing in this class clears it.
		/// </summary>
		public readonly bool[] GamePadWasConnected;

		/// <summary>
		/// Left-stick repeat state per player. The array starts with default structs, so
		/// timeTillRepeat is 0 before the first Update. That first Update always takes the release
		/// branch, because the Last states start zeroed, and so it resets the countdown.
		/// </summary>
		public readonly repeatingKeys[] r_keys = new repeatingKeys[4];
		/// <summary>
		/// Right-stick repeat state per player, driven by the second, identical block of Update.
		/// </summary>
		public readonly repeatingKeys[] r_keysRight = new repeatingKeys[4];

		public InputState()
		{
			CurrentKeyboardStates = new KeyboardState[MaxInputs];
			CurrentGamePadStates = new GamePadState[MaxInputs];

			LastKeyboardStates = new KeyboardState[MaxInputs];
			LastGamePadStates = new GamePadState[MaxInputs];

			GamePadWasConnected = new bool[MaxInputs];
		}

		public void Update(GameTime gametime)
		{
			for (int i = 0; i < MaxInputs; ++i)
			{
				// Cleared first so a repeat trigger is visible for exactly one Update.
				r_keys[i].triggerNewKeyPress = false;
				r_keysRight[i].triggerNewKeyPress = false;
				// Copying before reading makes Last hold the previous frame. Reading first would
				// make Current and Last equal, and no edge-triggered query would ever fire.
				LastKeyboardStates[i] = CurrentKeyboardStates[i];
				LastGamePadStates[i] = CurrentGamePadStates[i];

				CurrentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
				CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i, GamePadDeadZone.Circular);
				// A direction counts as held only when the stick is past 0.5 in both this frame
				// and the last. X is tested before Y, so a diagonal hold counts as RIGHT or LEFT.
				// The first frame of a push is not held; isNewDirectional reports that frame.
				if (CurrentGamePadStates[i].ThumbSticks.Left.X > 0.5 && LastGamePadStates[i].ThumbSticks.Left.X > 0.5)
				{
					r_keys[i].maintainingDirectional = true;
					r_keys[i].maintainingDirection = DIRECTION.RIGHT;
					r_keys[i].maintainingTimer += gametime.ElapsedGameTime.Milliseconds;
				}
				else if (CurrentGamePadStates[i].ThumbSticks.Left.X < -0.5 && LastGamePadStates[i].ThumbSticks.Left.X < -0.5)
				{
					r_keys[i].maintainingDirectional = true;
					r_keys[i].maintainingDirection = DIRECTION.LEFT;
					r_keys[i].maintainingTimer += gametime.ElapsedGameTime.Milliseconds;
				}
				else if (CurrentGamePadStates[i].ThumbSticks.Left.Y > 0.5 && LastGamePadStates[i].ThumbSticks.Left.Y > 0.5)
				{
					r_keys[i].maintainingDirectional = true;
					r_keys[i].maintainingDirection = DIRECTION.UP;
					r_keys[i].maintainingTimer += gametime.ElapsedGameTime.Milliseconds;
				}
				else if (CurrentGamePadStates[i].ThumbSticks.Left.Y < -0.5 && LastGamePadStates[i].ThumbSticks.Left.Y < -0.5)
				{
					r_keys[i].maintainingDirectional = true;
					r_keys[i].maintainingDirection = DIRECTION.DOWN;
					r_keys[i].maintainingTimer += gametime.ElapsedGameTime.Milliseconds;
				}
				else
				{
					// Returning to the dead band restarts the delay, so the next hold waits
					// TIME_TILL_REPEAT again. Moving straight from one held direction to another
					// skips this branch and keeps the running countdown.
					r_keys[i].maintainingDirectional = false;
					r_keys[i].maintainingTimer = 0;
					r_keys[i].timeTillRepeat = KEYS.TIME_TILL_REPEAT;
				}

				if (r_keys[i].maintainingDirectional)
				{
					// Example with 16 ms frames: the countdown drops by 16 per held frame. When it
					// reaches 0 or less, the trigger fires for this frame and the countdown
					// reloads with REPEAT_DELAY. So the first repeat comes after about
					// TIME_TILL_REPEAT ms of holding, and later ones come every REPEAT_DELAY ms.
					r_keys[i].timeTillRepeat -= gametime.ElapsedGameTime.Milliseconds;
					if (r_keys[i].timeTillRepeat <= 0)
					{
						r_keys[i].triggerNewKeyPress = true;
						r_keys[i].timeTillRepeat = KEYS.REPEAT_DELAY;
					}

				}


				// The right stick uses the same thresholds, order of axes and repeat rules as the
				// left-stick block above.
				if (CurrentGamePadStates[i].ThumbSticks.Right.X > 0.5 && LastGamePadStates[i].ThumbSticks.Right.X > 0.5)
				{
					r_keysRight[i].maintainingDirectional = true;
					r_keysRight[i].maintainingDirection = DIRECTION.RIGHT;
					r_keysRight[i].maintainingTimer += gametime.ElapsedGameTime.Milliseconds;
				}
				else if (CurrentGamePadStates[i].ThumbSticks.Right.X < -0.5 && LastGamePadStates[i].ThumbSticks.Right.X < -0.5)
				{
					r_keysRight[i].maintainingDirectional = true;
					r_keysRight[i].maintainingDirection = DIRECTION.LEFT;
					r_keysRight[i].maintainingTimer += gametime.ElapsedGameTime.Milliseconds;
				}
				else if (CurrentGamePadStates[i].ThumbSticks.Right.Y > 0.5 && LastGamePadStates[i].ThumbSticks.Right.Y > 0.5)
				{
					r_keysRight[i].maintainingDirectional = true;
					r_keysRight[i].maintainingDirection = DIRECTION.UP;
					r_keysRight[i].maintainingTimer += gametime.ElapsedGameTime.Milliseconds;
				}
				else if (CurrentGamePadStates[i].ThumbSticks.Right.Y < -0.5 && LastGamePadStates[i].ThumbSticks.Right.Y < -0.5)
				{
					r_keysRight[i].maintainingDirectional = true;
					r_keysRight[i].maintainingDirection = DIRECTION.DOWN;
					r_keysRight[i].maintainingTimer += gametime.ElapsedGameTime.Milliseconds;
				}
				else
				{
					r_keysRight[i].maintainingDirectional = false;
					r_keysRight[i].maintainingTimer = 0;
					r_keysRight[i].timeTillRepeat = KEYS.TIME_TILL_REPEAT;
				}

				if (r_keysRight[i].maintainingDirectional)
				{
					r_keysRight[i].timeTillRepeat -= gametime.ElapsedGameTime.Milliseconds;
					if (r_keysRight[i].timeTillRepeat <= 0)
					{
						r_keysRight[i].triggerNewKeyPress = true;
						r_keysRight[i].timeTillRepeat = KEYS.REPEAT_DELAY;
					}

				}

				if (CurrentGamePadStates[i].IsConnected)
				{
					GamePadWasConnected[i] = true;
				}
			}

		}



		/// <summary>
		/// Returns the player's left stick after the Circular dead zone set in Update. With null
		/// there is no search over players: it returns Vector2.Zero and reports player One.
		/// </summary>
		public Vector2 getLeftThumbStick(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			playerIndex = PlayerIndex.One;
			Vector2 leftThumb = Vector2.Zero;

			if (controllingPlayer.HasValue)
			{
				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				leftThumb = CurrentGamePadStates[i].ThumbSticks.Left;



				return leftThumb;

			}




			return Vector2.Zero;
		}


		/// <summary>
		/// True only on the frame the key goes from up to down. With null, the || chain stops at
		/// the first player that matches, so playerIndex names that player; if none match,
		/// playerIndex is Four from the last call.
		/// </summary>
		public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			if (controllingPlayer.HasValue)
			{
				// Read input from the specified player.
				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				return (CurrentKeyboardStates[i].IsKeyDown(key) &&
						LastKeyboardStates[i].IsKeyUp(key));
			}

			// Accept the entered key from any player, if possible

			return (IsNewKeyPress(key, PlayerIndex.One, out playerIndex) ||
					IsNewKeyPress(key, PlayerIndex.Two, out playerIndex) ||
					IsNewKeyPress(key, PlayerIndex.Three, out playerIndex) ||
					IsNewKeyPress(key, PlayerIndex.Four, out playerIndex));

		}



		/// <summary>
		/// Level test: true on every frame the key is down, read from Current only.
		/// </summary>
		public bool IsKeyPressed(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			if (controllingPlayer.HasValue)
			{

				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				return CurrentKeyboardStates[i].IsKeyDown(key);
			}

			// Accept the entered key from any player, if possible

			return (IsKeyPressed(key, PlayerIndex.One, out playerIndex) ||
					IsKeyPressed(key, PlayerIndex.Two, out playerIndex) ||
					IsKeyPressed(key, PlayerIndex.Three, out playerIndex) ||
					IsKeyPressed(key, PlayerIndex.Four, out playerIndex));

		}
		/// <summary>
		/// Edge test on the left stick at 0.5. For example, X going from 0.3 to 0.7 fires RIGHT
		/// once, while 0.7 to 0.8 does not. Diagonal directions throw, and any other value returns
		/// false.
		/// </summary>
		public bool isNewDirectional(int dir, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			bool flag = false;

			if (controllingPlayer.HasValue)
			{
				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				switch (dir)
				{
					case DIRECTION.UP:
						if (CurrentGamePadStates[i].ThumbSticks.Left.Y > .5 && LastGamePadStates[i].ThumbSticks.Left.Y <= .5)
							flag = true;
						break;
					case DIRECTION.RIGHT:
						if (CurrentGamePadStates[i].ThumbSticks.Left.X > .5 && LastGamePadStates[i].ThumbSticks.Left.X <= .5)
							flag = true;
						break;
					case DIRECTION.DOWN:
						if (CurrentGamePadStates[i].ThumbSticks.Left.Y < -.5 && LastGamePadStates[i].ThumbSticks.Left.Y >= -.5)
							flag = true;
						break;
					case DIRECTION.LEFT:
						if (CurrentGamePadStates[i].ThumbSticks.Left.X < -.5 && LastGamePadStates[i].ThumbSticks.Left.X >= -.5)
							flag = true;
						break;
					case DIRECTION.TOP_LEFT:
					case DIRECTION.BOTTOM_LEFT:
					case DIRECTION.BOTTOM_RIGHT:
					case DIRECTION.TOP_RIGHT:
						throw new Exception("isNewDirectional not implemented for intermediate cardinal points");
				}
				return flag;
			}

			// Accept the entered key from any player, if possible
			return (isNewDirectional(dir, PlayerIndex.One, out playerIndex) ||
					isNewDirectional(dir, PlayerIndex.Two, out playerIndex) ||
					isNewDirectional(dir, PlayerIndex.Three, out playerIndex) ||
					isNewDirectional(dir, PlayerIndex.Four, out playerIndex));

		}
		/// <summary>
		/// Level test on the left stick beyond 0.5, with no Last comparison. A diagonal needs both
		/// of its axes held, checked by recursing with the same player.
		/// </summary>
		public bool isDirectional(int dir, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			bool flag = false;

			if (controllingPlayer.HasValue)
			{
				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				switch (dir)
				{
					case DIRECTION.UP:
						if (CurrentGamePadStates[i].ThumbSticks.Left.Y > .5)
							flag = true;
						break;
					case DIRECTION.RIGHT:
						if (CurrentGamePadStates[i].ThumbSticks.Left.X > .5)
							flag = true;
						break;
					case DIRECTION.DOWN:
						if (CurrentGamePadStates[i].ThumbSticks.Left.Y < -.5)
							flag = true;
						break;
					case DIRECTION.LEFT:
						if (CurrentGamePadStates[i].ThumbSticks.Left.X < -.5)
							flag = true;
						break;
					case DIRECTION.TOP_RIGHT:
						if (isDirectional(DIRECTION.UP, controllingPlayer, out playerIndex) && isDirectional(DIRECTION.RIGHT, controllingPlayer, out playerIndex))
						{
							flag = true;
						}
						break;
					case DIRECTION.BOTTOM_RIGHT:
						if (isDirectional(DIRECTION.DOWN, controllingPlayer, out playerIndex) && isDirectional(DIRECTION.RIGHT, controllingPlayer, out playerIndex))
						{
							flag = true;
						}
						break;
					case DIRECTION.BOTTOM_LEFT:
						if (isDirectional(DIRECTION.DOWN, controllingPlayer, out playerIndex) && isDirectional(DIRECTION.LEFT, controllingPlayer, out playerIndex))
						{
							flag = true;
						}
						break;
					case DIRECTION.TOP_LEFT:
						if (isDirectional(DIRECTION.UP, controllingPlayer, out playerIndex) && isDirectional(DIRECTION.LEFT, controllingPlayer, out playerIndex))
						{
							flag = true;
						}
						break;
				}
				return flag;
			}

			// Accept the entered key from any player, if possible
			return (isDirectional(dir, PlayerIndex.One, out playerIndex) ||
					isDirectional(dir, PlayerIndex.Two, out playerIndex) ||
					isDirectional(dir, PlayerIndex.Three, out playerIndex) ||
					isDirectional(dir, PlayerIndex.Four, out playerIndex));

		}
		/// <summary>
		/// Right-stick edge test with the stricter 0.9 threshold. CENTER fires on the frame the
		/// stick comes back inside a squared length of 0.2 (a length of about 0.447) from outside
		/// it. Diagonals return false.
		/// </summary>
		public bool isNewDirectionalRight(int dir, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			bool flag = false;

			if (controllingPlayer.HasValue)
			{
				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				switch (dir)
				{
					case DIRECTION.UP:
						if (CurrentGamePadStates[i].ThumbSticks.Right.Y > .9 && LastGamePadStates[i].ThumbSticks.Right.Y <= .9)
							flag = true;
						break;
					case DIRECTION.RIGHT:
						if (CurrentGamePadStates[i].ThumbSticks.Right.X > .9 && LastGamePadStates[i].ThumbSticks.Right.X <= .9)
							flag = true;
						break;
					case DIRECTION.DOWN:
						if (CurrentGamePadStates[i].ThumbSticks.Right.Y < -.9 && LastGamePadStates[i].ThumbSticks.Right.Y >= -.9)
							flag = true;
						break;
					case DIRECTION.LEFT:
						if (CurrentGamePadStates[i].ThumbSticks.Right.X < -.9 && LastGamePadStates[i].ThumbSticks.Right.X >= -.9)
							flag = true;
						break;
					case DIRECTION.CENTER:
						if (CurrentGamePadStates[i].ThumbSticks.Right.LengthSquared() < .2 && LastGamePadStates[i].ThumbSticks.Right.LengthSquared() > .2)
							flag = true;
						break;
				}





				return flag;
			}

			// Accept the entered key from any player, if possible
			return (isNewDirectionalRight(dir, PlayerIndex.One, out playerIndex) ||
					isNewDirectionalRight(dir, PlayerIndex.Two, out playerIndex) ||
					isNewDirectionalRight(dir, PlayerIndex.Three, out playerIndex) ||
					isNewDirectionalRight(dir, PlayerIndex.Four, out playerIndex));

		}
		
		/// <summary>
		/// True only on an Update where the left-stick countdown fired and the held direction
		/// equals dir, so it never fires on the frame of the initial push.
		/// </summary>
		public bool IsRepeatingDirectional(int dir, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			if (controllingPlayer.HasValue)
			{

				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				return r_keys[i].maintainingDirection == dir && r_keys[i].triggerNewKeyPress;
			}

			// Accept the entered key from any player, if possible
			return (IsRepeatingDirectional(dir, PlayerIndex.One, out playerIndex) ||
					IsRepeatingDirectional(dir, PlayerIndex.Two, out playerIndex) ||
					IsRepeatingDirectional(dir, PlayerIndex.Three, out playerIndex) ||
					IsRepeatingDirectional(dir, PlayerIndex.Four, out playerIndex));

		}
		/// <summary>
		/// Same as IsRepeatingDirectional, but reads the right-stick countdown in r_keysRight.
		/// </summary>
		public bool IsRepeatingDirectionalRight(int dir, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			if (controllingPlayer.HasValue)
			{

				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				return r_keysRight[i].maintainingDirection == dir && r_keysRight[i].triggerNewKeyPress;
			}

			// Accept the entered key from any player, if possible
			return (IsRepeatingDirectionalRight(dir, PlayerIndex.One, out playerIndex) ||
					IsRepeatingDirectionalRight(dir, PlayerIndex.Two, out playerIndex) ||
					IsRepeatingDirectionalRight(dir, PlayerIndex.Three, out playerIndex) ||
					IsRepeatingDirectionalRight(dir, PlayerIndex.Four, out playerIndex));

		}

		/// <summary>
		/// Edge test: true only on the frame the button goes from up to down for that player.
		/// </summary>
		public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			if (controllingPlayer.HasValue)
			{
				// Read input from the specified player.
				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				return (CurrentGamePadStates[i].IsButtonDown(button) &&
						LastGamePadStates[i].IsButtonUp(button));
			}

			// Accept input from any player, if possible
			return (IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
					IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
					IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
					IsNewButtonPress(button, PlayerIndex.Four, out playerIndex));
		}
		/// <summary>
		/// Level test: true on every frame the button is down, read from Current only.
		/// </summary>
		public bool IsButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
		{
			if (controllingPlayer.HasValue)
			{
				// Read input from the specified player.
				playerIndex = controllingPlayer.Value;

				int i = (int)playerIndex;

				return (CurrentGamePadStates[i].IsButtonDown(button));
			}

			// Accept input from any player, if possible
			return (IsButtonPress(button, PlayerIndex.One, out playerIndex) ||
					IsButtonPress(button, PlayerIndex.Two, out playerIndex) ||
					IsButtonPress(button, PlayerIndex.Three, out playerIndex) ||
					IsButtonPress(button, PlayerIndex.Four, out playerIndex));
		}


	}
	/// <summary>
	/// Mutable per-stick repeat state. Update changes the elements in place through r_keys[i];
	/// copying an element into a local would change only the copy.
	/// </summary>
	public struct repeatingKeys
	{
		public bool maintainingDirectional;
		/// <summary>
		/// Milliseconds the current hold has lasted; reset to 0 on release.
		/// </summary>
		public int maintainingTimer;
		public int maintainingDirection;
		public int timeTillRepeat;

		public bool triggerNewKeyPress;

		/// <summary>
		/// The int argument is not read. The constructor sets the same starting values that
		/// Update's release branch sets.
		/// </summary>
		public repeatingKeys(int unused)
		{
			maintainingDirectional = false;
			maintainingTimer = 0;
			maintainingDirection = 0;
			timeTillRepeat = KEYS.TIME_TILL_REPEAT;
			triggerNewKeyPress = false;

		}

	}

}
