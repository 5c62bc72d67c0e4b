/*
 * Loads fixed offset tables for the robot parts, weapons and bobbing motion from the
 * RcOffsetDataBase CSV and returns single entries by index. Init creates every array and runs each
 * struct's init so its inner arrays exist. It then calls LoadRcOffsetDataFile, which maps each
 * fixed CSV row to one table entry and parses numbers under the invariant culture. The getters
 * index straight into the loaded arrays with no range checks, so Init must run first and callers
 * must keep indices within the sizes set there. The up-down getters also compute differences
 * between two stored points, and GetUpDownDashPosY looks up a height by frame.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

public class OffsetData
{
    //================================================================
    //	public
    //================================================================
    /*構造体*/
    public struct OffsetPass
    {
        /// <summary>
        /// The loader writes only xPos and yPos, so zPos keeps its default 0 in every stored entry.
        /// </summary>
        public float xPos;
        public float yPos;
        public float zPos;
    }

    public struct OffsetPassParts
    {
        public string name;
        /// <summary>
        /// Seven slots, selected by the dir argument of the getters. The array is null until init
        /// runs.
        /// </summary>
        public OffsetPass[] offset;
        public void init()
        {
            // Init calls this for every element it creates, because a default struct holds a null
            // array and the loader would throw writing into it.
            offset = new OffsetPass[7];
        }
    }
    public struct OffsetPassZ
    {
        /// <summary>
        /// Seven slots, but the loader fills only indices 0 to 5, so the last name stays null.
        /// </summary>
        public string[] name;
        public float[,] offsetZ;
        public void init()
        {
            name = new string[7];
            // Six rows, one per OffsetZ value, by seven columns, one per dir value.
            offsetZ = new float[(int)OffsetZ.Num, 7];
        }
    }
    //上下ボビング用オフセット
    public struct OffsetUpDown
    {
        /// <summary>
        /// Each array has ten slots, but the loader fills only slots 0 to 7, so slots 8 and 9 stay
        /// 0. For the dash tables only moveFrame and movePosY are loaded; their stop arrays stay
        /// zero.
        /// </summary>
        public int[] stopFrame;
        public float[] stopPosY;
        public int[] moveFrame;
        public float[] movePosY;

        public void Init()
        {
            stopFrame = new int[10];
            stopPosY = new float[10];
            moveFrame = new int[10];
            movePosY = new float[10];
        }
    }

    public enum DashType
    {
        /// <summary>
        /// Values index offsetDashUpDown and match the three dash blocks of the CSV in order.
        /// </summary>
        Start = 0,
        Move,
        End,

        Num
    }

    public enum ShotType
    {
        Cannon = 0,		//0:キャノン
        Laser,			//1:レーザー
        Rifle,			//2:ライフル
        Atomic,			//3:アトミック
        Machine,		//4:マシンガン

        Num
    }

    //================================================================
    //	private
    //================================================================
    private enum OffsetZ
    {
        /// <summary>
        /// Private, so callers of GetOffsetPassZ pass the row as a plain int. Num sets the row
        /// count of offsetZ.
        /// </summary>
        Leg = 0,
        Body,
        ROpt,
        RArm,
        LOpt,
        LArm,

        Num
    }
    //================================================================
    //	memeber
    //================================================================
    private OffsetPassZ offsetPassZ;				//各パーツのZオフセット

    /// <summary>
    /// Five leg entries and five body entries, and six entries for each weapon slot. These counts
    /// match both the CSV row blocks and the loop bounds in Init.
    /// </summary>
    private OffsetPassParts[] offsetLeg;			//足のオフセット(全部)
    private OffsetPassParts[] offsetBody;			//胴体のオフセット(全部)
    private OffsetPassParts[] offsetWeapon1;		//武装1のオフセット
    private OffsetPassParts[] offsetWeapon2;		//武装2のオフセット

    /// <summary>
    /// Five bobbing tables, one per leg index, kept apart from the three dash tables.
    /// </summary>
    private OffsetUpDown[] offsetUpDown;			//上下ボビングのオフセット(全部)
    private OffsetUpDown[] offsetDashUpDown;		//上下ボビングのオフセット(全部)

    /// <summary>
    /// Eighteen entries each, filled from CSV rows 101 to 118 and 129 to 146. No name is stored for
    /// these.
    /// </summary>
    private OffsetPassParts[] offsetShot;			//武装エフェクトのオフセット
    private OffsetPassParts[] offsetShotCollision;	//武装コリジョンのオフセット
    private float energyOutDownSpeed;				//エネルギー切れのダウン速度
    /// <summary>
    /// Two entries, read by GetOffsetFirePos after casting a VsRobotEnchantFire.FirePos value.
    /// </summary>
    private OffsetPassParts[] offsetFirePos;		//ブースターのオフセット

    //================================================================
    //	method
    //================================================================
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // offsetPassZ is a mutable field, so calling init on it changes the stored struct. The
        // array elements below are likewise initialised through the array itself; calling init on
        // a copied local would leave the stored element's arrays null.
        offsetPassZ.init();
        // A new struct array holds elements whose inner arrays are null. Each element must get
        // init before the loader writes into it.
        offsetLeg = new OffsetPassParts[5];
        offsetBody = new OffsetPassParts[5];
        offsetWeapon1 = new OffsetPassParts[6];
        offsetWeapon2 = new OffsetPassParts[6];

        offsetUpDown = new OffsetUpDown[5];
        offsetDashUpDown = new OffsetUpDown[(int)DashType.Num];

        offsetShot = new OffsetPassParts[18];

        offsetShotCollision = new OffsetPassParts[18];
        offsetFirePos = new OffsetPassParts[2];

        //各パーツ毎にメモリの確保
        for (int i = 0; i < 5; i++ )
        {
            // Leg, body and bobbing tables all have five entries, so one loop covers them.
            offsetLeg[i].init();
            offsetBody[i].init();
            offsetUpDown[i].Init();
        }
        for (int i = 0; i < 6; i++ )
        {
            offsetWeapon1[i].init();
            offsetWeapon2[i].init();
        }
        for (int i = 0; i < (int)DashType.Num; i++)
        {
            offsetDashUpDown[i].Init();
        }
        // Reset here so the value is 0 if the CSV never reaches row 96.
        energyOutDownSpeed = 0.0f;
        //武装エフェクト
        for (int i = 0; i < 18; i++)
        {
            offsetShot[i].init();
        }
        //武装コリジョン
        for (int i = 0; i < 18; i++)
        {
            offsetShotCollision[i].init();
        }
        for (int i = 0; i < 2; i++)
        {
            offsetFirePos[i].init();
        }
        //オフセットデータファイルの読み込み
        LoadRcOffsetDataFile();
    }

    /// <summary>
    /// ロボットのオフセット関係を読み込む(rc2dオフセット対応版)
    /// </summary>
    private void LoadRcOffsetDataFile()
    {
        TextAsset csvFile;
        // Requires a TextAsset named RcOffsetDataBase in a Resources folder.
        csvFile = Resources.Load("RcOffsetDataBase", typeof(TextAsset)) as TextAsset;

        string[] line = csvFile.text.Split('\n');		//行ごとに代入
        string[] pram;							//カンマごとに代入


        int fileLine = line.Length;
        // Drops the empty element that a trailing newline produces, so the loop ends at the last
        // real row.
        if (line[line.Length - 1].Trim() == string.Empty)
        {
            fileLine--;
        }
        pram = line[0].Split(',');
        int fileRow = pram.Length;
        if (pram[pram.Length - 1].Trim() == string.Empty)
        {
            fileRow--;
        }


        Debug.Log("ロボットオフセットデータ(CSV)の読み込み開始");
        // The file writes decimals with '.', whatever the device's locale.
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // Every float.Parse and int.Parse in the loop below uses this culture. The thread's
        // previous culture is saved first and restored after the loop.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        int index;
        // Only rows below fileLine are read. Rows that are missing leave their entries at the
        // zeros set up by Init.
        for (int y = 0; y < fileLine; y++)
        {
            pram = line[y].Split(',');

            // Rows are zero-based and matched by fixed position. Inserting or removing any line in
            // the CSV, including header or blank lines, shifts data into the wrong tables.
            switch (y)
            {
            //=================================================z軸=================================================
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
                // Rows 5 to 10 give offsetZ rows 0 to 5. Column 0 is the name, and columns 1 to 7
                // hold the seven dir values.
                index = y - 5;
                offsetPassZ.name[index] = pram[0];
                offsetPassZ.offsetZ[index, 0] = float.Parse(pram[1]);
                offsetPassZ.offsetZ[index, 1] = float.Parse(pram[2]);
                offsetPassZ.offsetZ[index, 2] = float.Parse(pram[3]);
                offsetPassZ.offsetZ[index, 3] = float.Parse(pram[4]);
                offsetPassZ.offsetZ[index, 4] = float.Parse(pram[5]);
                offsetPassZ.offsetZ[index, 5] = float.Parse(pram[6]);
                offsetPassZ.offsetZ[index, 6] = float.Parse(pram[7]);
                break;

            //=================================================足=================================================
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
                // Rows 15 to 19 give leg types 0 to 4. After the name, columns pair up: column
                // 2d+1 is x and column 2d+2 is y for dir d, so dir 3 comes from columns 7 and 8.
                index = y - 15;
                offsetLeg[index].name = pram[0];
                offsetLeg[index].offset[0].xPos = float.Parse(pram[1]);
                offsetLeg[index].offset[0].yPos = float.Parse(pram[2]);
                offsetLeg[index].offset[1].xPos = float.Parse(pram[3]);
                offsetLeg[index].offset[1].yPos = float.Parse(pram[4]);
                offsetLeg[index].offset[2].xPos = float.Parse(pram[5]);
                offsetLeg[index].offset[2].yPos = float.Parse(pram[6]);
                offsetLeg[index].offset[3].xPos = float.Parse(pram[7]);
                offsetLeg[index].offset[3].yPos = float.Parse(pram[8]);
                offsetLeg[index].offset[4].xPos = float.Parse(pram[9]);
                offsetLeg[index].offset[4].yPos = float.Parse(pram[10]);
                offsetLeg[index].offset[5].xPos = float.Parse(pram[11]);
                offsetLeg[index].offset[5].yPos = float.Parse(pram[12]);
                offsetLeg[index].offset[6].xPos = float.Parse(pram[13]);
                offsetLeg[index].offset[6].yPos = float.Parse(pram[14]);
                break;

            //=================================================胴体=================================================
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
                // Rows 24 to 28 give body types 0 to 4, with the same column layout as the leg
                // rows.
                index = y - 24;
                offsetBody[index].name = pram[0];
                offsetBody[index].offset[0].xPos = float.Parse(pram[1]);
                offsetBody[index].offset[0].yPos = float.Parse(pram[2]);
                offsetBody[index].offset[1].xPos = float.Parse(pram[3]);
                offsetBody[index].offset[1].yPos = float.Parse(pram[4]);
                offsetBody[index].offset[2].xPos = float.Parse(pram[5]);
                offsetBody[index].offset[2].yPos = float.Parse(pram[6]);
                offsetBody[index].offset[3].xPos = float.Parse(pram[7]);
                offsetBody[index].offset[3].yPos = float.Parse(pram[8]);
                offsetBody[index].offset[4].xPos = float.Parse(pram[9]);
                offsetBody[index].offset[4].yPos = float.Parse(pram[10]);
                offsetBody[index].offset[5].xPos = float.Parse(pram[11]);
                offsetBody[index].offset[5].yPos = float.Parse(pram[12]);
                offsetBody[index].offset[6].xPos = float.Parse(pram[13]);
                offsetBody[index].offset[6].yPos = float.Parse(pram[14]);
                break;

            //=================================================武装1=================================================
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
            case 38:
                // Rows 33 to 38 give weapon types 0 to 5, with the same column layout.
                index = y - 33;
                offsetWeapon1[index].name = pram[0];
                offsetWeapon1[index].offset[0].xPos = float.Parse(pram[1]);
                offsetWeapon1[index].offset[0].yPos = float.Parse(pram[2]);
                offsetWeapon1[index].offset[1].xPos = float.Parse(pram[3]);
                offsetWeapon1[index].offset[1].yPos = float.Parse(pram[4]);
                offsetWeapon1[index].offset[2].xPos = float.Parse(pram[5]);
                offsetWeapon1[index].offset[2].yPos = float.Parse(pram[6]);
                offsetWeapon1[index].offset[3].xPos = float.Parse(pram[7]);
                offsetWeapon1[index].offset[3].yPos = float.Parse(pram[8]);
                offsetWeapon1[index].offset[4].xPos = float.Parse(pram[9]);
                offsetWeapon1[index].offset[4].yPos = float.Parse(pram[10]);
                offsetWeapon1[index].offset[5].xPos = float.Parse(pram[11]);
                offsetWeapon1[index].offset[5].yPos = float.Parse(pram[12]);
                offsetWeapon1[index].offset[6].xPos = float.Parse(pram[13]);
                offsetWeapon1[index].offset[6].yPos = float.Parse(pram[14]);
                break;

            //=================================================武装2=================================================
            case 43:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
                // Rows 43 to 48 fill the second weapon table in the same way.
                index = y - 43;
                offsetWeapon2[index].name = pram[0];
                offsetWeapon2[index].offset[0].xPos = float.Parse(pram[1]);
                offsetWeapon2[index].offset[0].yPos = float.Parse(pram[2]);
                offsetWeapon2[index].offset[1].xPos = float.Parse(pram[3]);
                offsetWeapon2[index].offset[1].yPos = float.Parse(pram[4]);
                offsetWeapon2[index].offset[2].xPos = float.Parse(pram[5]);
                offsetWeapon2[index].offset[2].yPos = float.Parse(pram[6]);
                offsetWeapon2[index].offset[3].xPos = float.Parse(pram[7]);
                offsetWeapon2[index].offset[3].yPos = float.Parse(pram[8]);
                offsetWeapon2[index].offset[4].xPos = float.Parse(pram[9]);
                offsetWeapon2[index].offset[4].yPos = float.Parse(pram[10]);
                offsetWeapon2[index].offset[5].xPos = float.Parse(pram[11]);
                offsetWeapon2[index].offset[5].yPos = float.Parse(pram[12]);
                offsetWeapon2[index].offset[6].xPos = float.Parse(pram[13]);
                offsetWeapon2[index].offset[6].yPos = float.Parse(pram[14]);
                break;

            //=================================================上下ボビング=================================================
            //※0行目はオフセットの順番
            //1行目は上下ボビングフレーム・上下移動
            //2行目はフレーム数
            //3行目は座標変位
            case 51:
            case 58:
            case 65:
            case 72:
            case 79:
                // Bobbing blocks start at row 51 and are seven rows apart, and integer division
                // turns the row into the leg index: row 65 gives (65 - 51) / 7 = 2. Unlike the
                // part rows, these rows have no name column and read columns 0 to 7.
                index = (y - 51) / 7;
                for (int k = 0; k < 8; k++)
                {
                    offsetUpDown[index].stopFrame[k] = int.Parse(pram[k]);
                }
                break;
            case 52:
            case 59:
            case 66:
            case 73:
            case 80:
                // Row 52 + 7k holds the heights paired with leg k's stop frames; row 66 gives (66
                // - 52) / 7 = 2.
                index = (y - 52) / 7;
                for (int k = 0; k < 8; k++)
                {
                    offsetUpDown[index].stopPosY[k] = float.Parse(pram[k]);
                }
                break;
            case 54:
            case 61:
            case 68:
            case 75:
            case 82:
                // Row 54 + 7k holds the moving frames. The rows at offsets 2, 5 and 6 within each
                // block are never read.
                index = (y - 54) / 7;
                for (int k = 0; k < 8; k++)
                {
                    offsetUpDown[index].moveFrame[k] = int.Parse(pram[k]);
                }
                break;
            case 55:
            case 62:
            case 69:
            case 76:
            case 83:
                // Row 55 + 7k holds the heights paired with those moving frames; row 83 gives
                // index 4.
                index = (y - 55) / 7;
                for (int k = 0; k < 8; k++)
                {
                    offsetUpDown[index].movePosY[k] = float.Parse(pram[k]);
                }
                break;

            //=================================================ダッシュ時の上下ボビング=================================================
            //※0行目はオフセットの順番
            //1行目はフレーム数
            //2行目は座標変位
            case 86:
            case 89:
            case 92:
                // Dash blocks start at row 86 and are three rows apart, and the block number is
                // the DashType: row 89 gives (89 - 86) / 3 = 1, which is Move.
                index = (y - 86) / 3;
                for (int k = 0; k < 8; k++)
                {
                    offsetDashUpDown[index].moveFrame[k] = int.Parse(pram[k]);
                }
                break;
            case 87:
            case 90:
            case 93:
                // Heights for each dash type; row 93 gives (93 - 87) / 3 = 2, which is End.
                index = (y - 87) / 3;
                for (int k = 0; k < 8; k++)
                {
                    offsetDashUpDown[index].movePosY[k] = float.Parse(pram[k]);
                }
                break;

            //=================================================エネルギー切れ=================================================
            case 96:
                // Only column 0 of row 96 is read.
                energyOutDownSpeed = float.Parse(pram[0]);
                break;

            //=================================================武装エフェクト=================================================
            //1行目は要素No.,松B/A,松B/Bまで
            //2行目は背面Aまで
            //3行目は背面Bまで
            case 101:
            case 102:
            case 103:
            case 104:
            case 105:
            case 106:
            case 107:
            case 108:
            case 109:
            case 110:
            case 111:
            case 112:
            case 113:
            case 114:
            case 115:
            case 116:
            case 117:
            case 118:
                // Rows 101 to 118 give entries 0 to 17. Column 0 is skipped and only dir 0 to 5
                // are filled, so dir 6 stays zero.
                index = y - 101;
                offsetShot[index].offset[0].xPos = float.Parse(pram[1]);
                offsetShot[index].offset[0].yPos = float.Parse(pram[2]);
                offsetShot[index].offset[1].xPos = float.Parse(pram[3]);
                offsetShot[index].offset[1].yPos = float.Parse(pram[4]);
                offsetShot[index].offset[2].xPos = float.Parse(pram[5]);
                offsetShot[index].offset[2].yPos = float.Parse(pram[6]);
                offsetShot[index].offset[3].xPos = float.Parse(pram[7]);
                offsetShot[index].offset[3].yPos = float.Parse(pram[8]);
                offsetShot[index].offset[4].xPos = float.Parse(pram[9]);
                offsetShot[index].offset[4].yPos = float.Parse(pram[10]);
                offsetShot[index].offset[5].xPos = float.Parse(pram[11]);
                offsetShot[index].offset[5].yPos = float.Parse(pram[12]);
                break;

            //=================================================武装発射位置=================================================
            case 123:
            case 124:
                // Rows 123 and 124 give the two entries, and column 0 is kept as the name. Dir 6
                // stays zero here as well.
                index = y - 123;
                offsetFirePos[index].name = pram[0];
                offsetFirePos[index].offset[0].xPos = float.Parse(pram[1]);
                offsetFirePos[index].offset[0].yPos = float.Parse(pram[2]);
                offsetFirePos[index].offset[1].xPos = float.Parse(pram[3]);
                offsetFirePos[index].offset[1].yPos = float.Parse(pram[4]);
                offsetFirePos[index].offset[2].xPos = float.Parse(pram[5]);
                offsetFirePos[index].offset[2].yPos = float.Parse(pram[6]);
                offsetFirePos[index].offset[3].xPos = float.Parse(pram[7]);
                offsetFirePos[index].offset[3].yPos = float.Parse(pram[8]);
                offsetFirePos[index].offset[4].xPos = float.Parse(pram[9]);
                offsetFirePos[index].offset[4].yPos = float.Parse(pram[10]);
                offsetFirePos[index].offset[5].xPos = float.Parse(pram[11]);
                offsetFirePos[index].offset[5].yPos = float.Parse(pram[12]);
                break;

            //=================================================武装Collision=================================================
            //1行目は要素No.,松B/A,松B/Bまで
            //2行目は背面Aまで
            //3行目は背面Bまで
            case 129:
            case 130:
            case 131:
            case 132:
            case 133:
            case 134:
            case 135:
            case 136:
            case 137:
            case 138:
            case 139:
            case 140:
            case 141:
            case 142:
            case 143:
            case 144:
            case 145:
            case 146:
                // Rows 129 to 146 give entries 0 to 17, with the same layout as the effect rows.
                index = y - 129;
                offsetShotCollision[index].offset[0].xPos = float.Parse(pram[1]);
                offsetShotCollision[index].offset[0].yPos = float.Parse(pram[2]);
                offsetShotCollision[index].offset[1].xPos = float.Parse(pram[3]);
                offsetShotCollision[index].offset[1].yPos = float.Parse(pram[4]);
                offsetShotCollision[index].offset[2].xPos = float.Parse(pram[5]);
                offsetShotCollision[index].offset[2].yPos = float.Parse(pram[6]);
                offsetShotCollision[index].offset[3].xPos = float.Parse(pram[7]);
                offsetShotCollision[index].offset[3].yPos = float.Parse(pram[8]);
                offsetShotCollision[index].offset[4].xPos = float.Parse(pram[9]);
                offsetShotCollision[index].offset[4].yPos = float.Parse(pram[10]);
                offsetShotCollision[index].offset[5].xPos = float.Parse(pram[11]);
                offsetShotCollision[index].offset[5].yPos = float.Parse(pram[12]);
                break;
            default:
                break;
            }
        }
        // Puts back the culture saved before the loop, so parsing elsewhere on this thread follows
        // the device locale again.
        Thread.CurrentThread.CurrentCulture = culture;
        Debug.Log("ロボットオフセットデータ(CSV)の読み込み終了");
    }

    public int GetUpDownStopFrameLen(int legIndex, int startPos, int endPos)
    {
        // Returns end minus start for leg legIndex. If stopFrame holds 0, 4 and 10 in slots 0 to
        // 2, then (leg, 1, 2) gives 6 and (leg, 2, 1) gives -6. Positions 8 and 9 are valid
        // indices but always hold 0.
        return offsetUpDown[legIndex].stopFrame[endPos] - offsetUpDown[legIndex].stopFrame[startPos];
    }

    public int GetUpDownStopFrame(int legIndex, int posIndex)
    {
        return offsetUpDown[legIndex].stopFrame[posIndex];
    }

    public float GetUpDownStopPosYLen(int legIndex, int startPos, int endPos)
    {
        // Same subtraction over the stop heights, end minus start.
        return offsetUpDown[legIndex].stopPosY[endPos] - offsetUpDown[legIndex].stopPosY[startPos];
    }

    public float GetUpDownStopPosY(int legIndex, int posIndex)
    {
        return offsetUpDown[legIndex].stopPosY[posIndex];
    }

    public int GetUpDownMoveFrameLen(int legIndex, int startPos, int endPos)
    {
        // Same subtraction over the moving frames.
        return offsetUpDown[legIndex].moveFrame[endPos] - offsetUpDown[legIndex].moveFrame[startPos];
    }

    public int GetUpDownMoveFrame(int legIndex, int posIndex)
    {
        return offsetUpDown[legIndex].moveFrame[posIndex];
    }

    public float GetUpDownMovePosYLen(int legIndex, int startPos, int endPos)
    {
        // Same subtraction over the moving heights.
        return offsetUpDown[legIndex].movePosY[endPos] - offsetUpDown[legIndex].movePosY[startPos];
    }

    public float GetUpDownMovePosY(int legIndex, int posIndex)
    {
        return offsetUpDown[legIndex].movePosY[posIndex];
    }

    public float GetUpDownDashPosY(DashType type, int frame)
    {
        int index = (int)type;
        float retLen = 0.0f;

        for (int i = 0; i < 8; i++)
        {
            // Picks the first step i where moveFrame[i] <= frame < moveFrame[i + 1]. With
            // moveFrame 0, 3, 6, frame 4 matches i = 1 and returns movePosY[1]. At i = 7 the upper
            // bound is slot 8, which is never loaded and stays 0, so no non-negative frame matches
            // that step. A frame before moveFrame[0] matches nothing either.
            if(offsetDashUpDown[index].moveFrame[i] <= frame && frame < offsetDashUpDown[index].moveFrame[i + 1])
            {
                retLen = offsetDashUpDown[index].movePosY[i];
                break;
            }
        }

        // Returns 0 when no step matched.
        return retLen;
    }

    public float GetOffsetPassZ(int type, int dir)
    {
        // type is a row in OffsetZ order, 0 to 5, and dir runs 0 to 6; neither is checked.
        return offsetPassZ.offsetZ[type, dir];
    }

    public OffsetPass GetOffsetLeg(int type, int dir)
    {
        // Returns the struct by value, so changing the result leaves the table unchanged. type
        // runs 0 to 4 and dir 0 to 6.
        return offsetLeg[type].offset[dir];
    }

    public OffsetPass GetOffsetBody(int type, int dir)
    {
        return offsetBody[type].offset[dir];
    }

    public OffsetPass GetOffsetWeapon1(int type, int dir)
    {
        // type runs 0 to 5 for both weapon tables.
        return offsetWeapon1[type].offset[dir];
    }

    public OffsetPass GetOffsetWeapon2(int type, int dir)
    {
        return offsetWeapon2[type].offset[dir];
    }

    public float GetEnergyOutDownSpeed()
    {
        return energyOutDownSpeed;
    }

    public OffsetPass GetOffsetShot(int weaponIndex, int dir)
    {
        // weaponIndex runs 0 to 17; dir 6 returns zeros because the loader never fills it.
        return offsetShot[weaponIndex].offset[dir];
    }

    public OffsetPass GetOffsetShotCollision(int weaponIndex, int dir)
    {
        // Same ranges as GetOffsetShot, read from the collision table.
        return offsetShotCollision[weaponIndex].offset[dir];
    }

    public OffsetPass GetOffsetFirePos(VsRobotEnchantFire.FirePos type, int dir)
    {
        // The table has only two slots, so the cast value must be 0 or 1.
        return offsetFirePos[(int)type].offset[dir];
    }

}
