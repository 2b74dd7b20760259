/*
 * Holds inspector settings for a glow effect (render-texture size, iteration count and step,
 * colour, camera, two shaders, pulse bounds and speed); its Awake, OnDestroy, Update and
 * FourTapCone bodies are empty, so it does nothing at run time.
 */
using UnityEngine;

public class GlowManager : MonoBehaviour
{
	public int rtSize = 256;
	
	public int iterateCount = 10;
	public float iterateStep = 0.75f;
	
	public Color glowColor = Color.magenta;
	public Camera camera;
	
	public Shader grayscale;
	public Shader blur;
	
	private RenderTexture rt;
	private RenderTexture rt1;
	
	private bool allowGlowEffect = true;
	
	private float baseIterate = 0.0f;
	
	public float minGlowPulseVal = 1.5f;
	public float maxGlowPulseVal = 2.5f;
	
	public float pulseSpeed = 0.001f;
	
	private bool animatePulseUp = false;
	
	private Material mat;
	
	public GameObject targetPlane;
	
	void Awake ()
	{
	}
	
	void OnDestroy ()
	{
	}
	
	void Update ()
	{
	    
	}
	
	
	public void FourTapCone (RenderTexture source, RenderTexture dest, int iteration)
	{
		
	}
}
