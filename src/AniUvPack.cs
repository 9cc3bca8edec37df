/// <summary>
/// Serializable set of sprite-sheet tile indices that ZLAniUV_PB plays as one animation.
/// </summary>
[System.Serializable]
public class AniUvPack
{
	public int[] frames;
}
