/*
 * One piece of a helix block. It collects blot objects attached to it and can be tinted. When
 * thrown, it hands itself to physics with a random push and spin, optionally fading through a
 * transparent material. SecondChanceWasActivated turns it back into a piece that is not deadly.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelixPart : MonoBehaviour
{
    public Rigidbody rb;
    public Vector3 vecForceMin, vecForceMax;
    public HelixBlock parentBlock;
    public bool isDeath;

    public MeshRenderer mr;
    public MeshCollider mc;

    public List<GameObject> blots = new List<GameObject>();

    [Header("Effect")]
    public float destroyAlpha;


    public void AddBlot(GameObject newBlot)
    {
        blots.Add(newBlot);
    }
    public void DestroyAllBlots()
    {
        foreach (var item in blots)
        {
            Destroy(item);
        }
        blots.Clear();
    }




    public void ChangeColor(Color _clr)
    {
        mr.material.color = _clr;
    }

    public void ThrowPart(bool _isImmortalDestroy)
    {
        // Physics now moves the piece, and its mesh collider is disabled while it flies off.
        rb.isKinematic = false;
        mc.enabled = false;
        rb.AddRelativeForce(new Vector3(Random.Range(vecForceMin.x, vecForceMax.x), Random.Range(vecForceMin.y, vecForceMax.y), Random.Range(vecForceMin.z, vecForceMax.z)));
        rb.AddRelativeTorque(Random.onUnitSphere * 10);

        if (_isImmortalDestroy)
        {
            // The colour is kept with alpha set to destroyAlpha and reapplied, because assigning
            // the transparent material replaces it.
            Color _basicColor = mr.material.color;
            _basicColor.a = destroyAlpha;

            mr.material = ColorsSettings.Instance.basicTransparentMaterial;
            mr.material.color = _basicColor;
        }

        DestroyAllBlots();
    }

    public void SecondChanceWasActivated()
    {
        // Swaps in the material of part type 1 and clears isDeath.
        mr.material = BlockGenerator.Instance.typePart_Properties[1].material;
        GetComponent<HelixPart>().isDeath = false;
    }
}
