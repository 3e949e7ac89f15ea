/*
 * Lets the player drag the ship with a touch, or with the mouse when no finger is down. Two UniRx
 * per-frame streams run only while control is enabled and the game has not ended. Each picks
 * OnTouched, OnTouchReleased or OnTouchMoved from the input phase and writes the returned position
 * to the transform. OnTouched also handles the pause button, records the offset from the ship to
 * the pointer, and broadcasts the touch-began message that PlayerItems listens for. A release
 * broadcasts touch-released. The ship's position is kept inside the camera's view.
 */
using UniRx;
using DG.Tweening;

using UnityEngine;

namespace ClashOfGalaxies
{
    public class PlayerMovement : MonoBehaviour
    {
        #region Fields
        private bool enableControl;
        private CompositeDisposable _disposables = new CompositeDisposable();
        public float speedT = 27;

        private float camToBoundX;
        private float camToBoundY;

        private Vector3 offset;
        private bool canDrag;

        [SerializeField]
        private LayerMask btnPauseLayer;
        #endregion

        #region Properties
        public bool EnableControl
        {
            set
            {
                enableControl = value;
                // A drag ends with the control, as its release may come while control is off.
                canDrag &= value;
            }
        }
        #endregion


        #region Method
        private void Start()
        {
            // This is half the width of the orthographic view. For example, size 5 at aspect
            // 0.5625 gives 2.8125 units on each side of the camera.
            camToBoundX = Camera.main.orthographicSize * Camera.main.aspect;
            camToBoundY = Camera.main.orthographicSize;

            Observable.EveryUpdate()
                .Where(_ => Input.touchCount > 0)
                .Where(_ => enableControl && !GamePlayUI.Instance.IsEndGame)
                .Select(_ =>
                {
                    // Only the first finger drives the ship.
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                    {
                        return OnTouched(touch.position);
                    }
                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        return OnTouchReleased();
                    }
                    return OnTouchMoved(touch.position);
                })
                .Subscribe(playerPos => transform.position = playerPos)
                .AddTo(_disposables);


            // This stream runs only when there are no touches, so touch and mouse never drive the
            // ship in the same frame.
            Observable.EveryUpdate()
                .Where(_ => (Input.touchCount == 0))
                .Where(_ => enableControl && !GamePlayUI.Instance.IsEndGame)
                .Select(_ =>
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        return OnTouched(Input.mousePosition);
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        return OnTouchReleased();
                    }

                    // This runs every frame, even with no button held. OnTouchMoved returns the
                    // current position unchanged unless a drag is active.
                    return OnTouchMoved(Input.mousePosition);
                })
                .Subscribe(playerPos => transform.position = playerPos)
                .AddTo(_disposables);
        }

        private Vector3 OnTouched(Vector3 inputPos)
        {
            GamePlayUI.Instance.DealWithPressButtonPause(inputPos, btnPauseLayer);
            // A second press during a drag, or any press while paused, leaves the ship where it is
            // and sends no touch-began message.
            if (canDrag || GamePlayUI.Instance.IsGamePause) return transform.position;

            canDrag = true;
            offset = Camera.main.ScreenToWorldPoint(inputPos) - this.transform.position;

            com.ootii.Messages.MessageDispatcher.SendMessage(this, EventID.PlayerInput.OnTouchBegan.ToString(), inputPos, 0f);
            return transform.position;
        }

        private Vector3 OnTouchReleased()
        {
            // A release while paused leaves canDrag set, so the drag carries on after the pause.
            if (GamePlayUI.Instance.IsGamePause) return transform.position;

            canDrag = false;
            com.ootii.Messages.MessageDispatcher.SendMessage(EventID.PlayerInput.OnTouchReleased.ToString());
            return transform.position;
        }

        private Vector3 OnTouchMoved(Vector3 inputPos)
        {
            if (!canDrag) return transform.position;

            Vector3 newPosition;

            // In Relative mode the ship keeps a fixed offset from the pointer. In the other mode
            // it also steps toward the pointer by speedT times deltaTime each frame. At 27 and
            // 1/60 s, that is 0.45 units per frame.
            if (SettingInfo.MovementMode == SettingInfo.PlayerMovementMode.Relative)
            {
                newPosition = Camera.main.ScreenToWorldPoint(inputPos) - offset;
            }
            else
            {
                // If the pointer has moved beyond the current gap, the ship moves with it and
                // keeps that gap. Otherwise the ship stays put. Either way it then steps toward
                // the pointer, so the gap shrinks over time.
                if ((Camera.main.ScreenToWorldPoint(inputPos) - transform.position).magnitude > offset.magnitude)
                {
                    newPosition = Camera.main.ScreenToWorldPoint(inputPos) - offset;
                }
                else
                {
                    newPosition = transform.position;
                }

                newPosition = Vector2.MoveTowards(newPosition, Camera.main.ScreenToWorldPoint(inputPos),
                Time.deltaTime * speedT);
            }

            newPosition = new Vector3(
            Mathf.Clamp(newPosition.x, Camera.main.transform.position.x - camToBoundX, Camera.main.transform.position.x + camToBoundX),
            Mathf.Clamp(newPosition.y, Camera.main.transform.position.y - camToBoundY, Camera.main.transform.position.y + camToBoundY),
            0);

            // The offset is measured again from the clamped position, so pressing against an edge
            // widens the gap instead of letting the ship leave the view.
            offset = Camera.main.ScreenToWorldPoint(inputPos) - newPosition;

            return newPosition;
        }

        private void OnDestroy()
        {
            // Clearing disposes both input subscriptions, so they stop writing to a destroyed
            // transform.
            _disposables.Clear();
        }
        #endregion
    }
}
