/*
 * Each frame, turns the device gyroscope attitude into a rotation matrix and writes it to the
 * "_Rotation" property of four materials held by Segmenting.I. The gyroscope is enabled once in
 * Start before Update starts reading it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetRotation : MonoBehaviour {


    public static SetRotation I;

    public float X;
    public float Y;
    public float Z;

    public List<Material> SequinsSides;
    public List<Material> SequinsSides1;
    public List<Material> SequinsSides2;
    public List<Material> SequinsSides3;
    public Material[] materials;

    public ReflectionProbe probe;
	void Awake()
	{
		// Exposes the most recently woken instance through the static I.
		I = this;
	}
    public int angle = 30;

    public int speed = 2;
    private Vector3 gyroEuler = new Vector3();
    private Quaternion rot = new Quaternion();
    private Matrix4x4 m = new Matrix4x4();
    void Start () {
        // Update reads Input.gyro.attitude on every frame, so the gyroscope is switched on once
        // here.
        Input.gyro.enabled = true;
    }
	
	// Update is called once per frame
	void Update () {
        gyroEuler = Input.gyro.attitude.eulerAngles;
        // Each Euler angle is scaled by speed; for example, a gyro x of 10 degrees with speed 2
        // becomes a 20 degree rotation about x.
        rot = Quaternion.Euler(gyroEuler.x * speed, gyroEuler.y * speed, gyroEuler.z * speed);
        //actual code is to SET rotation NOT to multiple
        m.SetTRS(Vector3.zero, rot, new Vector3(1, 1, 1));
        // All four materials get the same matrix, so their shaders rotate in step.
        Segmenting.I.mat1.SetMatrix("_Rotation", m); 

        Segmenting.I.mat3.SetMatrix("_Rotation", m);

        Segmenting.I.mat2.SetMatrix("_Rotation", m); 
        Segmenting.I.mat4.SetMatrix("_Rotation", m);
    }

}
