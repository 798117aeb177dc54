/*
 * Calls the collision and movement rules of Ball, Block and Charactor directly on hand-set fields,
 * using Game1's sizes and no game loop.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace Kogasa.Tests
{
    public class RulesTests
    {
        static readonly Vector2 win = new Vector2(800, 600), ballSize = new Vector2(16, 16), fudaSize = new Vector2(64, 24);

        /// <summary>
        /// Each row but the last puts afterPos outside one wall. The ball is clamped inside (790 +
        /// 16 &gt; 800 gives x = 784) and that speed component flips. W_Ref then returns 1, and 0
        /// for the row that stays inside.
        /// </summary>
        [Theory]
        [InlineData(-5, 100, 0, 100, -10, 10)]
        [InlineData(790, 100, 784, 100, -10, 10)]
        [InlineData(100, -5, 100, 0, 10, -10)]
        [InlineData(100, 590, 100, 584, 10, -10)]
        [InlineData(100, 100, 100, 100, 10, 10)]
        public void WallsTurnTheBallBackInside(float x, float y, float px, float py, float sx, float sy)
        {
            Ball ball = new Ball { afterPos = new Vector2(x, y), speed = new Vector2(10, 10) };
            Assert.Equal(x == px && y == py ? 0 : 1, ball.W_Ref(win, ballSize));
            Assert.Equal(new Vector2(px, py), ball.position);
            Assert.Equal(new Vector2(sx, sy), ball.speed);
        }

        /// <summary>
        /// The block at (100, 100) is 64 by 24. The rows move the ball in from the left, from above
        /// and from below, so the x or y speed flips and grows from 10 to 11 under the cap of 100,
        /// and the block loses one life.
        /// </summary>
        [Theory]
        [InlineData(-17, 4, -14, 4, -1, 1)]
        [InlineData(24, -17, 24, -14, 1, -1)]
        [InlineData(24, 27, 24, 23, 1, -1)]
        public void FudaHitTurnsTheBallAndCostsALife(float x, float y, float ax, float ay, float fx, float fy)
        {
            Block block = new Block { position = new Vector2(100, 100), life = 3 };
            Ball ball = new Ball { position = block.position + new Vector2(x, y), afterPos = block.position + new Vector2(ax, ay), speed = new Vector2(10, 10) };
            Assert.Equal(2, ball.B_Ref(ballSize, block, fudaSize, new Vector2(100, 100)));
            Assert.Equal(2, block.life);
            Assert.Equal(new Vector2(11 * fx, 11 * fy), ball.speed);
        }

        [Fact]
        public void FudaHitSpeedsUpOnlyBelowMaxAndNotAgainAtOnce()
        {
            // The ball enters from below; with a cap of 10.5, growing to 11 would exceed it, so
            // only the y sign flips.
            Block block = new Block { position = new Vector2(100, 100), life = 3 };
            Ball ball = new Ball { position = new Vector2(124, 127), afterPos = new Vector2(124, 123), speed = new Vector2(10, -10) };
            ball.B_Ref(ballSize, block, fudaSize, new Vector2(10.5f, 10.5f));
            Assert.Equal(new Vector2(10, 10), ball.speed);
            // A second overlapping call right away costs no further life, and a position clear of
            // the block returns 0.
            ball.afterPos = new Vector2(124, 123);
            ball.B_Ref(ballSize, block, fudaSize, new Vector2(100, 100));
            Assert.Equal(2, block.life);
            ball.afterPos = new Vector2(124, 50);
            Assert.Equal(0, ball.B_Ref(ballSize, block, fudaSize, new Vector2(100, 100)));
        }

        [Fact]
        public void MoveWalksFacesAndStaysInsideTheWindow()
        {
            Charactor kogasa = new Charactor { position = new Vector2(5, 536), speed = new Vector2(300, 0) };
            // A 0.1 s step at 300 px per second moves 30 px: left from x 5 stops at 0, and thirty
            // steps right stop at 800 - 48 = 752.
            GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));
            for (int i = 0; i < 10; i++)
                kogasa.Move(time, Direction.Left, win, new Vector2(48, 64));
            Assert.Equal(new Vector2(0, 536), kogasa.position);
            Assert.Equal((0, 1), (kogasa.num, kogasa.playerFrame));
            for (int i = 0; i < 30; i++)
                kogasa.Move(time, Direction.Right, win, new Vector2(48, 64));
            Assert.Equal(new Vector2(752, 536), kogasa.position);
            Assert.Equal((1, 0), (kogasa.num, kogasa.playerFrame));
        }

        /// <summary>
        /// The character spans x 376 to 424 and y 536 to 600. A ball whose bottom is above her top
        /// keeps its speed, and one overlapping her top by 5 (525 + 16 = 541) has its y speed
        /// flipped. Lower overlaps deal damage with speed unchanged. Side overlaps at x 416 with
        /// num 0, or x 365 with num 1, turn the speed to (-60, 30).
        /// </summary>
        [Theory]
        [InlineData(0, 392, 500, false, 30, 60)]
        [InlineData(0, 392, 525, false, 30, -60)]
        [InlineData(0, 392, 566, true, 30, 60)]
        [InlineData(0, 392, 532, true, 30, 60)]
        [InlineData(0, 416, 532, false, -60, 30)]
        [InlineData(1, 365, 532, false, -60, 30)]
        public void UmbrellaTurnsTheBallAndBodyTakesDamage(int facing, float x, float y, bool damage, float sx, float sy)
        {
            Charactor kogasa = new Charactor { position = new Vector2(376, 536), num = facing };
            Ball ball = new Ball { position = new Vector2(x, y), speed = new Vector2(30, 60) };
            Assert.Equal(damage, kogasa.Damege(new Vector2(48, 64), ball, ballSize));
            Assert.Equal(new Vector2(sx, sy), ball.speed);
        }
    }
}
