/*
 * Base cell for the virtual list. Refresh stores the item in Data, so overrides must call base to
 * keep it.
 */
using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.VirtualItemList
{
    public abstract class VirtualListItemView<T> : MonoBehaviour
    {
        protected T Data { get; private set; }

        public virtual void Refresh(T data)
        {
            Data = data;
        }
    }
}
