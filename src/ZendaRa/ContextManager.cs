namespace ZendaRa
{
    using System.Collections.Generic;

    /// <summary>
    /// The stack of open views; the top one is the active view.
    /// </summary>
    public class ContextManager : Singleton<ContextManager>
    {
        private Stack<BaseContext> contextStack = new Stack<BaseContext>();

        /// <summary>
        /// Starts a scene with an empty stack.
        /// </summary>
        public void Init()
        {
            contextStack.Clear();
        }

        /// <summary>
        /// Pauses the top view, then shows the new one and enters it.
        /// </summary>
        public void Push(BaseContext nextContext)
        {
            if (contextStack.Count > 0)
            {
                BaseContext current = contextStack.Peek();
                GetView(current).OnPause(current);
            }
            // On the stack before OnEnter, so views pushed from OnEnter sit above this one.
            contextStack.Push(nextContext);
            BaseView nextView = GetView(nextContext);
            nextView.gameObject.SetActive(true);
            nextView.Enter(nextContext);
        }

        /// <summary>
        /// Exits the top view and resumes the one below it.
        /// </summary>
        public void Pop()
        {
            if (contextStack.Count > 0)
            {
                BaseContext current = contextStack.Pop();
                GetView(current).OnExit(current);
            }
            if (contextStack.Count > 0)
            {
                BaseContext last = contextStack.Peek();
                GetView(last).OnResume(last);
            }
        }

        /// <summary>
        /// The top view's name, which is also its object's name under the UI root.
        /// </summary>
        public string PeekStackTopView()
        {
            return contextStack.Peek().ViewType.Name;
        }

        private BaseView GetView(BaseContext context)
        {
            return Singleton<UIManager>.Instance.GetSingleUI(context.ViewType).GetComponent<BaseView>();
        }
    }
}
