using UnityEngine;

/// <summary>
/// 画面全体のフェードの画像（FadeProcess.fade に付ける）.
/// Range is how much of the screen is covered: 0 shows everything, 1 covers it all. The mask
/// chosen by SetTexture1/2/3 decides the shape of the cover (1 curtain, 2 warp, 3 drop); there
/// is no art here, so only the choice is kept.
/// </summary>
public class FadeImage : MonoBehaviour, IFade
{
    private float cutoutRange;

    //使用中のマスク（1, 2, 3）
    public int MaskTexture { get; private set; } = 1;

    public float Range
    {
        get { return cutoutRange; }
        set { cutoutRange = value; }
    }

    public void SetTexture1()
    {
        MaskTexture = 1;
    }

    public void SetTexture2()
    {
        MaskTexture = 2;
    }

    public void SetTexture3()
    {
        MaskTexture = 3;
    }
}
