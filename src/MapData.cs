/*
 * Holds one battle stage as a 15 by 27 grid of tile types, loaded from a CSV text asset, and
 * answers questions about single cells. Init takes the stage number from the saved selection,
 * where 0 means a random pick, and LoadCsvMapData copies that stage's block of rows into the grid.
 * The Is methods classify a cell's tile for different checks, and the static helpers turn a grid
 * cell into a world position. Init must run before any cell access, since the grid is created
 * there. No method checks x or y, so x must lie in 0..14 and y in 0..26.
 */
using System;
using UnityEngine;

public class MapData
{
    //================================================================
    //	public
    //================================================================
    public const int MapX = 15;
    /// <summary>
    /// MapX is the column count and MapY the row count of mapInfo. LoadCsvMapData reads exactly
    /// MapY lines of MapX values for each stage.
    /// </summary>
    public const int MapY = 27;

    public enum MapObjectType
    {
        None,					//何もない
        RoadAsphalt,			//道路(アスファルト)
        RoadDesert1,			//道路(砂漠1)
        RoadDesert2,			//道路(砂漠2)
        RoadForest,				//道路(森)
        RoadWater,				//道路(水)
        WallAsphalt,			//壁(アスファルト)
        WallDesert,				//壁(砂漠)
        WallForest,				//壁(森)
        ObstacleAsphalt,		//障害物(アスファルト)
        ObstacleDesert,			//障害物(砂漠)
        ObstacleForest,			//障害物(森)
        ObstacleTree,			//障害物(木)

        /// <summary>
        /// Tile values are read from the CSV as plain integers, so the position of each entry in
        /// this enum must match the numbers used in the file.
        /// </summary>
        Num						//オブジェクトの数
    }
    
    public enum MapType
    {
        Asphalt,				//アスファルトマップ
        Forest,					//森マップ
        Desert,					//砂漠マップ
        Cyber,					//サイバーマップ

        Num						//マップの数
    }

    //================================================================
    //	memeber
    //================================================================
    private MapObjectType[,] mapInfo;		// マップデータ格納用(2次元配列)
    /// <summary>
    /// Zero-based stage number, used to find the stage's rows in the CSV. GetMapType returns it as
    /// an int, not as a MapType.
    /// </summary>
    private int mapIndex;						// ステージの番号

    //================================================================
    //	method
    //================================================================
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // マップデータを作る
        mapInfo = new MapObjectType[MapX, MapY];
        // csvから読み込み
        int tmpVsRobotMap = SaveManager.Instance.GetVsSelectRobotMap();
        switch (tmpVsRobotMap)
        {
        case 0:
            // The int overload of Random.Range excludes its upper bound, so a random pick is 0, 1
            // or 2.
            mapIndex = UnityEngine.Random.Range(0, 3);
            break;

        default:
            // Any other saved value is treated as one-based; for example, 2 loads stage 1.
            mapIndex = tmpVsRobotMap - 1;
            break;
        }

