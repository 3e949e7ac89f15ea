/*
 * Keeps three item transforms arranged around the object this component sits on. Each frame an
 * Update stream places the middle item above or below that object and clamps it to stay inside the
 * camera view. It then publishes the item's local position through a reactive property, whose
 * subscriber places the active side items relative to it.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace ClashOfGalaxies
{
    public class ItemPositionHandler : MonoBehaviour
    {
        [SerializeField]
        private Transform middleItemTrans;
        [SerializeField]
        private Transform leftItemTrans;
        [SerializeField]
        private Transform rightItemTrans;
        private Transform playerTrans;
        [SerializeField]
        private float higherMiddleOffsetY = 1.5f;
        [SerializeField]
        private float lowerMiddleOffsetY = 2.0f;
        [SerializeField]
        private Vector2 sideItemOffset = new Vector2(1.46f,1.05f);

        /// <summary>
        /// Largest world-x distance allowed between the middle item and the camera centre. The
        /// tighter limit applies toward a side whose item is active, leaving room for that item.
        /// </summary>
        private float maxOffsetXWithNoSideItem;
        private float maxOffsetXWithSideItem;
        private float toBoundWithNoSideItem = 0.87f;
        private float toBoundWithSideItem = 2.3f;


        private ReactiveProperty<Vector2> middleItemLocalPos { get; set; }
        private CompositeDisposable _disposables = new CompositeDisposable();

        void Awake()
        {
            playerTrans = transform;
            // orthographicSize is half the view height, so this is half the visible width.
            // Example: size 5 and aspect 0.5625 give 2.8125, making the limits 1.9425 without a
            // side item and 0.5125 with one.
            float cameraWidth = Camera.main.orthographicSize * Camera.main.aspect;
            maxOffsetXWithNoSideItem = cameraWidth - toBoundWithNoSideItem;
            maxOffsetXWithSideItem = cameraWidth - toBoundWithSideItem;

        }

        void Start()
        {
            // A UniRx ReactiveProperty only notifies when its value differs from the last one. The
            // subscriber below therefore runs on frames where the middle item's local position
            // changed.
            middleItemLocalPos = this.UpdateAsObservable()
                .Do(_ =>
                {
                    // Resets x to the parent's x each frame. Above world y 0 the item goes 1.5
                    // below the object, otherwise 2.0 above it.
                    middleItemTrans.localPosition = playerTrans.position.y > 0 ? new Vector2(0, -higherMiddleOffsetY) : new Vector2(0, lowerMiddleOffsetY);
                })
                .Do(_ =>
                {
                    // Clamps in world x against the camera centre. Example: camera at x 0, no left
                    // item, limit 1.9425; an item at x -2.5 moves to -1.9425 and keeps its y.
                    if (middleItemTrans.position.x < Camera.main.transform.position.x 
                    - (leftItemTrans.gameObject.activeInHierarchy?maxOffsetXWithSideItem:maxOffsetXWithNoSideItem))
                    {
                        middleItemTrans.position = new Vector2(Camera.main.transform.position.x 
                        - (leftItemTrans.gameObject.activeInHierarchy?maxOffsetXWithSideItem:maxOffsetXWithNoSideItem), middleItemTrans.position.y);
                    }
                    if (middleItemTrans.position.x > Camera.main.transform.position.x 
                    + (rightItemTrans.gameObject.activeInHierarchy?maxOffsetXWithSideItem:maxOffsetXWithNoSideItem))
                    {
                        middleItemTrans.position = new Vector2(Camera.main.transform.position.x 
                        + (rightItemTrans.gameObject.activeInHierarchy?maxOffsetXWithSideItem:maxOffsetXWithNoSideItem) , middleItemTrans.position.y);
                    }
                })
                .Select(_ => new Vector2(middleItemTrans.localPosition.x, middleItemTrans.localPosition.y))
                .ToReactiveProperty();
                
            middleItemLocalPos.Subscribe(pos =>
            {
                SetMiddleItemLocalPos(pos);
                
            })
            .AddTo(_disposables);
        }



        private void SetMiddleItemLocalPos(Vector2 pos)
        {
            middleItemTrans.localPosition = pos;
            SetSideItemsLocalPos();
        }
        /// <summary>
        /// With the middle item at (0, 2), the left item lands at (-1.46, 0.95) and the right item
        /// at (1.46, 0.95), whatever the sign of y. Inactive items keep their old positions.
        /// </summary>
        private void SetSideItemsLocalPos()
        {
            if (middleItemTrans.localPosition.y > 0)
            {
                if (leftItemTrans.gameObject.activeInHierarchy)
                {
                    leftItemTrans.localPosition = new Vector2(middleItemTrans.localPosition.x - sideItemOffset.x, middleItemTrans.localPosition.y - sideItemOffset.y);
                }
                if (rightItemTrans.gameObject.activeInHierarchy)
                {
                    rightItemTrans.localPosition = new Vector2(middleItemTrans.localPosition.x + sideItemOffset.x, middleItemTrans.localPosition.y - sideItemOffset.y);
                }
            }
            else
            {
                if (leftItemTrans.gameObject.activeInHierarchy)
                {
                    leftItemTrans.localPosition = new Vector2(middleItemTrans.localPosition.x - sideItemOffset.x, middleItemTrans.localPosition.y - sideItemOffset.y);
                }
                if (rightItemTrans.gameObject.activeInHierarchy)
                {
                    rightItemTrans.localPosition = new Vector2(middleItemTrans.localPosition.x + sideItemOffset.x, middleItemTrans.localPosition.y - sideItemOffset.y);
                }
            }
        }

        void OnDestroy()
        {
            _disposables.Clear();
        }

    }
}
