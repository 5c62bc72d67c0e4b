using UnityEngine;

/// <summary>
/// 戦闘マップの背景
/// Shows the background of the selected stage (0 Asphalt, 1 Forest, 2 Desert, 3 Cyber).
/// </summary>
public class VsBattleMap : MonoBehaviour {

	public GameObject[] mMap = new GameObject[0];		// one background per stage

	public void SetMapIndex( int index ) {
		for ( int i = 0; i < mMap.Length; i++ ) {
			if ( mMap[i] != null ) {
				mMap[i].SetActive( i == index );
			}
		}
	}
}
