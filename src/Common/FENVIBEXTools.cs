using System.Collections;

namespace FENVIBEX.Common
{
	public static class FENVIBEXTools
	{
		/// <summary>
		/// Plays the tween forward from its start.
		/// </summary>
		public static void ResetPlayForward(UITweener tween)
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}

		/// <summary>
		/// Plays the tween in reverse from its end.
		/// </summary>
		public static void ResetPlayReverse(UITweener tween)
		{
			tween.tweenFactor = 1f;
			tween.PlayReverse();
		}

		/// <summary>
		/// Plays the tween in reverse from its end and yields until it has finished.
		/// </summary>
		public static IEnumerator CoroutinePlayReverse(UITweener tween)
		{
			ResetPlayReverse(tween);
			while (tween.enabled)
			{
				yield return null;
			}
		}
	}
}
