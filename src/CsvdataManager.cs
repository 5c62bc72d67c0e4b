/*
 * Saves and loads robot setups as CSV text, and records battles to a CSV file that can be replayed
 * frame by frame. A setup export writes a tag line "RCR", the name, a parts-and-colours line, then
 * one line per command cell, and the imports read that same layout back into SaveManager. For a
 * battle, a start method opens a writer and remembers its path, InitCsvVsRecord resets the
 * per-robot and per-ball snapshots, UpdateCsvVsRecord runs once per frame to write only what
 * changed, and CsvVsRecordEnd closes the file. Replay loads the remembered path with
 * ReadCsvVsRecordStart, then each ReadCsvVsRecordNext applies one frame's lines to the same
 * snapshots, which the getters expose. Writer and reader share mBackup, mBackupBall and
 * mBackupManager, so InitCsvVsRecord must run before either side uses them.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

public class CsvdataManager : SingletonMonoBehaviour<CsvdataManager>
{
	public const string rcrExportName = "RcrExport.csv";
	//入出力用のストリーム 録画用
	public const string rcrExportRecord = "RcrExportRecord.csv";	//旧ファイル
	/// <summary>
	/// Writer for the battle record. Either start method opens it, and it is written, flushed and
	/// closed only while isRecord is true.
	/// </summary>
	private StreamWriter mSwStream = null;
	/// <summary>
	/// Guards the start methods, so a second start during a recording keeps the open writer and
	/// path.
	/// </summary>
	private bool isRecord = false;						//録画用　録画中はtrue
	/// <summary>
	/// Both start methods set this, and a later start replaces it, so the replay reads whichever
	/// record was started last.
	/// </summary>
	private string mRecordPath;							// the file being recorded, read back for the replay


	/// <summary>
	/// One robot's state. While recording, it holds the values last written, so only changes are
	/// written. During replay, it holds the values rebuilt from the lines read so far.
	/// </summary>
	public struct BackupRecord
	{
		public Vector3 mPos;
		public Vector3 mPosParts0;
		public Vector3 mPosParts1;
		public Vector3 mPosParts2;
		public Vector3 mPosParts3;
		public int mDir;
		public int mAction;
		public float mEnergy;
		public float mDamage;
		public float mFirePoint;
		public int mVpPosX;
		public int mVpPosY;
		public int mTime;
		public int mMapPosX;
		public int mMapPosY;
		public bool mHit;
		public bool mWallHit;
		public bool mAnimWalk;
		public bool mAnimDash;
		public bool mAnimBack;
		public int  mAnimDirection;
		public bool mFly;

		/// <summary>
		/// Every field goes to zero or false except the two mVpPos values, which start at -1.
		/// Writer and reader both begin from these values, so a field the first frame leaves out is
		/// read back as this default.
		/// </summary>
		public void Init()
		{
			mPos		= new Vector3();
			mPosParts0	= new Vector3();
			mPosParts1	= new Vector3();
			mPosParts2	= new Vector3();
			mPosParts3	= new Vector3();
			mDir		= 0;
			mAction		= 0;
			mEnergy		= 0.0f;
			mDamage	= 0.0f;
			mFirePoint	= 0.0f;
			// Example: a routine position of (0,0) differs from (-1,-1), so the first recorded
			// frame writes a vppos line. A map position of (0,0) equals the default and writes no
			// mappos line.
			mVpPosX		= -1;
			mVpPosY		= -1;
			mTime		= 0;
			mMapPosX	= 0;
			mMapPosY	= 0;
			mHit		= false;
			mWallHit	= false;
			mAnimWalk	= false;
			mAnimDash	= false;
			mAnimBack	= false;
			mAnimDirection = 0;
			mFly = false;
		}
	}
	/// <summary>
	/// State of one ball, keyed by ball index. mPos is the last written or read position. mIsHit is
	/// set only by the reader.
	/// </summary>
	public struct BackupBall
	{
		public Vector3 mPos;
		public bool mIsHit;

		public void Init()
		{
			mPos		= new Vector3();
			mIsHit	= false;
		}

	}

	/// <summary>
	/// Holds the frame number from the last Frame line and the last seq value. The recorder
	/// compares only mSeq.
	/// </summary>
	public struct BackupManager
	{
		public int mTime;
		public int mSeq;

		public void Init()
		{
			mTime = 0;
			mSeq = 0;
		}
	}
	/// <summary>
	/// Two robot slots, keyed by each robot's GetArrayIndex.
	/// </summary>
	private BackupRecord[] mBackup = null;
	/// <summary>
	/// Grows to the highest ball index seen plus one.
	/// </summary>
	private List<BackupBall> mBackupBall = null;
	private BackupManager mBackupManager;


	/// <summary>
	/// Whole replay text, kept after loading.
	/// </summary>
	private string mReadCsv = null;
	/// <summary>
	/// Line count, less a trailing empty line.
	/// </summary>
	private int mReadYMax = 0;
	private int mReadXMax = 0;
	/// <summary>
	/// Next line to parse. It is kept between calls, so each frame read resumes where the previous
	/// one stopped.
	/// </summary>
	private int mReadIndex = 0;
	private string[] mLineArray = null;

	private bool isReadRecord = false;
	//CSV書き出し
	public void CsvExport(int robotIndex, string path,string name)
	{

		// Create makes or truncates the file at path + name with no separator added, so path must
		// end with one. Lines written: the tag, the name with a trailing comma, eight values (leg,
		// body, two weapon indexes, then the four colours), then one line per command cell.
		FileInfo tCsvFile = new FileInfo( path + name);
		StreamWriter tStreamWriter = new StreamWriter(tCsvFile.Create());

		//識別コード
		tStreamWriter.WriteLine("RCR");
		//機体名
		tStreamWriter.WriteLine(SaveManager.Instance.GetRobotName(robotIndex) + ",");
		//パーツ選択
		tStreamWriter.Write(SaveManager.Instance.GetRobotLegIndex(robotIndex) + ",");
		tStreamWriter.Write(SaveManager.Instance.GetRobotBodyIndex(robotIndex) + ",");
		tStreamWriter.Write(SaveManager.Instance.GetRobotWeapon1Index(robotIndex) + ",");
		tStreamWriter.Write(SaveManager.Instance.GetRobotWeapon2Index(robotIndex) + ",");
		//塗装情報
		tStreamWriter.Write(SaveManager.Instance.GetRobotLegColor(robotIndex) + ",");
		tStreamWriter.Write(SaveManager.Instance.GetRobotBodyColor(robotIndex) + ",");
		tStreamWriter.Write(SaveManager.Instance.GetRobotWeapon1Color(robotIndex) + ",");
		tStreamWriter.Write(SaveManager.Instance.GetRobotWeapon2Color(robotIndex) + ",");
		// Each value carries a trailing comma, so this line splits into nine fields with the last
		// one empty. The import reads only the first eight.
		tStreamWriter.WriteLine("");

		//プログラミングセット
		for(int i=0;i<CommandInfo.MassNumX;i++)
		{
			// The Y index varies fastest, giving MassNumX × MassNumY lines of type,sub1,sub2. The
			// import recovers i and j from the line number using this same order.
			for(int j=0;j<CommandInfo.MassNumY;j++)
			{
				//Type	
				tStreamWriter.Write(SaveManager.Instance.GetCmdType(robotIndex,i,j) + ",");
				//Sub1	
				tStreamWriter.Write(SaveManager.Instance.GetCmdSub1(robotIndex,i,j) + ",");
				//Sub2	
				tStreamWriter.Write(SaveManager.Instance.GetCmdSub2(robotIndex,i,j) + ",");
				tStreamWriter.WriteLine("");
			}
		}

		tStreamWriter.Flush();
		tStreamWriter.Close();

	}


	//CSVファイルの取り込み
	public void CsvImport(int robotIndex,string path,string name)
	{
		// Joins path and name without adding a separator.
		CsvImport(robotIndex,path + name);
	}

	//CSVファイルの取り込み
	public void CsvImport(int robotIndex, string pathall)
	{
		//=============================================================
		FileInfo tCsvFile00 = new FileInfo(pathall);
		// The whole file is read at once, and the reader is closed before any parsing.
		StreamReader tStreamReader00 = new StreamReader(tCsvFile00.OpenRead());

		string csvString = tStreamReader00.ReadToEnd();
		tStreamReader00.Close();

		// Splitting on '\n' alone leaves a carriage return at the end of each line of a file saved
		// with Windows line endings. On the tag line, Trim removes it. The other lines end in a
		// comma, so it falls into a field that is not read.
		string[] line = csvString.Split( new char[]{'\n'});

		int y;
		int max_y = line.Length;
		// A file ending with a newline gives an empty last element, which is dropped so it is not
		// parsed as a command line.
		if(line[line.Length - 1].Trim() == string.Empty)
		{
			max_y--;
		}
		string[] line0	= line[0].Split(new char[]{','});
		int max_x		= line0.Length;
		if(line0[line0.Length - 1].Trim() == string.Empty)
		{
			max_x--;
		}

		// Robot count before the import. The new robot is registered at this position in the list.
		int robot_num = SaveManager.Instance.GetRobotNum();

		for(y=0;y<max_y;y++)
		{
			//改行ごとの行を作る
			line0	= line[y].Split(new char[]{','});
			switch(y)
			{
			case 0:	//最初はタグ確認
				Debug.Log("LOG " + line0[0]);
				// A file without the tag stops here, before SaveManager has been changed.
				if(line0[0].Trim().Equals("RCR") == false)
				{
					Debug.Log("Csv読み込み 不正ファイル");
					return;
				}
				Debug.Log("Csv読み込み");
				break;
			case 1:	//機体名
				// The count grows by one, and slot robot_num is mapped to robotIndex, which then
				// receives the name and data. int.Parse on the later lines throws on a non-numeric
				// field, and by then this registration has already been stored.
				SaveManager.Instance.SetRobotNum( robot_num + 1 );
				SaveManager.Instance.SetRobotIndex(robot_num,robotIndex);
				SaveManager.Instance.SetRobotName(robotIndex,line0[0]);

				break;
			case 2:	//機体情報
				SaveManager.Instance.SetRobotLegIndex(		robotIndex	,int.Parse(line0[0]));
				SaveManager.Instance.SetRobotBodyIndex(		robotIndex	,int.Parse(line0[1]));
				SaveManager.Instance.SetRobotWeapon1Index(	robotIndex	,int.Parse(line0[2]));
				SaveManager.Instance.SetRobotWeapon2Index(	robotIndex	,int.Parse(line0[3]));
				SaveManager.Instance.SetRobotLegColor(		robotIndex	,int.Parse(line0[4]));
				SaveManager.Instance.SetRobotBodyColor(		robotIndex	,int.Parse(line0[5]));
				SaveManager.Instance.SetRobotWeapon1Color(	robotIndex	,int.Parse(line0[6]));
				SaveManager.Instance.SetRobotWeapon2Color(	robotIndex	,int.Parse(line0[7]));
				break;
			default:	//レイアウト情報
				int linenum = ( y - 3 ) / CommandInfo.MassNumY;
				int linenumsub = ( y - 3 ) % CommandInfo.MassNumY;
				SaveManager.Instance.SetCmdInfo(robotIndex,linenum,linenumsub,int.Parse(line0[0]),int.Parse(line0[1]),int.Parse(line0[2]));
				break;
			}
		}
	}


	//CSVファイルの取り込み
	public void CsvImport(TextAsset fileDatabase)
	{
		//=============================================================
		string[] line = fileDatabase.text.Split( new char[]{'\n'});

		int y;
		int max_y = line.Length;
		if(line[line.Length - 1].Trim() == string.Empty)
		{
			max_y--;
		}
		string[] line0	= line[0].Split(new char[]{','});
		int max_x		= line0.Length;
		if(line0[line0.Length - 1].Trim() == string.Empty)
		{
			max_x--;
		}

		// Same layout and tag check as the file import, but the text comes from a TextAsset. The
		// data goes straight into slot robot_num, the new last slot, and no SetRobotIndex mapping
		// is made.
		int robot_num = SaveManager.Instance.GetRobotNum();
		for(y=0;y<max_y;y++)
		{
			//改行ごとの行を作る
			line0	= line[y].Split(new char[]{','});
			switch(y)
			{
			case 0:	//最初はタグ確認
				Debug.Log("LOG " + line0[0]);
				if(line0[0].Trim().Equals("RCR") == false)
				{
					Debug.Log("Csv読み込み 不正ファイル");
					return;
				}
				Debug.Log("Csv読み込み");
				break;
			case 1:	//機体名
				SaveManager.Instance.SetRobotNum( robot_num + 1 );
				SaveManager.Instance.SetRobotName(robot_num,line0[0]);

				break;
			case 2:	//機体情報
				SaveManager.Instance.SetRobotLegIndex(		robot_num	,int.Parse(line0[0]));
				SaveManager.Instance.SetRobotBodyIndex(		robot_num	,int.Parse(line0[1]));
				SaveManager.Instance.SetRobotWeapon1Index(	robot_num	,int.Parse(line0[2]));
				SaveManager.Instance.SetRobotWeapon2Index(	robot_num	,int.Parse(line0[3]));
				SaveManager.Instance.SetRobotLegColor(		robot_num	,int.Parse(line0[4]));
				SaveManager.Instance.SetRobotBodyColor(		robot_num	,int.Parse(line0[5]));
				SaveManager.Instance.SetRobotWeapon1Color(	robot_num	,int.Parse(line0[6]));
				SaveManager.Instance.SetRobotWeapon2Color(	robot_num	,int.Parse(line0[7]));
				break;
			default:	//レイアウト情報
				// Same cell mapping as in the file import.
				int linenum = ( y - 3 ) / CommandInfo.MassNumY;
				int linenumsub = ( y - 3 ) % CommandInfo.MassNumY;
				SaveManager.Instance.SetCmdInfo(robot_num,linenum,linenumsub,int.Parse(line0[0]),int.Parse(line0[1]),int.Parse(line0[2]));
				break;
			}
		}
	}


	//CSV書き出し　VSバトル
	public void CsvVsRecordStart()
	{
		// Does nothing if a record is already open, so the open writer and mRecordPath stay as
		// they are.
		if(isRecord == false)
		{
			//セーブパスの確認
			Debug.Log ("SAVE, " + Application.persistentDataPath + "/" + rcrExportRecord);
			mRecordPath = Application.persistentDataPath + "/" + rcrExportRecord;
			// Passing false for append means an existing record at this path is overwritten.
			mSwStream = new StreamWriter(mRecordPath,false);
			isRecord = true;
		}
	}

	public void CsvVsRecordStartResult(int mapIndex)
	{
		if(isRecord == false)
		{
			int robotIndex = SaveManager.Instance.GetVsSelectRobotIndex(0);
			string p1name = SaveManager.Instance.GetRobotName(robotIndex);
			robotIndex = SaveManager.Instance.GetVsSelectRobotIndex(1);
			string p2name = SaveManager.Instance.GetRobotName(robotIndex);
			// The names become part of the file name, so they must not lead out of the folder.
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				// For example, a name "A/B" becomes "A_B" here.
				p1name = p1name.Replace(c, '_');
				p2name = p2name.Replace(c, '_');
			}


			//セーブパスの確認
			string resultPath = 
                    SaveManager.Instance.GetResultPath() +
					DateTime.Now.Year.ToString("D4") + 
					DateTime.Now.Month.ToString("D2") + 
					DateTime.Now.Day.ToString("D2") + 
					DateTime.Now.Hour.ToString("D2") + 
					DateTime.Now.Minute.ToString("D2") + 
					DateTime.Now.Second.ToString("D2") + "_"+
					"RCR" +"Result_"+ 
					p1name+"_"+p2name+"_Map"+mapIndex+".csv";

			// The path is GetResultPath joined directly to a zero-padded local stamp of year,
			// month, day, hour, minute and second (fourteen digits), then _RCRResult_, both names
			// and the map index. The result folder therefore must end with a separator.
			Debug.Log ("SAVEPath : " + resultPath);

			// Remembered so that ReadCsvVsRecordStart replays this file.
			mRecordPath = resultPath;
			mSwStream = new StreamWriter( resultPath ,false);
			isRecord = true;
		}
	}

	public void CsvVsRecordEnd()
	{
		// Closes only when a record is open, so a second call does nothing.
		if(isRecord == true)
		{
			mSwStream.Flush();
			mSwStream.Close();
			isRecord = false;
		}
	}

	//データ書き込み(ロボット統括)
	public void CsvVsRecord(string data)
	{
		// While no record is open, the data is dropped without error.
		if(isRecord == true)
		{
			mSwStream.Write(data);
		}
	}

	public void CsvVsRecordLine(string data)
	{
		if(isRecord == true)
		{
			mSwStream.WriteLine(data);
		}
	}

	public void InitCsvVsRecord()
	{
		// Two robot slots. SaveRobotTag skips robots whose array index is 2 or more.
		mBackup = new BackupRecord[2];

		for(int i=0;i<mBackup.Length;i++)
		{
			mBackup[i].Init();
		}

		// Resets seq to 0, so a first frame with seq 0 writes no seq line.
		mBackupManager.Init();
		// A new empty list, which SaveBallTag grows as ball indexes appear.
		mBackupBall = new List<BackupBall>();
	}



	//==================================================
	//記録開始
	public void UpdateCsvVsRecord(
		int frame,
		int seq,
		RobotCharacter[] robotTbl,
		List<ShotBase> shotList)
	{
		// One frame is a "Frame,n" line, then only the changed fields, then a blank line. The
		// reader treats that blank line as the end of the frame. Decimals are written with '.',
		// whatever the device's locale, as ',' separates the fields.
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		// Example: a frame where seq became 3 and only robot 0 moved is written as Frame,12 then
		// seq,3 then rbpos,0,1.5,0,2, and then the blank line.
		CsvVsRecordLine("Frame," + frame);
		SaveManagerSeq(seq);
		SaveRobotTag(frame,robotTbl);
		SaveBallTag(shotList);
		CsvVsRecordLine("");
		Thread.CurrentThread.CurrentCulture = culture;
	}

	//マネージャーの保存
	void SaveManagerSeq(int seq)
	{
		// Written only when seq changes. The stored value is updated either way.
		if(mBackupManager.mSeq != seq)
		{
			CsvVsRecordLine("seq," + seq);
		}
		mBackupManager.mSeq = seq;
	}


	//RobotCharactersの保存
	void SaveRobotTag(
		int frame,
		RobotCharacter[] robotTbl)
	{
		// Robots are keyed by GetArrayIndex, not by their order in robotTbl.
		foreach(RobotCharacter chara in robotTbl)
		{
			int index = chara.GetArrayIndex();
			// Robots with an index beyond the two slots are not recorded.
			if(index < mBackup.Length)
			{

				// Floats are compared exactly, so any change, however small, writes a line.
				// Position lines end in a comma, so the reader sees six fields and uses the middle
				// three.
				if(	mBackup[index].mPos.x != chara.transform.localPosition.x 	||
					mBackup[index].mPos.y != chara.transform.localPosition.y	||
				   	mBackup[index].mPos.z != chara.transform.localPosition.z)
				{
					CsvVsRecordLine("rbpos," 	+ index + ","
					                   	+ chara.transform.localPosition.x + ","
					                   	+ chara.transform.localPosition.y + ","
					                   	+ chara.transform.localPosition.z + ","
					                   	);
				}

				// robotParts must hold at least four entries. Their positions use the tags p0pos
				// to p3pos.
				if(	mBackup[index].mPosParts0.x != chara.robotParts[0].transform.localPosition.x 	||
					mBackup[index].mPosParts0.y != chara.robotParts[0].transform.localPosition.y	||
				   	mBackup[index].mPosParts0.z != chara.robotParts[0].transform.localPosition.z)
				{
					CsvVsRecordLine("p0pos," 	+ index + ","
					              	+ chara.robotParts[0].transform.localPosition.x + ","
					              	+ chara.robotParts[0].transform.localPosition.y + ","
					              	+ chara.robotParts[0].transform.localPosition.z + ","
					              	);
				}

				if(	mBackup[index].mPosParts1.x != chara.robotParts[1].transform.localPosition.x 	||
					mBackup[index].mPosParts1.y != chara.robotParts[1].transform.localPosition.y	||
				   	mBackup[index].mPosParts1.z != chara.robotParts[1].transform.localPosition.z)
				{
					CsvVsRecordLine("p1pos," 	+ index + ","
					                	+ chara.robotParts[1].transform.localPosition.x + ","
					                	+ chara.robotParts[1].transform.localPosition.y + ","
					                	+ chara.robotParts[1].transform.localPosition.z + ","
					                	);
				}

				if(	mBackup[index].mPosParts2.x != chara.robotParts[2].transform.localPosition.x 	||
					mBackup[index].mPosParts2.y != chara.robotParts[2].transform.localPosition.y	||
				   	mBackup[index].mPosParts2.z != chara.robotParts[2].transform.localPosition.z)
				{
					CsvVsRecordLine("p2pos," 	+ index + ","
					                   	+ chara.robotParts[2].transform.localPosition.x + ","
					                   	+ chara.robotParts[2].transform.localPosition.y + ","
					                   	+ chara.robotParts[2].transform.localPosition.z + ","
					                   	);
				}

				if(	mBackup[index].mPosParts3.x != chara.robotParts[3].transform.localPosition.x 	||
					mBackup[index].mPosParts3.y != chara.robotParts[3].transform.localPosition.y	||
				   	mBackup[index].mPosParts3.z != chara.robotParts[3].transform.localPosition.z)
				{
					CsvVsRecordLine("p3pos," 	+ index + ","
					                	+ chara.robotParts[3].transform.localPosition.x + ","
					                	+ chara.robotParts[3].transform.localPosition.y + ","
					                	+ chara.robotParts[3].transform.localPosition.z + ","
					                	);
				}

				if(mBackup[index].mAnimWalk != chara.GetAnimationWalk())
				{
					// Booleans are written as True or False, which bool.Parse reads back.
					CsvVsRecordLine("animWalk,"	+ index + ","
					                	+ chara.GetAnimationWalk()		);
				}
				if(mBackup[index].mAnimDash != chara.GetAnimationDash())
				{
					CsvVsRecordLine("animDash," + index + ","
					                	+ chara.GetAnimationDash()		);
				}
				if(mBackup[index].mAnimBack != chara.GetAnimationBack())
				{
					CsvVsRecordLine("animBack," + index + ","
					                	+ chara.GetAnimationBack()		);
				}

				//マップ上の位置
				if(mBackup[index].mMapPosX != chara.GetRobotData().posX ||
				   mBackup[index].mMapPosY != chara.GetRobotData().posY )
				{
					// One line is written when either coordinate changes. It has no trailing
					// comma.
					CsvVsRecordLine("mappos,"	+ index + ","
					                + chara.GetRobotData().posX
					                + ","
					                + chara.GetRobotData().posY	);
				}

				if(mBackup[index].mDir != chara.GetRobotData().animDir)
				{
					CsvVsRecordLine("dir,"		+ index + ","
					                	+ chara.GetRobotData().animDir	);
				}

				if(mBackup[index].mEnergy != chara.GetRobotData().Energy )
				{
					CsvVsRecordLine("energy,"	+ index + ","
					                	+ chara.GetRobotData().Energy	);
				}

				if(mBackup[index].mDamage != chara.GetRobotData().HitPoint)
				{
					// HitPoint is recorded under the tag damage and kept in mDamage.
					CsvVsRecordLine("damage,"	+ index + ","
					                + chara.GetRobotData().HitPoint	);
				}

				if(mBackup[index].mFirePoint != chara.GetRobotData().FirePoint)
				{
					CsvVsRecordLine("firePoint,"+ index + ","
					                + chara.GetRobotData().FirePoint		);
				}

				if(mBackup[index].mHit != chara.robotActionData.isAttackHit)
				{
					CsvVsRecordLine("hit,"		+ index + ","
					                + chara.robotActionData.isAttackHit		);
				}

				if(mBackup[index].mWallHit != chara.robotActionData.isAttackWallHit)
				{
					CsvVsRecordLine("wallhit,"	+ index + ","
					                + chara.robotActionData.isAttackWallHit	);
				}


				if(mBackup[index].mVpPosX != chara.GetRoutinePosX() ||
				   mBackup[index].mVpPosY != chara.GetRoutinePosY() )
				{
					CsvVsRecordLine("vppos,"	+ index + ","
					                	+ chara.GetRoutinePosX()
					                	+ ","
					                	+ chara.GetRoutinePosY()	);
				}

				int action = (int)chara.GetAction();
				if(mBackup[index].mAction != action	)
				{
					// The action is written as its integer value.
					CsvVsRecordLine("action,"	+ index + ","
					                + action	);
				}

				if(mBackup[index].mFly != chara.IsFly())
				{

					// A fly change is also logged to the console with the frame number.
					Debug.Log (
						"["+frame+"]fly" + 
						" index:" + index + 
						" b:" + mBackup[index].mFly + 
						" f:" + chara.IsFly()
					);
					CsvVsRecordLine("fly,"	+ index + ","
					                + chara.IsFly()	);
				}
				
				// After the checks, every compared field is copied, so the next frame is compared
				// against this frame's values.
				mBackup[index].mPos.Set(chara.transform.localPosition.x,chara.transform.localPosition.y,chara.transform.localPosition.z);
				mBackup[index].mPosParts0.Set(chara.robotParts[0].transform.localPosition.x,chara.robotParts[0].transform.localPosition.y,chara.robotParts[0].transform.localPosition.z);
				mBackup[index].mPosParts1.Set(chara.robotParts[1].transform.localPosition.x,chara.robotParts[1].transform.localPosition.y,chara.robotParts[1].transform.localPosition.z);
				mBackup[index].mPosParts2.Set(chara.robotParts[2].transform.localPosition.x,chara.robotParts[2].transform.localPosition.y,chara.robotParts[2].transform.localPosition.z);
				mBackup[index].mPosParts3.Set(chara.robotParts[3].transform.localPosition.x,chara.robotParts[3].transform.localPosition.y,chara.robotParts[3].transform.localPosition.z);
				mBackup[index].mAnimWalk = chara.GetAnimationWalk();
				mBackup[index].mAnimDash = chara.GetAnimationDash();
				mBackup[index].mAnimBack = chara.GetAnimationBack();
				mBackup[index].mAnimDirection = chara.GetAnimationDirection();
				mBackup[index].mDir = chara.GetRobotData().animDir;
				mBackup[index].mEnergy = chara.GetRobotData().Energy;
				mBackup[index].mDamage = chara.GetRobotData().HitPoint;
				mBackup[index].mFirePoint = chara.GetRobotData().FirePoint;
				mBackup[index].mVpPosX = chara.GetRoutinePosX();
				mBackup[index].mVpPosY = chara.GetRoutinePosY();
				mBackup[index].mAction = action;
				mBackup[index].mMapPosX = chara.GetRobotData().posX;
				mBackup[index].mMapPosY = chara.GetRobotData().posY;
				mBackup[index].mHit	= chara.robotActionData.isAttackHit;
				mBackup[index].mWallHit	= chara.robotActionData.isAttackWallHit;
				mBackup[index].mFly = chara.IsFly();

			}
		}
	}

	void SaveBallTag(List<ShotBase> shotList)
	{
		foreach(ShotBase shot in shotList)
		{
			// Null entries in the shot list are skipped.
			if(shot == null ) continue;
			int ballindex = shot.GetBallIndex();
			// Example: with three entries and ball index 5, size is 6, so entries 3, 4 and 5 are
			// added with Init values. A new ball's first position is therefore compared against
			// the origin.
			int size = ballindex + 1;
			if(size > mBackupBall.Count)
			{
				for(int i = mBackupBall.Count; i< size ; i++)
				{
					BackupBall backup = new BackupBall();
					backup.Init();
					mBackupBall.Add(backup);

				}
			}

			if(		mBackupBall[ballindex].mPos.x != shot.transform.localPosition.x ||
					mBackupBall[ballindex].mPos.y != shot.transform.localPosition.y ||
					mBackupBall[ballindex].mPos.z != shot.transform.localPosition.z )
			{
				CsvVsRecordLine("blpos,"	+ ballindex + ","
				                + shot.transform.localPosition.x + ","
				                + shot.transform.localPosition.y + ","
				                + shot.transform.localPosition.z + ","
				                );
			}

			// The hit line is written on every frame the shot reports a hit, not only on change,
			// and nothing about it is kept in the snapshot.
			if(shot.IsAttackHit() == true)
			{
				CsvVsRecordLine("blhit," + ballindex + ",");
			}

			// BackupBall is a struct, so the list indexer returns a copy. It is changed in a local
			// and stored back; changing it in place would alter only a copy.
			BackupBall backup2 = mBackupBall[ballindex];
			backup2.mPos.Set(   shot.transform.localPosition.x,
				shot.transform.localPosition.y,
				shot.transform.localPosition.z);
			mBackupBall[ballindex] = backup2;

		}
	}



	//==================================================
	//記録読み込み開始
	public void ReadCsvVsRecordStart()
	{
		//CSV読み込み
		if(isReadRecord == false)
		{
			// isReadRecord is set before loading and is not cleared in this class, so only the
			// first call reads the file.
			isReadRecord = true; 
			// mRecordPath must already have been set by CsvVsRecordStart or
			// CsvVsRecordStartResult.
			FileInfo tCsvFile = new FileInfo(mRecordPath);
			StreamReader tStreamReader = new StreamReader(tCsvFile.OpenRead());
			
			mReadCsv = tStreamReader.ReadToEnd();
			tStreamReader.Close();
				
			mLineArray = mReadCsv.Split( new char[]{'\n'});
			
			mReadYMax = mLineArray.Length;
			// Drops the empty element left by the file's final newline.
			if(mLineArray[mLineArray.Length - 1].Trim() == string.Empty)
			{
				mReadYMax--;
			}
			string[] line0	= mLineArray[0].Split(new char[]{','});
			mReadXMax		= line0.Length;
			if(line0[line0.Length - 1].Trim() == string.Empty)
			{
				mReadXMax--;
			}
			
			//初期化
			for(int i=0;i<mBackup.Length;i++)
			{
				// The record holds only changes, so the robot snapshots restart from the same Init
				// values the writer began with. InitCsvVsRecord must have created the array. Only
				// the robot snapshots are reset here.
				mBackup[i].Init();
			}

			mReadIndex = 0;
		}
	}
	//記録読み込み続き
	public void ReadCsvVsRecordNext()
	{
		if(isReadRecord == true)
		{
			// Applies lines from mReadIndex until a line whose first field is not a known tag,
			// normally the blank line after each frame.
			bool isFrameEnd = false;
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			// At the end of the data, the loop stops by count, and later calls change nothing.
			while(mReadIndex < mReadYMax && isFrameEnd == false)
			{
				// With Windows line endings, the blank separator is a lone carriage return, which
				// still reaches default. A carriage return after a last number or boolean is
				// accepted, because int.Parse, float.Parse and bool.Parse allow surrounding
				// whitespace.
				string[] index = mLineArray[mReadIndex].Split(new char[]{','});
				switch(index[0])
				{
				case "Frame":
				{
					// The frame number written by UpdateCsvVsRecord.
					mBackupManager.mTime = int.Parse(index[1]);
				}
				break;
				case "seq":
				{
					mBackupManager.mSeq = int.Parse(index[1]);
				}
				break;
				case "dir":
				{
					int robotindex		= int.Parse(index[1]);
					// The robot index must be 0 or 1 to fit the two snapshot slots.
					mBackup[robotindex].mDir 			= int.Parse(index[2]);
				}
				break;
				case "energy":
				{
					int robotindex		= int.Parse(index[1]);
					mBackup[robotindex].mEnergy 		= float.Parse(index[2]);
				}
				break;
				case "damage":
				{
					int robotindex		= int.Parse(index[1]);
					mBackup[robotindex].mDamage 		= float.Parse(index[2]);
				}
				break;
				case "firePoint":
				{
					int robotindex		= int.Parse(index[1]);
					mBackup[robotindex].mFirePoint 		= float.Parse(index[2]);
				}
				break;
				case "hit":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mHit 		= bool.Parse(index[2]);
					}
					break;
				case "wallhit":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mWallHit 		= bool.Parse(index[2]);
					}
					break;

				case "rbpos":
					{
						int robotindex		= int.Parse(index[1]);
						// The sixth field, left empty by the trailing comma, is ignored.
						mBackup[robotindex].mPos.Set( 	float.Parse(index[2]),
						                              	float.Parse(index[3]),
						                              	float.Parse(index[4]));
					}
					break;
					
				case "p0pos":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mPosParts0.Set( float.Parse(index[2]),
						                                   	float.Parse(index[3]),
						                                   	float.Parse(index[4]));
					}
					break;
					
				case "p1pos":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mPosParts1.Set( float.Parse(index[2]),
						                                   	float.Parse(index[3]),
						                                   	float.Parse(index[4]));
					}
					break;
					
				case "p2pos":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mPosParts2.Set( float.Parse(index[2]),
						                                   	float.Parse(index[3]),
						                                   	float.Parse(index[4]));
					}
					break;
					
				case "p3pos":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mPosParts3.Set( float.Parse(index[2]),
						                                   	float.Parse(index[3]),
						                                   	float.Parse(index[4]));
					}
					break;
					
				case "animWalk":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mAnimWalk = bool.Parse(index[2]);
					}
					break;
					
				case "animDash":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mAnimDash = bool.Parse(index[2]);
					}
					break;
					
				case "animBack":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mAnimBack = bool.Parse(index[2]);
					}
					break;
					
				case "blpos":
					{
						int ballindex		= int.Parse(index[1]);
						BackupBall backup;
						// The ball must already be in mBackupBall, which only SaveBallTag grows.
						// The struct is copied out, changed and stored back.
						backup = mBackupBall[ballindex];
						backup.mPos.Set( float.Parse(index[2]),
			            float.Parse(index[3]),
			            float.Parse(index[4]));
						mBackupBall[ballindex] = backup;
					}
					break;
				case "blhit":
					{
						int ballindex		= int.Parse(index[1]);
						BackupBall backup;
						backup = mBackupBall[ballindex];
						// mIsHit is set to true here, and no recorded line sets it back.
						backup.mIsHit = true;
						mBackupBall[ballindex] = backup;
					}
					break;
				case "vppos":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mVpPosX = int.Parse(index[2]);
						mBackup[robotindex].mVpPosY = int.Parse(index[3]);
					}
					break;
				case "action":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mAction = int.Parse(index[2]);
					}
					break;
				case "mappos":
					{
						int robotindex		= int.Parse(index[1]);
						mBackup[robotindex].mMapPosX = int.Parse(index[2]);
						mBackup[robotindex].mMapPosY = int.Parse(index[3]);
						
					}	
					break;
				case "fly":
				{
					int robotindex		= int.Parse(index[1]);
					mBackup[robotindex].mFly = bool.Parse(index[2]);
					
				}	
				break;

				default:
					// Any other first field ends the frame, including an unknown tag.
					isFrameEnd = true;
					break;
	
				}
				// Also advances past the line that ended the frame, so the next call starts at the
				// next Frame line.
				mReadIndex++;
			}
			// Restores the caller's culture after parsing with '.' decimals.
			Thread.CurrentThread.CurrentCulture = culture;
		}
		
	}

	//記録取り出し ロボット
	public BackupRecord[] GetBackupRobot()
	{
		// Returns the live array, so the caller sees its values change after each
		// ReadCsvVsRecordNext.
		return mBackup;
	}

	//記録取り出し マネージャ
	public BackupManager GetBackupManager()
	{
		// BackupManager is a struct, so this returns a copy of the current frame number and seq.
		return mBackupManager;
	}

	//記録取り出し 弾
	public List<BackupBall> GetBackupBall()
	{
		// Returns the live list, updated in place by recording and replay.
		return mBackupBall;
	}


}
