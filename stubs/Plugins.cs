// Stand-ins for plug-ins the scripts use: the Giftiz rewards binding, and the engine's sample skid-mark renderer and water.
using System.Collections.Generic;
using UnityEngine;

public static class GiftizBinding
{
	public static void missionComplete() { Debug.Log("Giftiz: mission reported complete"); }
}

public class Skidmarks : MonoBehaviour
{
	public struct Mark
	{
		public Vector3 pos;
		public Vector3 normal;
		public float intensity;
		public float width;
		public int lastIndex;
	}

	List<Mark> marks = new List<Mark>();

	public int Count { get { return marks.Count; } }

	public Mark this[int index] { get { return marks[index]; } }

	/// <summary>
	/// Marks accumulate without limit and are never drawn, unlike the sample's fixed ring of meshed
	/// marks.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, float width, int lastIndex)
	{
		marks.Add(new Mark { pos = pos, normal = normal, intensity = intensity, width = width, lastIndex = lastIndex });
		return marks.Count - 1;
	}
}

public class Water : MonoBehaviour
{
	public enum WaterMode
	{
		Simple,
		Reflective,
		Refractive
	}

	public WaterMode m_WaterMode = WaterMode.Refractive;
}
