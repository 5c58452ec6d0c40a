/*
 * UI widget that shows the amount of one Param: it sets the text and icon in Start, then updates
 * the text whenever OnParamChanged fires for its own type. Money.Init has to run before Start,
 * because Start reads Money.Get.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlayerInfo
{
	public class MoneyShower : MonoBehaviour
	{
		[SerializeField]
		private Image icon;

		[SerializeField]
		private Text count;

		[SerializeField]
		private Money.Param type;

		private void Start()
		{
			PlayerInfo.Money.OnParamChanged.AddListener(Refresh);

			count.text = PlayerInfo.Money.Get(type).ToString();
			// The icon is optional; only the count text is required.
			if (icon != null)
			{
                icon.sprite = MoneyIconList.GetIcon(type);
			}
		}

		private void Refresh(Money.Param paramType, int value)
		{
			if (paramType != type)
			{
				return;
			}

			count.text = value.ToString();
		}

		/// <summary>
		/// Removes the listener so the static event keeps no reference to a destroyed widget.
		/// </summary>
		private void OnDestroy()
		{
			PlayerInfo.Money.OnParamChanged.RemoveListener(Refresh);
		}
	}
}
