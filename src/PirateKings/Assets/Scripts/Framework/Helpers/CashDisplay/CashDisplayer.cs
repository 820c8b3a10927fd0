/*
 * Writes a cash amount into a TextMeshProUGUI text through a formatter built from the format type.
 * The formatter is built lazily on the first DisplayCash and kept until the format type changes.
 * When no text was assigned, the component on the same GameObject is used.
 */
using TMPro;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay
{
	/// <summary>
	/// Shows a cash amount in its text, in the format set on it.
	/// </summary>
	public class CashDisplayer : MonoBehaviour
	{
		[SerializeField] private CashFormatType _formatType = CashFormatType.Max4Digits;
		[SerializeField] private TextMeshProUGUI _text;

		private ICashFormatter _formatter;

		public long DisplayedCash { get; private set; }

		public CashFormatType CashFormatType
		{
			get { return _formatType; }
			set
			{
				_formatType = value;
				// Dropping the formatter makes the next DisplayCash build one for the new type;
				// the shown text keeps the old format until that call.
				_formatter = null;
			}
		}

		public void DisplayCash(long cash)
		{
			if (_formatter == null)
			{
				_formatter = CashFormatterFactory.CreateCashFormatter(_formatType);
			}
			if (_text == null)
			{
				_text = GetComponent<TextMeshProUGUI>();
			}

			// Recorded before the text check, so DisplayedCash holds the last amount even when
			// there is no text to write it to.
			DisplayedCash = cash;
			if (_text != null)
			{
				_text.text = _formatter.GetText(cash);
			}
		}
	}
}
