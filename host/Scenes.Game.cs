using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>A day of play and the screens around it.</summary>
        static void Game()
        {
            Common();
        }
    }
}
