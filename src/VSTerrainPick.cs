/*
 * VSTerrainPick lets two players, the Human and the Dino controllers, agree on a battle scene from
 * a horizontal carousel. Score.level decides how many scenes are unlocked. Any controller can move
 * the selection left or right, and each move cancels both players' confirmations. When the second
 * player confirms with A or Start, the screen exits and opens VsUnitSelectScreen with the land
 * type mapped from the chosen scene. Update eases the carousel toward the selected scene, grows
 * its thumbnail and shrinks the rest.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace QuabeNix
{
    class VSTerrainPick: GameScreen
    {
        
        Texture2D[] scenes = new Texture2D[7];
        /// <summary>
        /// Per-scene draw scale, kept between 0.7 and about 1; only the selected scene grows.
        /// </summary>
        float[] sizes = new float[7];
        /// <summary>
        /// Highest selectable scene index. Scenes above it are neither drawn nor reachable.
        /// </summary>
        int maxScene = 0;
        float rot = 0;
        Texture2D fondo;

        /// <summary>
        /// offset is the carousel scroll actually drawn, and targetOffset is where it is heading,
        /// always curItem * 400.
        /// </summary>
        int curItem = 0,offset = 0,targetOffset = 0;
        PlayerIndex pi;
        PlayerIndex Human,Dino;

        bool dinoDecided = false;
        bool humanDecided = false;

        public VSTerrainPick(PlayerIndex human, PlayerIndex dino)
        {
            this.Human = human;
            this.Dino = dino;

            // The checks run in ascending order and each overwrites the last, so the highest
            // threshold met wins. For example, level 20 gives 3, and any level below 9 leaves only
            // scene 0.
            if (Score.level >= 9){
                maxScene = 1;
            }
             if (Score.level >= 14) {
                maxScene = 2;
            }
             if (Score.level >= 18){
                maxScene = 3;
            }
             if (Score.level >= 21) {
                maxScene = 4;
            }
             if (Score.level >= 23) {
                maxScene = 5;
            }
             if (Score.level >= 30) {
                maxScene = 6;
            }

            // All scenes start at the unselected scale; Update then grows scene 0 because curItem
            // starts there.
            for (int i = 0; i < 7; i++){
                sizes[i] = .7f;
            }
        }
        #region initialize and LoadContent
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services,
                        "Content");
            }
            // Scene textures are loaded by index name, "0" to "6", matching the scenes array
            // length.
            for (int i = 0; i < scenes.Length;i++){
                scenes[i] = content.Load<Texture2D>("screens/scenepicker/"+i);
            }
            fondo = content.Load<Texture2D>("screens/race select/back");
           
          

            base.LoadContent();

        }
        #endregion


        #region Update and input
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            rot += 0.005f;

            // Eases the carousel toward the target by a twentieth of the gap each frame, at least
            // a pixel, and stops within 5 pixels. For example a gap of 400 moves 21, then 20, and
            // so on.
            if (Math.Abs(targetOffset - offset) > 5) {
                offset += (targetOffset - offset) / 20 + Math.Sign(targetOffset - offset);
            }

            // A change of 0.01 per update means going from 0.7 to 1 takes about 30 updates. Every
            // scene is adjusted each frame, so a deselected scene shrinks back while the new one
            // grows.
            for (int i = 0; i < 7; i++) {
                if (curItem == i) {
                    if (sizes[i] < 1) {
                        sizes[i] += 0.01f;
                    }
                }else{
                    if (sizes[i] > .7) {
                        sizes[i] -= 0.01f;
                    }
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

        }


        public override void HandleInput(InputState input)
        {
            // A null controlling player lets input from any controller move the selection.
            if (input.isNewDirectional((int)DIRECTION.LEFT, null, out pi))
            {
                if (curItem > 0){
                    curItem--;
                    targetOffset = curItem * 400;
                    Console.WriteLine("curItem is " + curItem);
                    // Changing scene cancels both confirmations, so each player must confirm the
                    // scene now shown.
                    humanDecided = false;
                    dinoDecided = false;
                }
                
                
            }
            if (input.isNewDirectional((int)DIRECTION.RIGHT, null, out pi))
            {
                // Blocks moving past the last unlocked scene as well as past the end of the array.
                if (curItem < scenes.Length - 1 && curItem<maxScene)
                {
                    curItem++;
                    targetOffset = curItem * 400;
                    Console.WriteLine("curItem is " + curItem);
                    humanDecided = false;
                    dinoDecided = false;
                }
                
            }

            // Confirming only sets this player's flag. Once the other player has also confirmed,
            // the next screen opens.
            if (input.IsNewButtonPress(Buttons.A, Human, out pi) || input.IsNewButtonPress(Buttons.Start, Human, out pi))
            {
                if (!humanDecided) {
                    humanDecided = true;
                }

                if (dinoDecided) {
                    ExitScreen();
                    this.ScreenManager.AddScreen(new VsUnitSelectScreen(this.Human,this.Dino,getLandType(curItem)),ControllingPlayer);
                }
            }

            // Mirrors the human branch. Whichever player confirms second triggers the screen
            // change, so both branches build the same VsUnitSelectScreen.
            if (input.IsNewButtonPress(Buttons.A, Dino, out pi) || input.IsNewButtonPress(Buttons.Start, Dino, out pi))
            {
                if (!dinoDecided) {
                    dinoDecided = true;
                }

                if (humanDecided) {
                    this.ScreenManager.AddScreen(new VsUnitSelectScreen(this.Human, this.Dino, getLandType(curItem)), ControllingPlayer); 
                    ExitScreen();
                }
            }
            base.HandleInput(input);
        }


        #endregion

       /// <summary>
       /// Turns a carousel index into the land type that VsUnitSelectScreen receives, for example
       /// scene 3 gives 7. Indexes outside 0 to 6 give -1.
       /// </summary>
       int getLandType(int scene){
           switch(scene){
               case 0:
                   return 4;
               case 1:
                   return 5;
               case 2:
                   return 3;
               case 3:
                   return 7;
               case 4:
                   return 8; 
               case 5:
                   return 6;
               case 6:
                   return 2;
                  

           }
           return -1;
       }
       

        #region Draw
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(fondo, new Vector2(640, 360), new Rectangle(0, 0, fondo.Width, fondo.Height), Color.White, rot, new Vector2(fondo.Width / 2, fondo.Height / 2), 2.7f, SpriteEffects.None, 0f);

            spriteBatch.DrawString(ScreenManager.Font, "Select Location", new Vector2(640, 90), Color.Yellow, 0, ScreenManager.Font.MeasureString("Select Location") / 2, 1f, SpriteEffects.None, 0);

            for (int i = 0; i < scenes.Length; i++)
            {
                // Locked scenes are skipped, so the carousel ends at maxScene.
                if (i <= maxScene)
                {
                    // Each scene sits 400 pixels after the previous one, shifted left by offset.
                    // With curItem 2 and offset 800, scene 2 is at x 640, scene 1 at 240 and scene
                    // 3 at 1040.
                    spriteBatch.Draw(scenes[i], new Vector2(640 - offset + (i * 400), 360), new Rectangle(0, 0, scenes[i].Width, scenes[i].Height), Color.White, 0, new Vector2(scenes[i].Width / 2, scenes[i].Height / 2), sizes[i], SpriteEffects.None, 0);

                }
            }

            // The top prompt follows the human's confirmation and the bottom prompt the dino's.
            if(!humanDecided){

                spriteBatch.DrawString(ScreenManager.Font, "Humans PRESS A TO CONTINUE", new Vector2(640, 180), Color.Yellow, 0, ScreenManager.Font.MeasureString("Humans PRESS A TO CONTINUE") / 2, 1f, SpriteEffects.None, 0);
            }else{
                spriteBatch.DrawString(ScreenManager.Font, "Waiting for opponent", new Vector2(640, 180), Color.Yellow, 0, ScreenManager.Font.MeasureString("Waiting for opponent") / 2, 1f, SpriteEffects.None, 0);
            }

            if (!dinoDecided) {

                spriteBatch.DrawString(ScreenManager.Font, "Dinos PRESS A TO CONTINUE", new Vector2(640, 540), Color.Yellow, 0, ScreenManager.Font.MeasureString("Dinos PRESS A TO CONTINUE") / 2, 1f, SpriteEffects.None, 0);
            } else {
                spriteBatch.DrawString(ScreenManager.Font, "Waiting for opponent", new Vector2(640, 540), Color.Yellow, 0, ScreenManager.Font.MeasureString("Waiting for opponent") / 2, 1f, SpriteEffects.None, 0);
            }


            
            spriteBatch.End();
            base.Draw(gameTime);


        }
        #endregion
    }
}
