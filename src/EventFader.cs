/// <summary>
/// イベントで消えるオブジェクトのフェード。ObjectFader と同じフェードで、拡大・回転・移動なしの FadeOut() を持つ.
/// </summary>
public class EventFader : ObjectFader
{
	public void FadeOut()
	{
		FadeOut(false, 1.0f, false, "z", 0.0f, false, "x", 0.0f);
	}
}
