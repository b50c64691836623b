/*
 * Component that only holds a shader reference set in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ShaderProperties : MonoBehaviour
{
   
    public Shader shader;

}
