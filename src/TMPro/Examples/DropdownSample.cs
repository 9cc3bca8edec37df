/*
 * TextMeshPro sample that, on a button click, writes both dropdowns' selected indices, or an error
 * when the placeholder dropdown's value is below zero.
 */
using UnityEngine;
using TMPro;

namespace TMPro.Examples
{
	public class DropdownSample : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI text;
		[SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
		[SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

		public void OnButtonClick()
		{
			text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:\n" + dropdownWithoutPlaceholder.value.ToString () + " - " + dropdownWithPlaceholder.value.ToString () : "Error: Please make a selection";
		}
	}
}
