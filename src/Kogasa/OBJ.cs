/*
 * Models the sprites of a block-breaking game: a base that draws one cell of a sprite sheet, a
 * ball that moves by speed times elapsed time and bounces off walls and blocks, a character that
 * moves left or right and deflects the ball, and blocks with life and points. Ball.Update must run
 * before W_Ref or B_Ref, because those test and correct the predicted afterPos and only then copy
 * it into position. The ball's frame field is a cooldown that stops it from damaging blocks again
 * for twenty calls after a hit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Kogasa
{
    class OBJ
    {
        public Texture2D image;
        public Vector2 position;

        /// <summary>
        /// num selects the sprite-sheet row and playerFrame the column. frame is a counter whose
        /// use depends on the subclass: an animation timer for Charactor and a hit cooldown for
        /// Ball.
        /// </summary>
        public int num = 0;
        public int frame = 0;
        public int playerFrame = 0;

        public Color color = Color.White;

        public void Inst(ContentManager Content,string name,Vector2 pos)
        {
            image = Content.Load<Texture2D>(name);
            position = pos;
        }

        public void Draw(SpriteBatch spriteBatch,Vector2 size)
        {
            // Source rectangle example: size (32,48) with playerFrame 1 and num 2 selects the
            // 32×48 cell at (32,96).
            spriteBatch.Draw(image, position, new Rectangle((int)size.X * playerFrame, (int)size.Y * num, (int)size.X, (int)size.Y), color);
        }

    }

    class Ball : OBJ
    {
        
        public Vector2 speed;
        public Vector2 afterPos;
        
        public void Inst(ContentManager Content, string name, Vector2 pos,Vector2 spd)
        {
            image = Content.Load<Texture2D>(name);
            position = pos;
            speed = spd;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 size, SpriteFont font)
        {
            spriteBatch.Draw(image, position, new Rectangle((int)size.X * playerFrame, (int)size.Y * num, (int)size.X, (int)size.Y), Color.White);
            // Writes the current position and speed as text near the top-left corner.
            spriteBatch.DrawString(font, "(" + position.X + "," + position.Y + ")", new Vector2(10, 10), Color.White);
            spriteBatch.DrawString(font, "(" + speed.X + "," + speed.Y + ")", new Vector2(10, 25), Color.White);  
        }

        public void Update(GameTime gameTime)
        {
            // Only predicts the next position; position itself changes in W_Ref or B_Ref. Example:
            // speed (200,-100) at 1/60 s moves afterPos by about (3.33,-1.67).
            afterPos = position + speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// Returns 2 when the predicted ball box overlaps the block box, and 0 otherwise. The block
        /// loses life and the ball deflects only once the cooldown frame has gone below zero. The
        /// cooldown drops on every call, so if several blocks are tested per update, it runs down
        /// once per block tested.
        /// </summary>
        public int B_Ref(Vector2 ballSize,Block block, Vector2 blockSize,Vector2 maxSpeed)
        {
            int ret = 0;
            bool searching = true;

            if (afterPos.X + ballSize.X >= block.position.X && afterPos.X <= block.position.X + blockSize.X){
                if (afterPos.Y <= block.position.Y + blockSize.Y && afterPos.Y + ballSize.Y >= block.position.Y)
                    ret = 2;
            }

            frame--;

            if (ret == 2 && frame < 0)
            {
                block.life--;

                // Widens a margin i by one on each pass until an edge test matches. The X tests
                // use afterPos for the left side but position for the right side, and the X and Y
                // tests can both match in one pass, so a corner hit reverses both axes.
                for (int i = 0; searching ; i++)
                {
                    if (afterPos.X <= block.position.X - ballSize.X + i)
                    {
                        X_Ref();
                        // Pushes the ball 3 pixels clear of the block's left edge so the next
                        // prediction starts outside the block.
                        afterPos.X = block.position.X - ballSize.X - 3;
                        searching = false;
                    }

                    else if (block.position.X + blockSize.X - i <= position.X)
                    {
                        X_Ref();
                        afterPos.X = block.position.X + blockSize.X + i;
                        searching = false;
                    }

                    if (afterPos.Y <= block.position.Y - ballSize.Y + i)
                    {
                        Y_Ref();
                        afterPos.Y = block.position.Y - ballSize.Y - 3;
                        searching = false;
                    }

                    else if (block.position.Y + blockSize.Y - i < position.Y)
                    {
                        Y_Ref();
                        afterPos.Y = block.position.Y + blockSize.Y + 3;
                        searching = false;
                    }
                    
                }

                // Starts a twenty-call cooldown before this ball can damage a block again.
                frame = 20;
                position = afterPos;

                // Speeds up by 10% only while both components would stay strictly inside
                // ±maxSpeed; otherwise the speed stays as it is.
                if (SpeedSW(maxSpeed))
                    PlusSpeed();

            }

            return ret;
        }

        /// <summary>
        /// Clamps the predicted position into 0 to window size minus ball size on each axis and
        /// flips the matching speed component. Returns 1 if any wall was hit. It copies afterPos
        /// into position on every call, so the ball moves only when this runs.
        /// </summary>
        public int W_Ref(Vector2 winSize,Vector2 ballSize)
        {
            int ret = 0;

            // Example: a window 800 wide and a ball 16 wide give a right limit of 784.
            int RW = (int)winSize.X - (int)ballSize.X;
            int LW = 0;
            int UW = 0;
            int DW = (int)winSize.Y - (int)ballSize.Y;

            if (afterPos.X <= LW)
            {
                X_Ref();
                afterPos.X = LW;
                ret = 1;
            }
            if (afterPos.X >= RW)
            {
                X_Ref();
                afterPos.X = RW;
                ret = 1;
            }

            if (afterPos.Y <= UW)
            {
                Y_Ref();
                afterPos.Y = UW;
                ret = 1;
            }

            // The bottom edge bounces the ball too and reports 1 like the other walls.
            if (afterPos.Y >= DW)
            {
                Y_Ref();
                afterPos.Y = DW;
                ret = 1;
            }

            position = afterPos;
            return ret;
        }

        public void X_Ref()
        {
            speed.X *= -1;
        }

        public void Y_Ref()
        {
            speed.Y *= -1;
        }

        public void PlusSpeed()
        {
            speed.X *= 1.1f;
            speed.Y *= 1.1f;
        }

        /// <summary>
        /// Tests the speed after a 10% increase. Example: speed.X 180 with Max.X 200 gives 198,
        /// which is allowed; 190 would give 209 and be refused.
        /// </summary>
        public bool SpeedSW(Vector2 Max)
        {
            if (speed.X * 1.1f < Max.X && speed.X * 1.1f > -Max.X)
                if (speed.Y * 1.1f < Max.Y && speed.Y * 1.1f > -Max.Y)
                    return true;

            return false;
        }

    }

    class Charactor : OBJ
    {
        public Vector2 speed;

        public int life = 2;
        public int point = 0;

        public void Inst(ContentManager Content, string name, Vector2 pos,Vector2 spd)
        {
            image = Content.Load<Texture2D>(name);
            position = pos;
            speed = spd;
            frame = 0;
            playerFrame = 0;
        }

        public void Move(GameTime gameTime, Direction dir, Vector2 winSize, Vector2 charSize)
        {
            // frame advances on each call and every tenth call steps playerFrame, which wraps from
            // 1 back to 0, so the animation alternates between two columns only while Move is
            // being called.
            frame++;

            if (frame == 10)
            {
                playerFrame++;
                frame = 0;
            }

            if (playerFrame > 1)
                playerFrame = 0;

            switch (dir)
            {
                case Direction.Left:
                    // Moves by speed times elapsed seconds, then clamps X between 0 and the window
                    // width minus the character width.
                    position -= speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (position.X <= 0)
                        position.X = 0;
                    break;

                case Direction.Right:
                    position += speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (position.X >= winSize.X - charSize.X)
                        position.X = winSize.X - charSize.X;
                    break;
                
            }

            // The facing direction becomes the sprite row (Left 0, Right 1), and Damege also reads
            // it to choose the side that deflects the ball.
            num = (int)dir;
        }

        /// <summary>
        /// Returns true when the ball strikes the character in the counted zone and false when the
        /// ball misses or is bounced. Bands are measured by how far the ball's bottom edge lies
        /// below the character's top. Tests run only inside a horizontal overlap trimmed by 2 px on
        /// the left and 1 px on the right.
        /// </summary>
        public bool Damege(Vector2 size,Ball ball,Vector2 ballSize)
        {
            bool ret = false;

            if (position.X - ballSize.X + 2 < ball.position.X && position.X + size.X - 1 > ball.position.X)
            {
                
                if (ball.position.Y + ballSize.Y - 3 < position.Y)
                {
                   
                }

                else if (ball.position.Y + ballSize.Y <= position.Y + 10)
                {
                    // Top band: when the ball's bottom is at most 10 px below the top edge, the
                    // ball is placed on top and its Y speed is reversed.
                    ball.position.Y = position.Y - ballSize.Y;
                    ball.Y_Ref();

                }
                
                else if(ball.position.Y + ballSize.Y - 3 <= position.Y + 14)
                {
                    // In the band reaching 17 px below the top, the outer 7 px on one side deflect
                    // the ball: the right side when facing left (0), and the left side when facing
                    // right (1). The deflection swaps the speed components and then flips X, so
                    // (100,200) becomes (-200,100), and the ball is moved outside that side.
                    // Anywhere else in this band counts as damage.
                    switch (num)
                    {
                        case 0:
                            if (position.X + size.X - 1 - 7 <= ball.position.X)
                            {
                                float s = ball.speed.X;
                                ball.speed.X = ball.speed.Y;
                                ball.speed.Y = s;

                                ball.X_Ref();
                                ball.position.X = position.X + size.X - 1;
                            }
                            else
                            ret = true;
                            break;
                        case 1:
                            if (position.X - ballSize.X + 1 + 7 >= ball.position.X)
                            {
                                float s = ball.speed.X;
                                ball.speed.X = ball.speed.Y;
                                ball.speed.Y = s;

                                ball.X_Ref();
                                ball.position.X = position.X - ballSize.X + 1;
                            }
                            else
                            ret = true;
                            break;
                    }
                }
                else
                {
                    ret = true;
                }
            }

            return ret;
        }
    }
    
    class Block : OBJ
    {
        /// <summary>
        /// Counts every Inst call across all blocks; nothing in this class decreases it.
        /// </summary>
        static public int Last = 0;

        public int point;
        public int life;

        public void Inst(ContentManager Content, string name, Vector2 pos,FudaColor color,int li)
        {
            position = pos;
            // Example: Yellow (3) gives 250 points, sprite row 3 and life li+3.
            point = 100 + (int)color * 50;
            num = (int)color;
            life = li + (int)color;

            image = Content.Load<Texture2D>(name);
            Last++;
        }
    }
}
