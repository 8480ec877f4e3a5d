using UnityEngine;

/// <summary>
/// The environment a pooled piece was preloaded for, so it goes back to that pool.
/// </summary>
public class EnvironmentType : MonoBehaviour
{
	public EChunkType envType;
}
