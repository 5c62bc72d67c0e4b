using UnityEngine;

/// <summary>
/// 戦闘メッセージ
/// The banners of the battle screen. Each banner is a child panel: StartMessPanel (labels Name1,
/// Name2), EndDrawMessPanel, EndWin1MessPanel and EndWin2MessPanel (label Name, objects TimeUp
/// and TapScreen), plus the NowLoading object.
/// </summary>
public class VsBattleMessage : MonoBehaviour {

	private const string StartPanel		= "StartMessPanel";
	private const string DrawPanel		= "EndDrawMessPanel";
	private const string Win1Panel		= "EndWin1MessPanel";
	private const string Win2Panel		= "EndWin2MessPanel";
	private const string NowLoading		= "NowLoading";

	private static string[] MessagePanel = { StartPanel, DrawPanel, Win1Panel, Win2Panel };

	// Hides every banner; Now Loading is left as it is.
	public void SetMessageNone() {
		for ( int i = 0; i < MessagePanel.Length; i++ ) {
			SetActive( transform, MessagePanel[i], false );
		}
	}

	public void NowLoadingActive( bool active ) {
		SetActive( transform, NowLoading, active );
	}

	public void SetMessageStart( string name1, string name2 ) {
		Transform panel = ShowPanel( StartPanel );
		SetLabel( panel, "Name1", name1 );
		SetLabel( panel, "Name2", name2 );
	}

	public void SetMessageDrawGame( bool isTimeup ) {
		ShowEndPanel( DrawPanel, string.Empty, isTimeup );
	}

	public void SetMessageWin1( string name, bool isTimeup ) {
		ShowEndPanel( Win1Panel, name, isTimeup );
	}

	public void SetMessageWin2( string name, bool isTimeup ) {
		ShowEndPanel( Win2Panel, name, isTimeup );
	}

	// Adds the "tap the screen" prompt to the end banner shown.
	public void SetMessageTapScreen( string panelName ) {
		SetActive( transform.FindChild( panelName ), "TapScreen", true );
	}

	private void ShowEndPanel( string panelName, string name, bool isTimeup ) {
		Transform panel = ShowPanel( panelName );
		SetLabel( panel, "Name", name );
		SetActive( panel, "TimeUp", isTimeup );
		SetActive( panel, "TapScreen", false );
	}

	private Transform ShowPanel( string panelName ) {
		SetMessageNone();
		SetActive( transform, panelName, true );
		return transform.FindChild( panelName );
	}

	private static void SetActive( Transform parent, string childName, bool active ) {
		if ( parent == null ) {
			return;
		}
		Transform child = parent.FindChild( childName );
		if ( child != null ) {
			child.gameObject.SetActive( active );
		}
	}

	private static void SetLabel( Transform parent, string childName, string text ) {
		if ( parent == null ) {
			return;
		}
		Transform child = parent.FindChild( childName );
		if ( child != null && child.GetComponent<UILabel>() != null ) {
			child.GetComponent<UILabel>().text = text;
		}
	}
}
