using UnityEngine;

/// <summary>
/// 戦闘の残り時間表示
/// Shows the remaining battle time (given in frames) as minutes and seconds.
/// </summary>
public class VsBattleTimer : MonoBehaviour {

	public UILabel mLabel;

	private int mSecond = -1;

	public void SetTimer( int time ) {
		// Rounded up, so the display reads 0:00 only when the time is over.
		int second = ( time + GameManager.iFPS - 1 ) / GameManager.iFPS;
		if ( second < 0 ) {
			second = 0;
		}
		if ( second == mSecond || mLabel == null ) {
			return;
		}
		mSecond = second;
		mLabel.text = ( second / GameManager.iMINUTES ) + ":" + ( second % GameManager.iMINUTES ).ToString( "D2" );
	}
}
