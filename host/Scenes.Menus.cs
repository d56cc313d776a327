using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The menus: home, settings, social popup, level selector, shop.</summary>
        static void Menus()
        {
            Common();
        }
    }
}
