/// <summary>
/// Index into PurchaseEventListener.ProductId; the order must match that array.
/// </summary>
public enum ProductIDList
{
	NoconAdNondisplay = 0,	// 広告除去
	NoconVpChecker,			// フローチェッカー
	NoconBattlespeedx2,		// 戦闘倍速
	NoconBattlespeedx4,
	NoconBattlespeedx8,
	NoconAddHanger1,		// 機体保存拡張
	NoconAddHanger2,
	NoconAddHanger3,
	NoconAddHanger4,
	NoconAddHanger5,
	NoconAddHanger6,
	NoconAddHanger7,
	NoconAddHanger8,
}
