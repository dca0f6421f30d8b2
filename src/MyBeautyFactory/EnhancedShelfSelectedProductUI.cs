/*
 * Displays one selected product. It shows the product sprite, a checkmark and a "current/required"
 * counter in rich-text colours, and it can play a Y-scale animation driven by an animation curve.
 */
using System.Collections;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MyBeautyFactory
{
    public class EnhancedShelfSelectedProductUI : MonoBehaviour
    {
        [SerializeField] private Image productSprite;
        [SerializeField] private GameObject checkmark;
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private Image counterBackGroundImage;
        [SerializeField] private ColourReference notEnoughResourcesColour;
        [SerializeField] private ColourReference defaultColour;

        [Header("Animation curve")]
        [HideInInspector]
        private AnimationCurve scaleY;

        private Coroutine animationCoroutine;

        public void SetProductSprite(Sprite sprite)
        {
            productSprite.sprite = sprite;
        }
        
        /// <summary>
        /// The checkmark shows for a placed product (isActive) or when current &gt;= required.
        /// With 2 held, 3 needed and not placed, "2" gets the shortage colour and "/3"
        /// the default colour.
        /// </summary>
        public void SetActiveCheckMarkAndResourceAmount(bool isActive, int current = 0, int required = 0)
        {
            // The defaults make a bare call count as enough: with isActive false, 0 >= 0 is true,
            // so the checkmark shows and the text reads "0/0".
            bool enough = isActive || current >= required;
            checkmark.SetActive(enough);
            // ToHtmlStringRGBA yields eight hex digits, and these go straight into the TextMeshPro
            // color tags.
            var hexColorCurrent = ColorUtility.ToHtmlStringRGBA(enough ? defaultColour.Value : notEnoughResourcesColour.Value);
            amountText.text = $"<color=#{hexColorCurrent}>{current}</color><color=#{ColorUtility.ToHtmlStringRGBA(defaultColour.Value)}>/{required}</color>";
        }
        
        public void SetProductOpacity(bool isActive)
        {
        }

        public void PlayAnimation(float delay = 0f)
        {
            animationCoroutine = StartCoroutine(Animation(delay));
        }

        /// <summary>
        /// Waits for the delay, then scales Y along the curve frame by frame. When scaleY is null,
        /// it returns without changing the scale.
        /// </summary>
        private IEnumerator Animation(float delay = 0f)
        {
            yield return new WaitForSeconds(delay);

            if (scaleY != null)
            {
                float passTime = 0f;
                // playTime is the curve's value at its last key's time. For example, a last key at
                // 0.5 with value 1 gives a playTime of 1, so the loop runs until passTime exceeds
                // 1.
                float playTime = scaleY.Evaluate(scaleY.keys[scaleY.keys.Length - 1].time);

                while ((passTime / playTime) <= 1f)
                {
                    // Only the Y scale is driven by the curve; the current X and Z scales are
                    // kept.
                    gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, scaleY.Evaluate(passTime), gameObject.transform.localScale.z);
                    passTime += Time.deltaTime;
                    yield return null;
                }
            }
        }
    }
}
