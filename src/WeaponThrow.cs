using UnityEngine;

/// <summary>
/// 投げた武器（シールド、ライフル）
/// A thrown shield or rifle: it flies and hits like a normal shot.
/// </summary>
public class WeaponThrow : ShotBase {
}
