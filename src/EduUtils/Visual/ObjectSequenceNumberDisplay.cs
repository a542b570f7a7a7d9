using UnityEngine;

namespace EduUtils.Visual
{
	// numbers: one digit sequence per place, most significant first; child i shows digit i.
	public class ObjectSequenceNumberDisplay : MonoBehaviour
	{
		public ObjectSequence[] numbers;

		public int currentNumber { get; private set; }

		public void setNumber(int n)
		{
			currentNumber = n;
			int rest = n;
			for (int i = numbers.Length - 1; i >= 0; i--) {
				// Leading zeros are hidden, the last digit is always shown.
				bool shown = i == numbers.Length - 1 || rest > 0;
				numbers[i].gameObject.SetActive(shown);
				if (shown)
					numbers[i].setCurrentChildIndex(rest % 10);
				rest /= 10;
			}
		}
	}
}
