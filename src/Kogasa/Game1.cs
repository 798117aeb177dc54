/*
 * Runs a block-breaking game: a player character moves along the bottom while a ball breaks rows
 * of fuda, with menu screens around the play field. The current Scene indexes both the back array
 * of drawables and the menu array of item lists. Update either steps Play or feeds Menu, and Draw
 * renders back[scene]. LoadContent must fill those arrays before the first Update. NewRound and
 * Restart rebuild the field and the ball.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Kogasa
{
    class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont font;

        public Vector2 winSize = new Vector2(800, 600);
        public Vector2 charSize = new Vector2(48, 64);
        public Vector2 ballSize = new Vector2(16, 16);
        public Vector2 fudaSize = new Vector2(64, 24);

        /// <summary>
        /// Play runs only while scene is Game and pause is false; a paused Game scene shows its own
        /// menu instead.
        /// </summary>
        public Scene scene = Scene.WSP;
        public Code code = Code.Eazy;
        public bool pause = false;

        /// <summary>
        /// Both arrays hold one entry per Scene and are indexed by (int)scene, so every Scene value
        /// used must lie between 0 and 5.
        /// </summary>
        public Back[] back = new Back[6];
        public object[][] menu = new object[6][];
        /// <summary>
        /// One cursor is shared by all menus; Menu resets it to 0 whenever an item is chosen, so
        /// each new menu opens on its first entry.
        /// </summary>
        public int cursor = 0;

        public Func<KeyboardState> keyboard = Keyboard.GetState;
        KeyboardState key, oldKey;

        public Charactor kogasa = new Charactor();
        public Ball ball = new Ball();
        public List<Block> fuda = new List<Block>();

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = (int)winSize.X;
            graphics.PreferredBackBufferHeight = (int)winSize.Y;
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Content.Load<SpriteFont>("font");

            for (int i = 0; i < back.Length; i++)
            {
                back[i] = new Back();
                back[i].Image_In(Content, "back", Vector2.Zero, Color.White);
            }

            // Each Menu_In adds its item texts before any other Font_In on the same Back, so
            // fontColor entries 0 to n-1, which Menu recolours, are the item texts.
            Menu_In(Scene.WSP, "Kogasa");
            Menu_In(Scene.Title, Command.はじめる, Command.難易度選択, Command.おわる);
            Menu_In(Scene.CodeSelect, Code.Eazy, Code.Nomal, Code.Hard, Code.Lunatic, Command.もどる);
            Menu_In(Scene.GameOver, Command.つづける, Command.タイトル, Command.おわる);
            back[(int)Scene.GameOver].Font_In(Content, "font", "GAME OVER", new Vector2(340, 160), Color.Red);
            Menu_In(Scene.End, "CLEAR");

            Back game = back[(int)Scene.Game];
            game.Image_In(Content, "pause", new Vector2(560, 0), Color.White);
            game.Image_In(Content, "pause", new Vector2(280, 225), Color.White);
            Menu_In(Scene.Game, Command.つづける, Command.タイトル, Command.おわる);
            game.Font_In(Content, "font", "SCORE", new Vector2(570, 10), Color.White);
            game.Font_In(Content, "font", "LIFE", new Vector2(570, 50), Color.White);
        }

        void Menu_In(Scene s, params object[] items)
        {
            menu[(int)s] = items;

            for (int i = 0; i < items.Length; i++)
                back[(int)s].Font_In(Content, "font", items[i].ToString(), new Vector2(340, 240 + 40 * i), Color.White);
        }

        bool Pressed(Keys k)
        {
            // True only on the frame a key goes down, so holding a key fires once; this relies on
            // oldKey being set at the end of every Update.
            return key.IsKeyDown(k) && oldKey.IsKeyUp(k);
        }

        object Menu()
        {
            object[] items = menu[(int)scene];

            // The cursor wraps: with three items, Up from 0 gives (0 + 3 - 1) % 3 = 2, and Down
            // from 2 gives 0.
            if (Pressed(Keys.Down))
                cursor = (cursor + 1) % items.Length;
            if (Pressed(Keys.Up))
                cursor = (cursor + items.Length - 1) % items.Length;

            for (int i = 0; i < items.Length; i++)
                back[(int)scene].fontColor[i] = i == cursor ? Color.Yellow : Color.White;

            if (!Pressed(Keys.Enter))
                return null;

            object item = items[cursor];
            cursor = 0;
            return item;
        }

        void Choose(Command command)
        {
            switch (command)
            {
                case Command.はじめる:
                    NewRound();
                    break;
                case Command.難易度選択:
                    scene = Scene.CodeSelect;
                    break;
                case Command.おわる:
                    Exit();
                    break;
                case Command.つづける:
                    // From GameOver the round continues with the remaining fuda and two lives;
                    // from a paused game it just resumes.
                    if (scene == Scene.GameOver)
                        kogasa.life = 2;
                    pause = false;
                    scene = Scene.Game;
                    break;
                case Command.タイトル:
                case Command.もどる:
                    pause = false;
                    scene = Scene.Title;
                    break;
            }
        }

        float Level()
        {
            // Speed multiplier from difficulty: each enum step adds 0.25, so value 3 gives 1.75.
            return 1 + (int)code * 0.25f;
        }

        void NewRound()
        {
            // Block.Last counts live fuda and is reset before the blocks are made; Play ends the
            // round when it falls back to 0.
            Block.Last = 0;
            fuda.Clear();

            // Ten fuda per FudaColor, 78 px apart from x 16, so the last one ends at 718 + 64 =
            // 782 inside the window; each colour value raises its row by 30 px, and life is
            // (int)code + 1.
            foreach (FudaColor color in Enum.GetValues(typeof(FudaColor)))
                for (int x = 0; x < 10; x++)
                {
                    Block block = new Block();
                    block.Inst(Content, "fuda", new Vector2(16 + x * 78, 280 - (int)color * 30), color, (int)code + 1);
                    fuda.Add(block);
                }

            kogasa = new Charactor();
            // Centered at the bottom: x = (800 - 48) / 2 = 376, y = 600 - 64 = 536, moving 300 px
            // per second.
            kogasa.Inst(Content, "kogasa", new Vector2((winSize.X - charSize.X) / 2, winSize.Y - charSize.Y), new Vector2(300, 0));
            Restart();
            scene = Scene.Game;
        }

        void Restart()
        {
            // Used at round start and after each lost life: x = (800 - 16) / 2 = 392, y 400,
            // heading up and right at 150 per axis times Level.
            ball.Inst(Content, "ball", new Vector2((winSize.X - ballSize.X) / 2, 400), new Vector2(150, -150) * Level());
        }

        void Play(GameTime gameTime)
        {
            // Escape returns before anything moves, so that frame leaves the field unchanged.
            if (Pressed(Keys.Escape))
            {
                pause = true;
                return;
            }

            if (key.IsKeyDown(Keys.Left))
                kogasa.Move(gameTime, Direction.Left, winSize, charSize);
            if (key.IsKeyDown(Keys.Right))
                kogasa.Move(gameTime, Direction.Right, winSize, charSize);

            ball.Update(gameTime);
            Vector2 maxSpeed = new Vector2(450, 450) * Level();

            // Walks backwards so RemoveAt does not skip the next block; each broken block adds its
            // points and lowers Block.Last.
            for (int i = fuda.Count - 1; i >= 0; i--)
            {
                ball.B_Ref(ballSize, fuda[i], fudaSize, maxSpeed);

                if (fuda[i].life <= 0)
                {
                    kogasa.point += fuda[i].point;
                    fuda.RemoveAt(i);
                    Block.Last--;
                }
            }

            ball.W_Ref(winSize, ballSize);

            // A hit resets the ball before the life is taken; when life reaches 0, the scene
            // becomes GameOver.
            if (kogasa.Damege(charSize, ball, ballSize))
            {
                Restart();
                kogasa.life--;
                if (kogasa.life == 0)
                    scene = Scene.GameOver;
            }

            // Checked last, so if the final block breaks on the same frame the last life is lost,
            // End replaces GameOver.
            if (Block.Last == 0)
                scene = Scene.End;
        }

        protected override void Update(GameTime gameTime)
        {
            key = keyboard();

            // Paused play and every other scene go through Menu. A Code sets the difficulty and
            // returns to Title, and a Command goes to Choose. Any other item, such as "Kogasa" or
            // "CLEAR", returns to Title.
            if (scene == Scene.Game && !pause)
                Play(gameTime);
            else
            {
                object item = Menu();

                if (item is Code)
                {
                    code = (Code)item;
                    scene = Scene.Title;
                }
                else if (item is Command)
                    Choose((Command)item);
                else if (item != null)
                    scene = Scene.Title;
            }

            oldKey = key;
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();

            // The current Back is drawn with 0 first; in the Game scene it is drawn again with 1
            // over the field while paused.
            back[(int)scene].Draw(spriteBatch, scene, 0);

            if (scene == Scene.Game)
            {
                spriteBatch.DrawString(font, kogasa.point.ToString(), new Vector2(680, 10), Color.White);
                spriteBatch.DrawString(font, kogasa.life.ToString(), new Vector2(680, 50), Color.White);

                foreach (Block block in fuda)
                    block.Draw(spriteBatch, fudaSize);
                kogasa.Draw(spriteBatch, charSize);
                ball.Draw(spriteBatch, ballSize, font);

                if (pause)
                    back[(int)scene].Draw(spriteBatch, scene, 1);
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
