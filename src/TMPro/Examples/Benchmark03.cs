/*
 * Spawns NumberOfNPC objects at the origin once at Start, each showing a yellow "@" at size 96. A
 * SpawnType of 0 uses TextMeshPro components; any other value uses legacy TextMesh with TheFont,
 * so both renderers can be compared under the same load.
 */
using UnityEngine;

namespace TMPro.Examples
{
	public class Benchmark03 : MonoBehaviour
	{
		public int SpawnType;

		public int NumberOfNPC = 12;

		public Font TheFont;

		private void Awake()
		{
		}

		private void Start()
		{
			for (int i = 0; i < NumberOfNPC; i++)
			{
				if (SpawnType == 0)
				{
					GameObject go = new GameObject();
					go.transform.position = new Vector3(0f, 0f, 0f);
					TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
					textMeshPro.alignment = TextAlignmentOptions.Center;
					textMeshPro.fontSize = 96f;
					textMeshPro.text = "@";
					textMeshPro.color = new Color32(byte.MaxValue, byte.MaxValue, 0, byte.MaxValue);
				}
				else
				{
					GameObject go = new GameObject();
					go.transform.position = new Vector3(0f, 0f, 0f);
					TextMesh textMesh = go.AddComponent<TextMesh>();
					// The renderer's material is taken from TheFont, so TheFont must be assigned
					// whenever SpawnType is non-zero.
					textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
					textMesh.font = TheFont;
					textMesh.anchor = TextAnchor.MiddleCenter;
					textMesh.fontSize = 96;
					textMesh.color = new Color32(byte.MaxValue, byte.MaxValue, 0, byte.MaxValue);
					textMesh.text = "@";
				}
			}
		}
	}
}
