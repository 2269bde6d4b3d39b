namespace ZendaRa
{
    using UnityEngine;

    /// <summary>
    /// Plays the effects listed in ZendaRaData.particleObjectArray.
    /// </summary>
    public class ParticleManager : MonoBehaviour
    {
        /// <summary>
        /// Seconds an effect lives, unless its entry is marked notDestroy.
        /// </summary>
        private const float EffectLifeTime = 2f;

        public static ParticleManager Instance;

        void Awake()
        {
            Instance = this;
        }

        public GameObject PlayEffect(ParticleType type, Vector3 position, Transform parent = null, float scale = 1f)
        {
            return PlayEffect(type, position, Quaternion.identity, parent, false, scale);
        }

        /// <summary>
        /// Makes the effect at the world position and rotation, under parent when given.
        /// </summary>
        public GameObject PlayEffect(ParticleType type, Vector3 position, Quaternion rotation, Transform parent = null, bool worldPositionStays = false, float scale = 1f)
        {
            ParticleObject particle = System.Array.Find(ZendaRaData.Instance.particleObjectArray, p => p.particleType == type);
            GameObject effect = Instantiate(Resources.Load<GameObject>(particle.path));
            if (parent != null)
            {
                effect.transform.SetParent(parent, worldPositionStays);
            }
            effect.transform.position = position;
            effect.transform.rotation = rotation;
            effect.transform.localScale = Vector3.one * scale;
            if (!particle.notDestroy)
            {
                Destroy(effect, EffectLifeTime);
            }
            return effect;
        }

        /// <summary>
        /// Shows the coins won as a floating "+gold" over the world position.
        /// </summary>
        public void PlayCoinBurst(int gold, Vector3 position)
        {
            FloatText.getInstance().Add("+" + gold, position);
        }
    }
}
