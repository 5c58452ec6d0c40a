/*
 * Places this object beside a UI Text and keeps it there as the text's width changes. Start caches
 * the text's RectTransform and its starting position. SetIcon runs again on enable, from the
 * context menu, and in FixedUpdate whenever the preferred width changes. It sets this object's
 * pivot to the edge facing the text and puts it at the text edge plus spacing, based on side and
 * the text's horizontal alignment. moveTextToCenter also shifts the text by half this object's
 * width.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Default.Utils
{
    public class FollowText : MonoBehaviour
    {
        public enum Side
        {
            Right,
            Left
        }

        public Side side;
        public bool moveTextToCenter = false;
        [SerializeField] private Text text;
        public int spacing = 5;
        private RectTransform textRT;
        private RectTransform RT;
        private Image image;
        private float m_TextWidth;
        /// <summary>
        /// The text position from the first setup; the moveTextToCenter shifts start from it, so
        /// repeated SetIcon calls do not add up.
        /// </summary>
        private Vector2 m_TextAnchoredPostion;

        private void Start()
        {
            // Once SetIcon has run from OnEnable, the text may be shifted already: keep the original.
            if (text != null && textRT == null)
            {
                textRT = text.GetComponent<RectTransform>();
                m_TextAnchoredPostion = textRT.anchoredPosition;
                RT = GetComponent<RectTransform>();
                SetIcon();
            }
        }

        private void FixedUpdate()
        {
            // Polls the preferred width, so a change of content moves the object on the next fixed
            // step.
            if (text != null && m_TextWidth != text.preferredWidth)
            {
                SetIcon();
            }
        }
        
        void OnEnable()
        {
            SetIcon();
        }

        [ContextMenu("Update Icon Position")]
        public void SetIcon()
        {
            // OnEnable runs before Start, so the first SetIcon call sets things up through Start.
            if (textRT == null)
                Start();
            if (textRT == null || textRT.rect.width == 0)
                return;//return if TEXT is empty or not initilized

            m_TextWidth = text.preferredWidth;
            // On the right side, only centred and left alignments move the object; with other
            // alignments its x stays as it was.
            if (side == Side.Right)
            {
                if (moveTextToCenter)
                {
                    textRT.anchoredPosition = new Vector2(m_TextAnchoredPostion.x - RT.sizeDelta.x / 2, m_TextAnchoredPostion.y);
                }
                // Pivot 0 puts this object's left edge at the computed x, to the right of the
                // text.
                RT.pivot = new Vector2(0, RT.pivot.y);
                if (text.alignment == TextAnchor.MiddleCenter || text.alignment == TextAnchor.LowerCenter || text.alignment == TextAnchor.UpperCenter)
                {
                    // For centred text the right edge sits at half the preferred width from the
                    // text centre, which is width * (0.5 - pivot) from the text x. E.g. a width-200
                    // rect with pivot 0.5, text width 80 and spacing 5 gives 0 + 40 + 5 = 45 plus
                    // the text x.
                    RT.anchoredPosition = new Vector2(textRT.rect.width * (0.5f - textRT.pivot.x) + m_TextWidth / 2 + spacing +
                                                      textRT.anchoredPosition.x, RT.anchoredPosition.y);
                }
                // For example, text x 10, text width 80 and spacing 5 put the left edge at 95.
                if (text.alignment == TextAnchor.MiddleLeft || text.alignment == TextAnchor.LowerLeft || text.alignment == TextAnchor.UpperLeft)
                {
                    RT.anchoredPosition = new Vector2(m_TextWidth + spacing +
                                                      textRT.anchoredPosition.x, RT.anchoredPosition.y);
                }
            }
            else if (side == Side.Left)
            {
                if (moveTextToCenter)
                {
                    textRT.anchoredPosition = new Vector2(m_TextAnchoredPostion.x + RT.sizeDelta.x / 2, m_TextAnchoredPostion.y);
                }
                // Pivot 1 puts this object's right edge at the computed x, so the object extends
                // leftwards.
                RT.pivot = new Vector2(1, RT.pivot.y);
                if (text.alignment == TextAnchor.MiddleCenter || text.alignment == TextAnchor.LowerCenter || text.alignment == TextAnchor.UpperCenter)
                {
                    RT.anchoredPosition = new Vector2(textRT.rect.width * (0.5f - textRT.pivot.x) - m_TextWidth / 2 - spacing +
                                                      textRT.anchoredPosition.x, RT.anchoredPosition.y);
                }
                if (text.alignment == TextAnchor.MiddleLeft || text.alignment == TextAnchor.LowerLeft || text.alignment == TextAnchor.UpperLeft)
                {
                    RT.anchoredPosition = new Vector2(spacing +
                                                      textRT.anchoredPosition.x, RT.anchoredPosition.y);
                }
                if (text.alignment == TextAnchor.MiddleRight || text.alignment == TextAnchor.LowerRight || text.alignment == TextAnchor.UpperRight)
                {
                    // The whole sum is negated; for example, width 80, spacing 5 and text x 10
                    // give -95.
                    RT.anchoredPosition = new Vector2(-(m_TextWidth + spacing +
                                                      textRT.anchoredPosition.x), RT.anchoredPosition.y);
                }
            }
        }
    }
}
