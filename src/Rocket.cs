/*
 * Player rocket: a pausable rigidbody that fires its weapon on a timer, moves sideways by
 * one-finger drags, holds an energy pool that damage drains, and plays its own death and continue
 * sequences. Init gathers the weapon, the current rocket data and the body renderer; Update runs
 * only while the controller's data says Playing. Touch input stores only a sideways step in moveX,
 * and FixedUpdate applies it through MovePosition, tilts the body and keeps the rocket inside the
 * screen. Energy sets both survival and the smoke trail length. Running out starts a coroutine
 * that ends by asking GameController for the result screen.
 */
using System.Collections;
using UnityEngine;

public class Rocket : RigidBodyBehaviour 
{
	#region ### Define ###
	
	protected RocketData data;
	protected Weapon weapon;

    public bool isTap = false;
    private float tapX;

    // View Parts
    [SerializeField] private GameObject body;
	private Renderer bodyRender;
	private float bodyHalfScale;
	private Color bodyColor;
	private Color blinkColor;
	[SerializeField] private ParticleSystem smokeFx;
	private float Energy
	{
		get {return data.Energy;}
		// Every write is clamped to 0..MaxEnergy.
		set
		{
			data.Energy = value;
			if(data.Energy > data.MaxEnergy)
				data.Energy = data.MaxEnergy;
			else if(data.Energy < 0)
				data.Energy = 0;
		}
	}
	private float EnergyRatio
	{
		get {return data.Energy / data.MaxEnergy;}
	}
	
	public int AttackLv
	{
		get { return data.AttackLv; }
	}

	public bool IsTap
	{
		get { return isTap; }
		set
		{
			isTap = value;
			// While a finger is down the body is kinematic, so collisions do not push it and it
			// moves only by MovePosition.
			rb.isKinematic = isTap;
		}
	}
	const float FX_LIFE_TIME = 0.8f;

	public GameObject Body
	{
		get { return body; }
	}
	
	public Material RocketMaterial
	{
		get { return bodyRender.material; }
	}
	
	#endregion
	
    protected override void Init()
    {
	    base.Init();
	    weapon = GetComponent<Weapon>();
	    data = RocketManager.CurrentRocketData;
	    bodyRender = body.GetComponent<Renderer>();
	    if(bodyRender == null)
		    bodyRender = body.GetComponentInChildren<Renderer>();
	    
	    // The collider radius serves as half the body width when clamping to the screen edges.
	    bodyHalfScale = GetComponent<SphereCollider>().radius;
	    
	    // The base colour is saved here so the blinks can restore it.
	    bodyColor = bodyRender.material.color;
	    blinkColor = ColorPicker.GetRocketBlinkColor(data.Id);
    }
    
    #region ### Mono Behaviour ###

    // Use this for initialization
    void Start ()
    {
        IsTap = false;
        SpeedFx();
    }

    // Update is called once per frame
    void Update ()
    {
        if(!gc.Data.IsPlaying)
            return;
        
        Attack();
        ControlInput();
    }
    
    #endregion
    
    #region ### Control ###
	
	protected virtual bool Attack()
	{
		if (!data.HasWeapon)
			return false;

		// Charging time accumulates every playing frame. Once it reaches AttackIdleTime it resets
		// and a shot is fired; the method returns true even when no Weapon component exists.
		data.AttackChargingTime += Time.deltaTime;
		if (data.AttackChargingTime >= data.AttackIdleTime)
		{
			data.AttackChargingTime = 0;
			if (weapon != null)
				weapon.Shot(data.AttackLv, gc, this);

			return true;
		}
		
		return false;
	}
	
    private void ControlInput()
    {
	    // Only single-finger input is handled; zero fingers or two or more are ignored.
	    if(Input.touchCount == 0 || Input.touchCount > 1)
		    return;

	    var touch = Input.GetTouch(0);
	    if (touch.phase == TouchPhase.Began)
	    {
		    IsTap = true;
            tapX = touch.position.x;
            TouchScreen();
	    }
	    else if (touch.phase == TouchPhase.Moved)
	    {
            MoveRocket(touch.position.x);
	    }
	    else if (touch.phase == TouchPhase.Ended)
	    {
            // Releasing the finger stops any drift and clears the pending step.
            rb.velocity = Vector3.zero;
            moveX = 0;
		    IsTap = false;
	    }
    }

    private bool isFirstTouch;
    private void TouchScreen()
    {
        // The controller is told only once in this component's life, on the first touch.
        if(isFirstTouch)
            return;

        isFirstTouch = true;
        gc.TouchFirst();
    }

    private float moveX;
    private void MoveRocket(float movePositionX)
    {
        float dx = movePositionX - tapX;
        tapX = movePositionX;
        // The pixel delta since the last move event becomes a world-space step; only the latest
        // step before FixedUpdate is kept.
        moveX = dx * ScreenData.X_RatioByPx;
    }

