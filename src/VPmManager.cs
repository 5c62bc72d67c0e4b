using UnityEngine;

/// <summary>
/// ブレークポイント管理
/// Holds the breakpoint cells of one robot's program; reaching one raises the manager's
/// BreakPoint flag.
/// </summary>
public class VPmManager : MonoBehaviour {

	public int[] mBreakPosX = new int[0];
	public int[] mBreakPosY = new int[0];

	public void CheckBreakPoint( int x, int y ) {
		for ( int i = 0; i < mBreakPosX.Length && i < mBreakPosY.Length; i++ ) {
			if ( mBreakPosX[i] == x && mBreakPosY[i] == y ) {
				if ( SingletonMonoBehaviour<VsBattleManager>.Instance != null ) {
					SingletonMonoBehaviour<VsBattleManager>.Instance.SetFlag( VsBattleManager.FlagType.BreakPoint, true );
				}
				return;
			}
		}
	}
}
