// Stands in for Unity's LightmapSettings and LightmapData.
namespace UnityEngine
{
	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		internal static LightmapData[] s_lightmaps = new LightmapData[0];
		public static LightmapData[] lightmaps { get { return (LightmapData[])s_lightmaps.Clone(); } set { s_lightmaps = value == null ? new LightmapData[0] : (LightmapData[])value.Clone(); } }
	}
}
