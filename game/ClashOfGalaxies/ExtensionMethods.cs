using TMPro;
using UnityEngine;

namespace ClashOfGalaxies
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Turns the object about Z so that its right (X) axis points at the target.
        /// </summary>
        public static void LookAt2D(this Transform transform, Vector3 target)
        {
            Vector3 direction = target - transform.position;
            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }

        public static void LookAt2D(this Transform transform, Transform target)
        {
            transform.LookAt2D(target.position);
        }

        public static void SetLocalScale(this Transform transform, float x, float y, float z)
        {
            transform.localScale = new Vector3(x, y, z);
        }

        public static Color GetColorWithAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }

        /// <summary>
        /// Counts the shown number from one value to the other over the duration, in real time.
        /// </summary>
        public static LTDescr DOTextInt(this TextMeshProUGUI text, int from, int to, float duration)
        {
            text.text = from.ToString();
            return LeanTween.value(text.gameObject, from, to, duration)
                .setIgnoreTimeScale(true)
                .setOnUpdate((float value) =>
                {
                    text.text = Mathf.RoundToInt(value).ToString();
                });
        }
    }
}
