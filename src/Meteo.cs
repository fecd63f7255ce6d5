/*
 * Meteor that rb gives a downward impulse of 250 on Start. It smashes through other falling
 * objects it meets, and bullets only push it down instead of destroying it. Pause and resume also
 * stop and restart its smoke particles.
 */
using UnityEngine;

public class Meteo : DebriBehaviour {
	[SerializeField]
	ParticleSystem smokeFx;

    // Use this for initialization
    void Start()
    {
		rb.AddForce (new Vector3 (0, -250, 0), ForceMode.Impulse);
    }

    protected override void UnderBottom()
    {
        gc.PassDebri(gameObject);
        base.UnderBottom();
    }

   

	void OnCollisionEnter(Collision col){
		Debri debri = col.gameObject.GetComponent<Debri> ();

		// Debri hits are reported to gc before the piece is destroyed. Coins, items and other
		// meteors are destroyed without a report. Each hit adds a further downward impulse of 50.
		if (debri != null) {
			gc.HitMeteoToDebri (debri.gameObject);
			Destroy (debri.gameObject);

			rb.AddForce (new Vector3 (0, -50, 0), ForceMode.Impulse);
		} else if (col.gameObject.GetComponent<DebriBehaviour> () != null) {
			Destroy (col.gameObject);
			rb.AddForce (new Vector3 (0, -50, 0), ForceMode.Impulse);
		}
	}

	public override void HitRocket()
    {
        gc.HitMeteoToRocket(gameObject);
        base.HitRocket();
    }

	/// <summary>
	/// Does not call base, so a bullet never destroys the meteor.
	/// </summary>
	public override void HitBullet(GameObject bullet)
	{
		rb.AddForce (new Vector3 (0, -50, 0), ForceMode.Impulse);
	}

	public override void OnPauseGame(){
		base.OnPauseGame ();
		smokeFx.Pause ();
	}

	public override void OnResumeGame(){
		base.OnResumeGame ();
		smokeFx.Play ();
	}
}
