/*
 * Drives a real Game1 one frame at a time, replacing its keyboard function with scripted key
 * states and checking scenes, lives, points and fuda. Each Press holds a key for one frame and
 * releases it on the next, so the game's edge check fires once per key. Parallel runs are switched
 * off because Block.Last is static and shared by every game.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Kogasa.Tests
{
    public class GameTests
    {
        static Game1 Start(params Keys[] keys)
        {
            Game1 game = new Game1();
            // The first frame runs with no key so the menus exist before any press.
            game.RunOneFrame();
            Press(game, keys);
            return game;
        }

        static void Press(Game1 game, params Keys[] keys)
        {
            foreach (Keys k in keys)
            {
                game.keyboard = () => new KeyboardState(k);
                game.RunOneFrame();
                // The release frame lets the same key register again on its next press.
                game.keyboard = () => new KeyboardState();
                game.RunOneFrame();
            }
        }

        static void Frames(Game1 game, int n)
        {
            for (int i = 0; i < n; i++)
                game.RunOneFrame();
        }

        static void Strike(Game1 game, Block block)
        {
            // Places the ball just under the block moving upward, then runs enough frames for one
            // hit.
            game.ball.position = block.position + new Vector2(24, 30);
            game.ball.speed = new Vector2(0, -150);
            Frames(game, 5);
        }

        static void HitBody(Game1 game)
        {
            // A motionless ball on the character's body, so Damege reports a hit within that
            // single frame.
            game.ball.position = game.kogasa.position + new Vector2(16, 30);
            game.ball.speed = Vector2.Zero;
            Frames(game, 1);
        }

        [Fact]
        public void OpensOnWspAndEnterGoesToTitle()
        {
            using Game1 game = Start();
            Assert.Equal(Scene.WSP, game.scene);
            Press(game, Keys.Enter);
            Assert.Equal(Scene.Title, game.scene);
        }

        [Fact]
        public void TitleHighlightMovesAndOwaruCloses()
        {
            using Game1 game = Start(Keys.Enter, Keys.Down);
            bool exited = false;
            game.Exiting += (s, e) => exited = true;
            // After Enter and Down, the cursor sits on the second title item.
            Assert.Equal(Color.Yellow, game.back[(int)Scene.Title].fontColor[1]);
            Assert.Equal(Color.White, game.back[(int)Scene.Title].fontColor[0]);
            // Down moves to おわる, whose Enter calls Exit.
            Press(game, Keys.Down, Keys.Enter);
            Assert.True(exited);
        }
    
        [Fact]
        public void StruckFudaLosesLifeThenBreaksIntoPoints()
        {
            using Game1 game = Start(Keys.Enter, Keys.Enter);
            // Enter leaves WSP and the second Enter picks はじめる, so a fresh round is running here.
            Block block = game.fuda[0];
            block.life = 2;
            Strike(game, block);
            Assert.Equal(1, block.life);
            Strike(game, block);
            Assert.DoesNotContain(block, game.fuda);
            // Fifty fuda minus the broken one.
            Assert.Equal(49, Block.Last);
            Assert.Equal(block.point, game.kogasa.point);
        }

        [Fact]
        public void BodyStrikesCostLivesUntilGameOverAndTsuzukeruPlaysOn()
        {
            using Game1 game = Start(Keys.Enter, Keys.Enter);
            Vector2 speed = game.ball.speed;
            HitBody(game);
            Assert.Equal(1, game.kogasa.life);
            // Restart restored the start speed and put the ball back near y 400.
            Assert.Equal(speed, game.ball.speed);
            Assert.InRange(game.ball.position.Y, 390, 400);
            // Removing one fuda, with Block.Last kept in step, later shows that つづける continues
            // this round rather than starting a new one with 50.
            game.fuda.RemoveAt(0);
            Block.Last--;
            HitBody(game);
            // The starting life here is two, so the second hit ends the game.
            Assert.Equal(Scene.GameOver, game.scene);
            Press(game, Keys.Enter);
            Assert.Equal(Scene.Game, game.scene);
            Assert.Equal(2, game.kogasa.life);
            Assert.Equal(49, game.fuda.Count);
        }

        [Fact]
        public void LastFudaBreakingEndsRoundAndEnterGoesToTitle()
        {
            using Game1 game = Start(Keys.Enter, Keys.Enter);
            // Leaves one fuda and sets the counter to match.
            game.fuda.RemoveRange(1, game.fuda.Count - 1);
            Block.Last = 1;
            Strike(game, game.fuda[0]);
            Assert.Equal(Scene.End, game.scene);
            Press(game, Keys.Enter);
            Assert.Equal(Scene.Title, game.scene);
        }

        [Fact]
        public void LunaticMakesTougherFudaAndFasterBallAndModoruKeepsIt()
        {
            using Game1 game = Start(Keys.Enter, Keys.Enter);
            int life = game.fuda[0].life;
            float speed = game.ball.speed.Length();
            // Escape pauses; Down, Enter picks タイトル; Down, Enter opens the difficulty menu; Up
            // twice wraps from 0 to もどる at index 4, then to Lunatic at index 3; Enter selects it.
            Press(game, Keys.Escape, Keys.Down, Keys.Enter, Keys.Down, Keys.Enter, Keys.Up, Keys.Up, Keys.Enter);
            Assert.Equal(Code.Lunatic, game.code);
            // Down, Enter reopens that menu, Up wraps to もどる, and Enter returns to Title with the
            // code unchanged.
            Press(game, Keys.Down, Keys.Enter, Keys.Up, Keys.Enter);
            Assert.Equal(Scene.Title, game.scene);
            Press(game, Keys.Enter);
            Assert.True(game.fuda[0].life > life);
            Assert.True(game.ball.speed.Length() > speed);
        }

        [Fact]
        public void EscapeHoldsTheFieldStillAndTsuzukeruResumes()
        {
            using Game1 game = Start(Keys.Enter, Keys.Enter, Keys.Escape);
            Vector2 ball = game.ball.position, kogasa = game.kogasa.position;
            // Left is held while paused; neither the ball nor the character may move.
            game.keyboard = () => new KeyboardState(Keys.Left);
            Frames(game, 5);
            Assert.Equal(ball, game.ball.position);
            Assert.Equal(kogasa, game.kogasa.position);
            // The cursor is at 0, on つづける, so Enter resumes, and the release frame then moves the
            // ball.
            Press(game, Keys.Enter);
            Assert.False(game.pause);
            Assert.NotEqual(ball, game.ball.position);
        }
    }
}