        LoadCsvMapData(mapIndex);
    }

    /// <summary>
    /// マップの要素を設定
    /// </summary>
    /// <param name='x'>
    /// マップのX位置
    /// </param>
    /// <param name='y'>
    /// マップのY位置
    /// </param>
    /// <param name='type'>
    /// オブジェクトの種類
    /// </param>
    public void SetMapObjectType(int x, int y, MapObjectType type)
    {
        // There is no bounds check: x outside 0..14 or y outside 0..26 throws.
        mapInfo[x, y] = type;
    }

    /// <summary>
    /// マップの要素を取得
    /// </summary>
    /// <returns>
    /// マップの要素
    /// </returns>
    /// <param name='x'>
    /// マップのX位置
    /// </param>
    /// <param name='y'>
    /// マップのY位置
    /// </param>
    public MapObjectType GetMapObjectType(int x, int y)
    {
        return mapInfo[x,y];
    }

    /// <summary>
    /// マップのタイプを取得
    /// </summary>
    /// <returns>
    /// マップのタイプ
    /// </returns>
    public int GetMapType() {
        return mapIndex;
    }

    private void LoadCsvMapData(int index)
    {
        Debug.Log("マップデータ(" + mapIndex + ")の読み込み開始");

        TextAsset csvFile = Resources.Load("MapDatabase", typeof(TextAsset)) as TextAsset;
        string[] line = csvFile.text.Split('\n');

        string[] param;
        // 0行目は数値データじゃないので保留
        int fileLine = index * (MapY + 1) + 1;
        for (int y = 0; y < MapY; y++)
        {
            param = line[y + fileLine].Split(',');
            for (int x = 0; x < MapX; x++)
            {
                // Only the first MapX fields of a line are read, and extra fields are ignored. A
                // line with fewer fields throws. A number with no named tile is stored as an
                // unnamed MapObjectType value without error.
                mapInfo[x, y] = (MapObjectType)(int.Parse(param[x]));
            }
        }

        Debug.Log("マップデータ(" + mapIndex + ")の読み込み終了");
    }

    public bool IsObjectAttackWall(int x, int y)
    {
        bool retSts = false;

        // True for the three wall tiles and ObstacleTree. The asphalt, desert and forest
        // obstacles, all roads and None give false.
        switch (mapInfo[x, y])
        {
            case MapObjectType.WallAsphalt:
            case MapObjectType.WallDesert:
            case MapObjectType.WallForest:
            case MapObjectType.ObstacleTree:
                retSts = true;
                break;

            default:
                break;
        }

        return retSts;
    }

    public bool IsObjectMove(int x, int y, bool water)
    {
        bool retSts = false;		//false:移動可能、true:移動不可

        // The four dry roads give false (movable). None, every wall and every obstacle give true.
        // RoadWater gives true only when water is false.
        switch (mapInfo[x, y])
        {
            case MapObjectType.None:
                retSts = true;
                break;
            case MapObjectType.WallAsphalt:
                retSts = true;
                break;
            case MapObjectType.WallDesert:
                retSts = true;
                break;
            case MapObjectType.WallForest:
                retSts = true;
                break;
            case MapObjectType.RoadWater:
                if (false == water)
                {
					retSts = true;
				}
                break;
            case MapObjectType.ObstacleAsphalt:
                retSts = true;
                break;
            case MapObjectType.ObstacleDesert:
                retSts = true;
                break;
            case MapObjectType.ObstacleForest:
                retSts = true;
                break;
            case MapObjectType.ObstacleTree:
                retSts = true;
                break;

            default:
                break;
            }

            return retSts;
    }

    public bool IsObjectAtRb(int x, int y, bool water)
    {
        bool retSts = false;		//true = アタリ、false = ハズレ

        // Gives the same result as IsObjectMove for every tile, with true read as a hit.
        switch (mapInfo[x, y])
        {
            case MapObjectType.None:
                retSts = true;
                break;
            case MapObjectType.WallAsphalt:
                retSts = true;
                break;
            case MapObjectType.WallDesert:
                retSts = true;
                break;
            case MapObjectType.WallForest:
                retSts = true;
                break;
            case MapObjectType.RoadWater:
                if (false == water)
                {
					retSts = true;
				}
                break;
            case MapObjectType.ObstacleAsphalt:
                retSts = true;
                break;
            case MapObjectType.ObstacleDesert:
                retSts = true;
                break;
            case MapObjectType.ObstacleForest:
                retSts = true;
                break;
            case MapObjectType.ObstacleTree:
                retSts = true;
                break;

            default:
                break;
            }

            return retSts;
    }

    public bool IsObjectAtBt(int x, int y)
    {
        bool retSts = false;		//true = アタリ、false = ハズレ

        // Unlike IsObjectAtRb, the asphalt, desert and forest obstacles and RoadWater give false
        // here. Only None, the walls and ObstacleTree give true.
        switch (mapInfo[x, y])
        {
            case MapObjectType.None:
                retSts = true;
                break;
            case MapObjectType.WallAsphalt:
                retSts = true;
                break;
            case MapObjectType.WallDesert:
                retSts = true;
                break;
            case MapObjectType.WallForest:
                retSts = true;
                break;
            case MapObjectType.ObstacleTree:
                retSts = true;
                break;

            default:
                break;
            }

            return retSts;
    }

    /// <summary>
    /// X座標移動の大きさを取得
    /// </summary>
    /// <returns>X座標移動の大きさ</returns>
    public static float GetMapPosXLen()
    {
        // World x distance between neighbouring columns; GetMapPos multiplies it by the column
        // number.
        return 0.195f;
    }

    /// <summary>
    /// Y座標移動の大きさを取得
    /// </summary>
    /// <returns>Y座標移動の大きさ</returns>
    public static float GetMapPosYLen()
    {
        // Negative, so higher row numbers sit lower in world y.
        return -0.0975f;
    }

    /// <summary>
    /// 指定された位置を取得
    /// </summary>
    /// <param name="posX">X位置</param>
    /// <param name="posY">Y位置</param>
    /// <returns>指定位置</returns>
    public static Vector3 GetMapPos(int posX, int posY)
    {
        // X 
        // 左端      -1.4
        // 右端       1.359
        // Y 
        // 下端      -0.91    
        // 初期位置   0.7215
        // 上端       0.91
        // 初期位置
        float retX = -1.359f + posX * MapData.GetMapPosXLen();
        // Example: cell (2, 4) gives x = -1.359 + 2 * 0.195 = -0.969 and y = 0.7215 + 4 * -0.0975
        // = 0.3315.
        float retY = 0.7215f + posY * MapData.GetMapPosYLen();
        // キャラクターがマップタイルの奥に潜り込んで表示されるのを防止
        // 更新前の配置タイルと現在のタイルが重なっている部分(更新前の配置タイルのピボットからそれぞれ0.1, -0.01ずらした部分)では 更新前 > 現在
        // 上記以外のタイルでは更新前 < 現在　となっていたため、キャラクター移動用タイルの奥へのめり込みを防止
        float retZ = -3 - posX * 0.0001f - posY * 0.01f;

        // For cell (2, 4), z = -3 - 0.0002 - 0.04 = -3.0402. The row term is 100 times the column
        // term, and 14 columns add at most 0.0014, less than one row's 0.01. So z is ordered by
        // row first and by column only within a row.
        return new Vector3(retX, retY, retZ);
    }

}
