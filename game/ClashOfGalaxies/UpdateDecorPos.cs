using UnityEngine;

namespace ClashOfGalaxies
{
    public class UpdateDecorPos : MonoBehaviour
    {
        [SerializeField]
        Transform decor;

        [SerializeField]
        bool isUseOffset = false;
        Vector3 offset;

        // Start is called before the first frame update
        void Start()
        {
             // Decor is sent to the origin first, so offset is minus the start position; from
             // (3,1), decor then follows movement since the start.
             decor.position = Vector3.zero;
            offset = decor.position - transform.position;
        }

        // Update is called once per frame
        void LateUpdate()
        {
            if (isUseOffset)
            {
                decor.position = transform.position + offset;
            }
            else
            {
                decor.position = transform.position;
            }
        }
    }
}
