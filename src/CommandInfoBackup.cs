/*
 * Keeps an undo/redo history of up to 24 grid snapshots in a fixed array, with infoIndex marking
 * the current snapshot and infoEnable marking which slots hold valid history; Init must run before
 * any other call.
 */
using UnityEngine;

public class CommandInfoBackup {
	//----------------------------
	const int BackupInfoNum = 24;
	const int BackupInfoMax = BackupInfoNum-1; //23

	private CommandInfo[] infoTbl;
	private bool[] infoEnable;
	private int infoIndex;

	public CommandInfoBackup() {
	}
	
	public void Init() {
		this.infoTbl = new CommandInfo[CommandInfoBackup.BackupInfoNum];
		this.infoEnable = new bool[CommandInfoBackup.BackupInfoNum];
		this.infoIndex = 0;
		for(int a=0; a<CommandInfoBackup.BackupInfoNum; a++) {
			this.infoTbl[a] = new CommandInfo();
			this.infoTbl[a].Init();
			this.infoEnable[a] = false;
		}
	}
	
	public int GetIndex() {
		return this.infoIndex;
	}

	public void BackupCommandInfo(CommandInfo backupCmdInfo) {
		// When the last slot is current, each snapshot moves down one slot, dropping the oldest.
		if( this.infoIndex == CommandInfoBackup.BackupInfoMax ) {
			// 最大保存数を超えたらシフトする
			for(int n=0; n<CommandInfoBackup.BackupInfoMax; n++) {
				for(int x=0; x < CommandInfo.MassNumX; x++) {
					for(int y=0; y < CommandInfo.MassNumY; y++) {
						this.infoTbl[n].CopyCmdInfo(x,y,this.infoTbl[n+1].GetCmdInfo(x,y));
					}
				}
			}
			this.infoIndex--;
		}
		
		// A freshly initialised history writes its first snapshot to slot 0 without advancing;
		// later ones advance first.
		if( this.infoEnable[this.infoIndex] ) {
			this.infoIndex++;
		}
		for(int x=0; x < CommandInfo.MassNumX; x++) {
			for(int y=0; y < CommandInfo.MassNumY; y++) {
				this.infoTbl[this.infoIndex].CopyCmdInfo(x,y,backupCmdInfo.GetCmdInfo(x,y));
			}
		}
		this.infoEnable[this.infoIndex] = true;
		// A new snapshot discards every redo slot after it.
		for(int n=this.infoIndex+1; n<CommandInfoBackup.BackupInfoNum; n++) {
			this.infoEnable[n] = false;
		}
	}

	/// <summary>
	/// Moves forward only if the next slot is valid, then copies that snapshot's commands into the
	/// target; selection and counts are not restored.
	/// </summary>
	public void Redo( CommandInfo targetCmdInfo ) {
		int nextIndex = this.infoIndex;
		
		if( this.infoEnable[nextIndex] ) {
			nextIndex++;
			if( nextIndex >= CommandInfoBackup.BackupInfoNum ) {
				nextIndex--;
			}
			if( !this.infoEnable[nextIndex] ) {
				nextIndex--;
			}
		}
		
		this.infoIndex = nextIndex;
		for(int x=0; x < CommandInfo.MassNumX; x++) {
			for(int y=0; y < CommandInfo.MassNumY; y++) {
				targetCmdInfo.CopyCmdInfo(x,y,infoTbl[this.infoIndex].GetCmdInfo(x,y));
			}
		}
	}
	
	public void Undo( CommandInfo targetCmdInfo ) {
		int nextIndex = this.infoIndex;
		if( this.infoEnable[nextIndex] ) {
			nextIndex--;
			// At slot 0 the index stays put and slot 0 is applied again.
			if( nextIndex < 0 ) {
				nextIndex++;
			}
		}
		
		this.infoIndex = nextIndex;
		for(int x=0; x < CommandInfo.MassNumX; x++) {
			for(int y=0; y < CommandInfo.MassNumY; y++) {
				targetCmdInfo.CopyCmdInfo(x,y,infoTbl[this.infoIndex].GetCmdInfo(x,y));
			}
		}
	}

	void Start () {
	}
	
	void Update () {
	}
}
