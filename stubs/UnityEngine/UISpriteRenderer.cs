// Stand-in for Unity's SpriteRenderer (written for this project, with the UI stand-ins): the sprite
// and sorting layer as data. Nothing is drawn.

namespace UnityEngine
{
    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        /// <summary>Name of the sorting layer the sprite is drawn in.</summary>
        public string sortingLayerName { get; set; } = "Default";
    }
}