    private float bodyR;
	private void FixedUpdate()
	{
		// The tilt target is -90 degrees per unit of step, clamped to ±60, and the body moves a
		// third of the way toward it each step; heading from 0 toward 60 gives 20, then 33.3.
		var bodyDestR = moveX * -90.0f;
		bodyDestR = Mathf.Min(60, bodyDestR);
		bodyDestR = Mathf.Max(-60, bodyDestR);
		bodyR = (bodyR * 2 + bodyDestR) / 3;
		body.transform.rotation = Quaternion.Euler(0, 0, bodyR);

        if (moveX != 0)
        { 
            rb.MovePosition(transform.position + transform.right * moveX);
            moveX = 0;
        }

        if (transform.position.x > ScreenData.Right - bodyHalfScale
            || transform.position.x < ScreenData.Left + bodyHalfScale
		)
        {
			// The rocket snaps to the crossed edge, with y and z set to 0 rather than kept.
			if(transform.position.x > 0)
				rb.MovePosition( new Vector3(ScreenData.Right - bodyHalfScale, 0, 0));
			else
				rb.MovePosition( new Vector3(ScreenData.Left + bodyHalfScale, 0, 0));
			rb.velocity = Vector3.zero;
		}
	}
	
	private void OnCollisionEnter(Collision col)
	{
		if(!gc.Data.IsPlaying)
			return;

		// The other object must carry a DebriBehaviour, whose HitRocket reports the hit; the smoke
		// trail is resized afterward.
		col.gameObject.GetComponent<DebriBehaviour>().HitRocket();
		SpeedFx();
	}
    
    #endregion
    
    #region ### Status ###
    
    public void RecoverEnergy(float ratio = 0.25f)
    {
		// The default refill is a quarter of max; the smoke trail is then resized to the new
		// energy.
		Energy += data.MaxEnergy * ratio;
        SpeedFx();
    }
    
    public void LvupAttack()
    {
        data.AttackLv++;
        data.UpdateAttack();

		// A new SpecialAttack component is added on each level-up and fires at the new level at
		// once.
		gameObject.AddComponent<SpecialAttack>().Shot(data.AttackLv, gc, this);
    }

    // return false if Dead
    public bool DamageReturnIsAlive(float damage)
    {
        Energy -= damage;
        // Energy is clamped at 0, so any hit that reaches 0 kills. A survived hit restarts the
        // blink from its beginning.
        if(EnergyRatio > 0)
        {
            StopCoroutine("Damaging");
            StartCoroutine("Damaging");
            return true;
        }
        else
        {
            DestorySelf();
            return false;
        }
    }
    
    IEnumerator Damaging()
    {
        // Five blinks of 0.1 s each, half a second in total.
        int blink = 0;
        while(blink < 5)
		{
            bodyRender.material.color = blinkColor;
            yield return new WaitForSeconds(0.05f);
            bodyRender.material.color = bodyColor;
            yield return new WaitForSeconds(0.05f);
            blink++;
		}
    }
    
    #endregion
    
    #region ### Rocket Fx ###
    
    public void SpeedFx()
	{
        // Smoke lifetime scales with energy: half energy gives 0.4 s, and empty gives none.
        float lifetime = FX_LIFE_TIME * EnergyRatio;
        var main = smokeFx.main;
        main.startLifetime = lifetime;
	}

    #region ### Game Behaviour ###
    
    public void DestorySelf()
	{
        StopCoroutine("Damaging");
		StartCoroutine("Destroying");
	}

	IEnumerator Destroying()
	{
		// Physics and pending input stop first and the body turns red. It then grows by 0.2 per
		// blink, ten times, to scale 3 before hiding.
		rb.isKinematic = true;
        rb.velocity = Vector3.zero;
        moveX = 0;
        body.SetActive(true);
        smokeFx.gameObject.SetActive(false);
        bodyRender.material.color = Color.red;
		yield return null;

        var scale = 1.0f;
        for(int i = 10; i > 0; i--)
        {
            scale += 0.2f;
            bodyRender.material.color = blinkColor;
            body.transform.localScale = new Vector3(scale, scale, scale);
            yield return new WaitForSeconds(0.01f);
            bodyRender.material.color = bodyColor;
            yield return new WaitForSeconds(0.01f);
        }
        
        body.SetActive(false);
        
        // The explosion plays for FX_LIFE_TIME before the screen capture, and the result flow
        // starts a second after that.
        gc.FxDestroyRocket();
        yield return new WaitForSeconds(FX_LIFE_TIME);
        
        ScreenCaptureManager.Capture();
        
        yield return new WaitForSeconds(1.0f);        
        gc.ShowResult();
        
        gameObject.SetActive(false);
	}
	
	#endregion

	/// <summary>
	/// Smoke pauses along with the base class's velocity freeze.
	/// </summary>
	public override void OnPauseGame()
	{
		base.OnPauseGame();
		smokeFx.Pause();
	}
    
	public override void OnResumeGame()
	{
		base.OnResumeGame();
		smokeFx.Play();
	}
    #endregion
    public void Continue()
    {
        // Reactivation comes first because a coroutine cannot be started on an inactive object,
        // and ContinueBlink is started at the end.
        gameObject.SetActive(true);
        body.SetActive(true);
        smokeFx.gameObject.SetActive(true);
        body.transform.localScale = new Vector3(1, 1, 1);

        RecoverEnergy(1.0f);

        // Only x is reset to the centre; y and z are kept.
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        transform.rotation = Quaternion.Euler(0, 0, 0);

        rb.velocity = Vector3.zero;
        moveX = 0; 
        StartCoroutine("ContinueBlink");
    }

    IEnumerator ContinueBlink()
    {
        int count = 0;
        // Ten toggles of 0.1 s each give a second of flicker after a continue.
        while(count < 10)
        {
            body.SetActive(!body.activeSelf);
            yield return new WaitForSeconds(0.1f);
            count++;
        }

        body.SetActive(true);
    }
}
