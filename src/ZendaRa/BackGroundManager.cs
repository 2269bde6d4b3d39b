namespace ZendaRa
{
    using UnityEngine;

    /// <summary>
    /// Background of a bg prefab: layers from far to near. While enabled (home scene) the layers
    /// scroll left, nearer ones faster, wrapping every loopWidth; the fight camera drives parallax
    /// through LayerScaleAndMove instead.
    /// </summary>
    public class BackGroundManager : MonoBehaviour
    {
        public static BackGroundManager Instance;

        public Transform[] layers;
        public float normalSpeed = 1f;
        public float addSpeed = 2f;
        public float loopWidth = 20f;

        private float speed;

        void Awake()
        {
            Instance = this;
            speed = normalSpeed;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void Update()
        {
            for (int i = 0; i < layers.Length; i++)
            {
                Vector3 position = layers[i].localPosition;
                position.x -= speed * (i + 1f) / layers.Length * Time.deltaTime;
                if (position.x < -loopWidth)
                {
                    position.x += loopWidth;
                }
                layers[i].localPosition = position;
            }
        }

        /// <summary>
        /// Walking speed.
        /// </summary>
        public void NormalSpeed()
        {
            speed = normalSpeed;
        }

        /// <summary>
        /// Running speed.
        /// </summary>
        public void AddSpeed()
        {
            speed = addSpeed;
        }

        /// <summary>
        /// Parallax for a camera at cameraX zoomed to level (0 nearest, 1 farthest): farther layers
        /// follow the camera more and grow more. Callers pass Direction.None.
        /// </summary>
        public void LayerScaleAndMove(float level, float cameraX, Direction direction)
        {
            for (int i = 0; i < layers.Length; i++)
            {
                float depth = 1f - (i + 1f) / layers.Length;
                Vector3 position = layers[i].localPosition;
                layers[i].localPosition = new Vector3(cameraX * depth, position.y, position.z);
                layers[i].localScale = Vector3.one * (1f + level * depth);
            }
        }
    }
}
