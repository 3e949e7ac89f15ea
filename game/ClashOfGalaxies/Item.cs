/*
 * Base pickup holding an ItemType that is set in the Inspector and can be read or written through
 * Type.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class Item : MonoBehaviour
    {
        [SerializeField]
        protected ItemType type;

        public ItemType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
