/*
 * Holds view state as objects under integer keys. Setting a key replaces its earlier value, and
 * reading a key that was never set returns null.
 */
using System;
using System.Collections.Generic;

namespace DranoNoDocView
{
    /// <summary>
    /// Binary serialization of this object also requires every stored value to be serializable.
    /// </summary>
    [Serializable]
    public class ViewState : IViewState
    {
        private Dictionary<int, object> mStateKeys;

        public ViewState()
        {
            this.mStateKeys = new Dictionary<int, object>();
        }

        public void SetValue(int key, object value)
        {
            this.mStateKeys[key] = value;
        }

        public object GetValue(int key)
        {
            object obj = null;
            this.mStateKeys.TryGetValue(key, out obj);

            return obj;
        }
    }
}
