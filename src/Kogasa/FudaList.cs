/*
 * Declares the block colors and left/right directions, whose ordinals the game code uses as
 * numbers for sprite rows, scores and life.
 */
namespace Kogasa
{
    public enum FudaColor
    {
        Red,
        Green,
        Blue,
        Yellow,
        Perplu
    }

    public enum Direction
    {
        Left,
        Right
    }
}
