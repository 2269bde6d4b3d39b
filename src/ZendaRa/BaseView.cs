namespace ZendaRa
{
    using UnityEngine;

    /// <summary>
    /// A view on the UI root, driven by ContextManager: InitOnce runs once per instance, before its
    /// first OnEnter.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        private bool initialized;

        public virtual void InitOnce()
        {
        }

        public virtual void OnEnter(BaseContext context)
        {
        }

        public virtual void OnExit(BaseContext context)
        {
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }

        /// <summary>
        /// Runs InitOnce the first time, then OnEnter.
        /// </summary>
        internal void Enter(BaseContext context)
        {
            if (!initialized)
            {
                initialized = true;
                InitOnce();
            }
            OnEnter(context);
        }
    }
}
