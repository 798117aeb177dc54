/*
 * Declares the enums for scene state, menu commands and difficulty codes. Back.Draw switches on
 * Scene, treating Game specially and every other value the same way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Kogasa
{
    public enum Scene
    {
        WSP,
        Title,
        Game,
        GameOver,
        CodeSelect,
        End
    }

    public enum Command
    {
        はじめる,
        おわる,
        つづける,
        タイトル,
        もどる,
        難易度選択
    }

    public enum Code
    {
        Eazy,
        Nomal,
        Hard,
        Lunatic
    }

}
