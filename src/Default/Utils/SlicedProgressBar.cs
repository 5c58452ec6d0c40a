using UnityEngine;

namespace Default.Utils
{
    /// <summary>
    /// Progress bar drawn with a sliced image, which cannot use Image.fillAmount: the fill is sized
    /// to fillAmount (0..1) of the bar's own width.
    /// </summary>
    public class SlicedProgressBar : MonoBehaviour
    {
        [SerializeField]
        private RectTransform fill;

        private float amount;

        public float fillAmount
        {
            get { return amount; }
            set
            {
                amount = Mathf.Clamp01(value);
                fill.sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width * amount, fill.sizeDelta.y);
            }
        }
    }
}
