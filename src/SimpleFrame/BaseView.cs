using UnityEngine;

namespace SimpleFrame
{
    /// <summary>
    /// View base: registers with the ViewManager on Awake, then OnAwake; OnStart on Start; OnOpen on
    /// each open; OnClose on each close and before a destroy.
    /// </summary>
    public abstract class BaseView : MonoBehaviour
    {
        public abstract ViewName GetViewName();

        protected abstract void OnAwake();

        protected abstract void OnStart();

        protected abstract void OnOpen();

        protected abstract void OnClose();

        private void Awake()
        {
            ViewManager.Instance.Register(this);
            OnAwake();
        }

        private void Start()
        {
            OnStart();
        }

        internal void Open()
        {
            gameObject.SetActive(true);
            OnOpen();
        }

        internal void Close()
        {
            OnClose();
            gameObject.SetActive(false);
        }
    }
}
