/*
 * Spawns a particle effect at every tap or left click on the portal screen, and logs the screen
 * view to analytics when it starts.
 */
using Firebase.Analytics;
using UnityEngine;

public class PortalController : MonoBehaviour {
    [SerializeField] private GameObject tapFxOrigin;

	private void Start() => AnalyticsManager.LogScreen("Portal", "PortalController");

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			GameObject fx = Instantiate(tapFxOrigin);
			// The depth passed is the camera's distance to z = 0 plus 2, so the effect sits 2
			// units beyond that plane along the camera's view.
			fx.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z + 2));

			ParticleSystem system = fx.GetComponent<ParticleSystem>();
			// MainModule is a handle onto the particle system, so setting size and speed on this
			// copy changes the spawned effect.
			ParticleSystem.MainModule main = system.main;
			main.startSize = 0.6f;
			main.startSpeed = 14;
		}
	}
}
