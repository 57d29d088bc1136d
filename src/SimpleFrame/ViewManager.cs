using System;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleFrame
{
    /// <summary>
    /// Opens, closes and destroys views by name. A view object is made with the view class of that
    /// name; a view placed in a scene is found through its registration.
    /// </summary>
    public class ViewManager : MonoSingleton<ViewManager>
    {
        private readonly Dictionary<ViewName, BaseView> views = new Dictionary<ViewName, BaseView>();

        public void Register(BaseView view)
        {
            views[view.GetViewName()] = view;
        }

        /// <summary>
        /// Null when the view was never made, or was destroyed (also by a scene load).
        /// </summary>
        public BaseView GetView(ViewName viewName)
        {
            BaseView view;
            return views.TryGetValue(viewName, out view) && view != null ? view : null;
        }

        public bool IsOpen(ViewName viewName)
        {
            BaseView view = GetView(viewName);
            return view != null && view.gameObject.activeSelf;
        }

        public BaseView OpenView(ViewName viewName)
        {
            BaseView view = GetView(viewName);
            if (view == null)
            {
                GameObject obj = new GameObject(viewName.ToString());
                view = (BaseView)obj.AddComponent(Type.GetType(viewName.ToString()));
            }
            view.Open();
            return view;
        }

        public void CloseView(ViewName viewName)
        {
            if (IsOpen(viewName))
            {
                GetView(viewName).Close();
            }
        }

        public void DestroyView(ViewName viewName)
        {
            BaseView view = GetView(viewName);
            if (view == null)
            {
                return;
            }
            CloseView(viewName);
            views.Remove(viewName);
            Destroy(view.gameObject);
        }
    }
}
