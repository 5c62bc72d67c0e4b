using System.IO;
using UnityEngine;
using Xunit;
using Type = CommandInfo.CommandType;
using Sub1 = CommandInfo.CommandSub1;
using Sub2 = CommandInfo.CommandSub2;

public class BattleTests : GameTest
{
	struct Cmd
	{
		public Type type;
		public Sub1 sub1;
		public Sub2 sub2;
		public Cmd(Type t, Sub1 s1, Sub2 s2) { type = t; sub1 = s1; sub2 = s2; }
	}

	static readonly Cmd Punch = new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2AttackUse);
	static readonly Cmd Step = new Cmd(Type.CommandTypeCmdMove, Sub1.CommandSub1MoveFwrd, Sub2.CommandSub2Move1hex);
	static readonly Cmd TurnRight = new Cmd(Type.CommandTypeCmdTurn, Sub1.CommandSub1TurnRight, Sub2.CommandSub2Turn1step);

	SaveManager save;

	SaveManager Save()
	{
		if (save == null)
		{
			GameObject go = new GameObject("SaveManager");
			go.tag = "SaveManager";
			save = go.AddComponent<SaveManager>();
		}
		return save;
	}

	// A finished robot whose program runs `opening` once, then `loop` over and over:
	// start (0,0) -> connector 1 (0,1) -> (1,0) -> column 1 downwards.
	void Robot(int index, string name, int leg, int body, int w1, int w2, Cmd[] opening, Cmd[] loop)
	{
		SaveManager s = Save();
		s.CreateNewRobot(index, true, name, true, leg, 0, true, body, 0, true, w1, 0, true, w2, 0, true);
		s.SetCmdInfo(index, 0, 0, (int)Type.CommandTypeConnectorOutStart, 0, 0);
		int y = 1;
		if (opening.Length > 0)
		{
			foreach (Cmd c in opening)
				s.SetCmdInfo(index, 0, y++, (int)c.type, (int)c.sub1, (int)c.sub2);
		}
		s.SetCmdInfo(index, 0, y, (int)Type.CommandTypeConnectorIn1, 0, 0);
		s.SetCmdInfo(index, 1, 0, (int)Type.CommandTypeConnectorOut1, 0, 0);
		y = 1;
		foreach (Cmd c in loop)
			s.SetCmdInfo(index, 1, y++, (int)c.type, (int)c.sub1, (int)c.sub2);
		s.SetCmdInfo(index, 1, y, (int)Type.CommandTypeConnectorIn1, 0, 0);
	}

	static VsBattleManager Manager { get { return VsBattleManager.Instance; } }

	// Values of one field of one robot, in the order the record wrote them (only changes are written).
	static System.Collections.Generic.List<float> Record(string key, int slot)
	{
		var list = new System.Collections.Generic.List<float>();
		foreach (string line in File.ReadAllLines(Path.Combine(Application.persistentDataPath, "RcrExportRecord.csv")))
		{
			string[] f = line.Split(',');
			if (f[0] == key && f[1] == slot.ToString())
				list.Add(float.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture));
		}
		return list;
	}

	static string Drops(System.Collections.Generic.List<float> v)
	{
		var sb = new System.Text.StringBuilder();
		for (int i = 1; i < v.Count; i++) sb.Append((v[i - 1] - v[i]).ToString("0.##")).Append(' ');
		return sb.ToString();
	}

	static Cmd Parse(string w)
	{
		switch (w)
		{
			case "a1": return new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2AttackUse);
			case "a2": return new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn2, Sub2.CommandSub2AttackUse);
			case "r1": return new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2AttackRmv);
			case "r2": return new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn2, Sub2.CommandSub2AttackRmv);
			case "p1": return new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn1, Sub2.CommandSub2Attack90p);
			case "p2": return new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn2, Sub2.CommandSub2Attack90p);
			case "q2": return new Cmd(Type.CommandTypeCmdAttack, Sub1.CommandSub1AttackWpn2, Sub2.CommandSub2Attack30p);
			case "m": return Step;
			case "b": return new Cmd(Type.CommandTypeCmdMove, Sub1.CommandSub1MoveBack, Sub2.CommandSub2Move1hex);
			case "t": return TurnRight;
			case "l": return new Cmd(Type.CommandTypeCmdTurn, Sub1.CommandSub1TurnLeft, Sub2.CommandSub2Turn1step);
		}
		throw new System.Exception(w);
	}
	static Cmd[] Prog(string s) { return s.Length == 0 ? new Cmd[0] : System.Array.ConvertAll(s.Split(' '), Parse); }

	[Fact]
	public void Probe()
	{
		string[] a = (System.Environment.GetEnvironmentVariable("PA") ?? "0 0 0 8|m t|a1").Split('|');
		string[] b = (System.Environment.GetEnvironmentVariable("PB") ?? "3 2 0 8||t").Split('|');
		int[] pa = System.Array.ConvertAll(a[0].Split(' '), int.Parse);
		int[] pb = System.Array.ConvertAll(b[0].Split(' '), int.Parse);
		Robot(0, "AAA", pa[0], pa[1], pa[2], pa[3], Prog(a[1]), Prog(a[2]));
		Robot(1, "BBB", pb[0], pb[1], pb[2], pb[3], Prog(b[1]), Prog(b[2]));
		Save().SetVsBattleInfo(int.Parse(System.Environment.GetEnvironmentVariable("PM") ?? "1"), 0, 1);
		Engine.LoadScene("RcVsBattleNgui");
		var names = new System.Collections.Generic.SortedDictionary<string, int>();
		int frames = int.Parse(System.Environment.GetEnvironmentVariable("PF") ?? "1500");
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
			if (i == 1)
			{
				for (int r = 0; r < 2; r++)
				{
					System.Console.WriteLine("R" + r + " hp " + Drops(Record("damage", r)));
					{ var ev = Record("energy", r); var up = new System.Collections.Generic.List<string>(); for (int k = 1; k < ev.Count; k++) if (ev[k] > ev[k-1] + 0.01f || ev[k] < ev[k-1] - 2) up.Add((ev[k]-ev[k-1]).ToString("0.##")); System.Console.WriteLine("R" + r + " en jumps " + string.Join(" ", up)); }
					System.Console.WriteLine("R" + r + " fire " + string.Join(" ", Record("firePoint", r)));
					System.Console.WriteLine("R" + r + " action " + string.Join(" ", Record("action", r)));
					System.Console.WriteLine("R" + r + " map " + string.Join(" ", Record("mappos", r)));
				}
			}
			foreach (GameObject g in Engine.Objects) if (g.transform.parent != null && g.transform.parent.name == "VsBattle" && i > 1) { names.TryGetValue(g.name, out int n); names[g.name] = n + 1; }
			if (i % 300 == 0)
			{
				var ra = Manager.robotCharacter[0].GetRobotData(); var rb = Manager.robotCharacter[1].GetRobotData();
				System.Console.WriteLine($"f{i} {Manager.GetGameSeq()} t={Manager.GetGameTime()} A ({ra.posX},{ra.posY}) d{ra.dir} hp={ra.HitPoint} e={ra.Energy:F0} w={ra.Weapon1Type}/{ra.Weapon2Type} n={ra.Weapon1Num}/{ra.Weapon2Num} {Manager.robotCharacter[0].GetAction()} | B ({rb.posX},{rb.posY}) d{rb.dir} hp={rb.HitPoint} e={rb.Energy:F0} w={rb.Weapon1Type}/{rb.Weapon2Type} n={rb.Weapon1Num}/{rb.Weapon2Num} {Manager.robotCharacter[1].GetAction()}");
			}
		}
		foreach (var kv in names) System.Console.WriteLine("obj " + kv.Key + " " + kv.Value);
		foreach (var e in Engine.Errors) System.Console.WriteLine(e);
		System.Console.WriteLine("win0=" + Save().GetBattleWinCount(0) + " lose0=" + Save().GetBattleLoseCount(0) + " draw0=" + Save().GetBattleDrawCount(0));
	}
}
