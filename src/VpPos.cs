/*
 * Holds a cell position on a board of CommandInfo.MassNumX by MassNumY cells, together with a move
 * direction, the direction back to the previous cell, and a search state. Moves step one cell and
 * wrap to the opposite edge whenever the result falls off the board.
 */
using UnityEngine;

public class VpPos{

	/* 方向 */
	public enum Direct : int {
		None,
		Down,
		Right,
		Up,
		Left,
		
		Num
	}
	
	/* サーチ */
	public enum Search : int {
		None,
		Yes,
		No,
		
		Num
	}

	/* メンバー変数 */
	private int x;
	private int y;
	private Direct dir;
	private Direct dirOld;
	private Search search;
	

	/* インスタンス */
	public VpPos()
	{
		Init();
	}
	
	/* コピーインスタンス */
	public VpPos(VpPos pos)
	{
		// Copies all five fields, so the copy moves independently of the source.
		x = pos.GetPosX();
		y = pos.GetPosY();
		dir = pos.GetDir();
		dirOld = pos.GetDirOld();
		search = pos.GetSearch();
	}
	
	/* 初期化 */
	public void Init()
	{
		// (-1, -1) marks an unset position, which IsPosEnable rejects.
		x = -1;
		y = -1;
		dir = Direct.None;
		dirOld = dir;
		search = Search.None;
	}
	
	/* 初期化 */
	public void Init(int posX, int posY)
	{
		x = posX;
		y = posY;
		dir = Direct.None;
		dirOld = dir;
		search = Search.None;
	}

	/* サーチ初期化 */
	public void InitSaerch()
	{
		search = Search.None;
	}

	/* 座標追加Down */
	public void AddPosDown()
	{
		y++;
		
		if(IsPosEnable() == false) {
			// The check covers both axes, so on a valid board a bottom-row cell wraps to row 0;
			// from the unset (-1, -1), y becomes 0 but x stays -1.
			y = 0;
		}
	}

	/* 座標追加Up */
	public void AddPosUp()
	{
		y--;
		
		if(IsPosEnable() == false) {
			y = CommandInfo.MassNumY - 1;
		}
	}

	/* 座標追加Right */
	public void AddPosRight()
	{
		x++;
		
		if(IsPosEnable() == false) {
			x = 0;
		}
	}

	/* 座標追加Left */
	public void AddPosLeft()
	{
		x--;
		
		if(IsPosEnable() == false) {
			x = CommandInfo.MassNumX - 1;
		}
	}
	
	/* 座標追加Normal */
	public void AddPosDirect()
	{
		AddPosDirect(dir);
	}

	/* 座標追加Normal */
	public void AddPosDirect(Direct nextdir)
	{
		dir = nextdir;

		// None or Num still overwrite dir but leave the position and dirOld unchanged.
		switch(dir)
		{
		case Direct.Down:	
			AddPosDown(); 
			// dirOld records the way back, so a Down move stores Up.
			dirOld = Direct.Up;
			break;
		case Direct.Right:	
			AddPosRight();
			dirOld = Direct.Left;
			break;
		case Direct.Up:		
			AddPosUp();	
			dirOld = Direct.Down;
			break;
		case Direct.Left:	
			AddPosLeft();
			dirOld = Direct.Right;
			break;
		}

	}

	/* 有効かチェック */
	public bool IsPosEnable()
	{
		bool bRet = false;

		// Valid only when 0 <= x < MassNumX and 0 <= y < MassNumY.
		if(x >= 0 && x < CommandInfo.MassNumX &&  
		   y >= 0 && y < CommandInfo.MassNumY )
		{
			bRet = true;
		}

		return bRet;
	}

	/* 方向Set */
	public void SetDir(Direct newdir)
	{
		// Leaves dirOld untouched; only AddPosDirect updates it.
		dir = newdir;
	}
	
	/* 座標Set */
	public void SetPos(int posX, int posY)
	{
		x = posX;
		y = posY;
	}
	
	/* 方向Get */
	public Direct GetDir()
	{  
		return dir;
	}

	/* 方向Get */
	public Direct GetDirOld()
	{  
		return dirOld;
	}

	/* 座標XGet */
	public int GetPosX()
	{
		return x;
	}

	/* 座標YGet */
	public int GetPosY()
	{
		return y;
	}

	/* ﾄﾞﾗｺﾝﾎﾞの検索状態を取得 */
	public Search GetSearch()
	{
		return search;
	}

	/* ﾄﾞﾗｺﾝﾎﾞの検索状態を設定 */
	public void SetSearch(Search searchVal)
	{
		search = searchVal;
	}
}
