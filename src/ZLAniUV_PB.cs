/*
 * Plays a sprite-sheet animation by shifting the renderer's texture offset through a
 * MaterialPropertyBlock. The frame list is picked at random from packs when the object wakes.
 */
using UnityEngine;

public class ZLAniUV_PB : ZLAni
{
	private Renderer _renderer;

	private MaterialPropertyBlock _propBlock;

	public int tilesX;

	public int tilesY;

	public AniUvPack[] packs;

	private Vector4 coffset = new Vector4(1f, 1f, 0f, 0f);

	private void Awake()
	{
		_propBlock = new MaterialPropertyBlock();
		_renderer = GetComponent<Renderer>();
		framesList = packs[zl.Utils.Random(0, packs.Length)].frames;
		if (!onPlay)
		{
			NextFrame();
		}
	}

	public override void NextFrame()
	{
		base.NextFrame();
		// Tile index to grid cell: with tilesX and tilesY both 4, tile 6 is column 2, row 1, which
		// gives offset (0.5, 0.25).
		int column = framesList[currentFrame] % tilesX;
		int row = framesList[currentFrame] / tilesX;
		_propBlock.SetVector("_MainTex_ST", new Vector4(1f, 1f, column * (1f / tilesX), row * (1f / tilesY)));
		_renderer.SetPropertyBlock(_propBlock);
	}
}
