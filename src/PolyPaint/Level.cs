using System.Collections.Generic;
using UnityEngine;

namespace PolyPaint
{
    /// <summary>
    /// Root of a poly-by-numbers model: its parts in number order (parts[i] carries number i + 1)
    /// and the two materials a part switches between. It starts the save, the numbers and the part
    /// buttons once every scene object is awake.
    /// </summary>
    public class Level : MonoBehaviour
    {
        public static Level Instance;
        public List<Part> parts = new List<Part>();
        public Material activeMaterial;
        public Material inactiveMaterial;

        private void Awake()
        {
            Instance = this;
            parts.Clear();
            foreach (Transform child in transform)
            {
                parts.Add(child.GetComponent<Part>());
            }
            // Numbers are dealt at random; the save keeps them (PolyData.rndIndex), so a model
            // resumes with the numbers it was started with.
            for (int i = parts.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                Part tmp = parts[i];
                parts[i] = parts[j];
                parts[j] = tmp;
            }
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].partIndex = i;
            }
        }

        private void Start()
        {
            for (int i = 0; i < parts.Count; i++)
            {
                SetPartMaterial(i, false);
            }
            // Init lists the parts that Load then restores.
            SaveController.Instance.Init();
            SaveController.Instance.Load();
            // Labels are written after Load, which may have renumbered the parts.
            foreach (Part part in parts)
            {
                SetNumber(part);
            }
            UIButtonsGeneratorNew.Instance.GenerateUserNumbers();
        }

        /// <summary>
        /// Painted (true): active material, number hidden. Unpainted: inactive material, number shown.
        /// </summary>
        public void SetPartMaterial(int index, bool active)
        {
            Part part = parts[index];
            part.isActivate = active;
            part.mRenderer.sharedMaterial = active ? activeMaterial : inactiveMaterial;
            part.SetActive(!active);
        }

        /// <summary>
        /// Gives the part its number label (first child, placed at the incentre of its first
        /// triangle) if it has none, and writes partIndex + 1 into it.
        /// </summary>
        private void SetNumber(Part part)
        {
            PolyGameScript game = PolyGameScript.Instance;
            if (part.partNumber == null)
            {
                part.InitPart();
                part.partNumber = Instantiate(game.numberPrefab, part.transform);
                part.partNumber.transform.SetSiblingIndex(0);
                part.partNumber.transform.localPosition = part.bisectorPoint;
                TextMesh mesh = part.partNumber.GetComponent<TextMesh>();
                if (mesh)
                {
                    mesh.color = game.numbersColor;
                    mesh.characterSize = Mathf.Clamp(part.numberCharacterSize, game.numberSizeBorders.x, game.numberSizeBorders.y);
                }
                else
                {
                    part.partNumber.GetComponent<TMPro.TextMeshPro>().color = game.numbersColor;
                }
            }
            string text = (part.partIndex + 1).ToString();
            if (part.partNumber.GetComponent<TextMesh>())
            {
                part.partNumber.GetComponent<TextMesh>().text = text;
            }
            else
            {
                part.partNumber.GetComponent<TMPro.TextMeshPro>().text = text;
            }
            part.SetActive(!part.isActivate);
        }
    }
}
