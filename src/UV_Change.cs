/*
 * Gives the MeshRenderer a random horizontal texture offset from 0 to 0.047 at start. It does this
 * through a MaterialPropertyBlock, so the shared material's own values stay as they are.
 */
using UnityEngine;

public class UV_Change : MonoBehaviour
{
	private Renderer _renderer;

	private MaterialPropertyBlock _propBlock;

	private void Awake()
	{
		_propBlock = new MaterialPropertyBlock();
		_renderer = GetComponent<Renderer>();
	}

	private void Start()
	{
		MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
		materialPropertyBlock.SetVector("_MainTex_ST", new Vector4(1f, 1f, zl.Utils.Random(0f, 0.047f), 0f));
		base.gameObject.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
	}
}
