/*
 * Holds a static Instance property with a private setter, a canvas, a particle prefab and a
 * particle field. Nothing in the class as shown assigns or reads them.
 */
using UnityEngine;

public class CanvasDoorsToGame : MonoBehaviour
{
	public static CanvasDoorsToGame Instance { get; private set; }

	[SerializeField]
	private Canvas canvas;

	[SerializeField]
	private GameObject prefabDoorsToGameParticles;

	private ParticleSystem _particles;
}
