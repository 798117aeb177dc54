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
            game.RunOneFrame();
            Press(game, keys);
            return game;
        }

        static void Press(Game1 game, params Keys[] keys)
        {
            foreach (Keys k in keys)
            {
                game.GetKey = () => new KeyboardState(k);
                game.RunOneFrame();
                game.GetKey = () => new KeyboardState();
                game.RunOneFrame();
            }
        }

        static void Frames(Game1 game, int n)
        {
            for (int i = 0; i < n; i++)
                game.RunOneFrame();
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
            Assert.Equal(Color.Yellow, game.back[(int)Scene.Title].fontColor[1]);
            Assert.Equal(Color.White, game.back[(int)Scene.Title].fontColor[0]);
            Press(game, Keys.Down, Keys.Enter);
            Assert.True(exited);
        }
    }
}
