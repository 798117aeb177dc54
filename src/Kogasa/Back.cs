/*
 * Holds up to ten textures and ten text labels, each loaded once with its position and tint, and
 * draws them as a backdrop for a given scene. Image_In and Font_In append to fixed-size parallel
 * arrays through running counters, so entries keep the order in which they were added. Draw then
 * picks index ranges by that order: in the game scene the num argument selects one of two subsets,
 * while every other scene draws everything.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Kogasa
{
    class Back
    {
        /// <summary>
        /// The parallel arrays share one index per entry, and ten slots is the limit, so an
        /// eleventh Image_In call would throw IndexOutOfRangeException.
        /// </summary>
        Texture2D[] image = new Texture2D[10];
        Vector2[] imagePos = new Vector2[10];
        public Color[] imageColor = new Color[10];
        int imageNum = 0;

        SpriteFont[] font = new SpriteFont[10];
        string[] fontStr = new string[10];
        Vector2[] fontPos = new Vector2[10];
        public Color[] fontColor = new Color[10];
        int fontNum = 0;

        public void Image_In(ContentManager Content, string name, Vector2 pos, Color color)
        {
            image[imageNum] = Content.Load<Texture2D>(name);
            imagePos[imageNum] = pos;
            imageColor[imageNum] = color;

            imageNum++;
        }

        public void Font_In(ContentManager Content, string name, string str, Vector2 pos, Color color)
        {
            font[fontNum] = Content.Load<SpriteFont>(name);
            fontStr[fontNum] = str;
            fontPos[fontNum] = pos;
            fontColor[fontNum] = color;

            fontNum++;
        }

        public void Draw(SpriteBatch spriteBatch,Scene scene,int num)
        {
            switch (scene)
            {
                case Scene.Game:

                    // With num 0 the game scene draws images 0 and 1 and labels from index 3 up.
                    // Any other num draws images from index 2 up and labels 0 to 2, so the split
                    // depends on the order entries were added.
                    if (num == 0)
                    {
                        for (int i = 0; i < 2; i++)
                            spriteBatch.Draw(image[i], imagePos[i], imageColor[i]);

                        for (int i = 3; i < fontNum; i++)
                            spriteBatch.DrawString(font[i], fontStr[i], fontPos[i], fontColor[i]);
                    }
                    else
                    {
                        for (int i = 2; i < imageNum; i++)
                            spriteBatch.Draw(image[i], imagePos[i], imageColor[i]);

                        for (int i = 0; i < 3; i++)
                            spriteBatch.DrawString(font[i], fontStr[i], fontPos[i], fontColor[i]);
                    }
                    break;

                default:

                    for (int i = 0; i < imageNum; i++)
                        spriteBatch.Draw(image[i], imagePos[i], imageColor[i]);

                    for (int i = 0; i < fontNum; i++)
                        spriteBatch.DrawString(font[i], fontStr[i], fontPos[i], fontColor[i]);

                    break;
            }
        }
    }
}
