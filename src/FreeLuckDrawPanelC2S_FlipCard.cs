/// <summary>
/// Face a free-draw card turns to (FreeLuckDrawPanelSubBeginDrawItem.FlipCard page): 1 front,
/// 2 back.
/// </summary>
public enum FreeLuckDrawPanelC2S_FlipCard
{
    Card_1 = 1,
    Card_2 = 2,
}
