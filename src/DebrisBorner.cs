/*
 * Spawns falling objects on four separate timers whose intervals come from gc.Data: debris,
 * meteors, coins, and items that are either attack or energy. UpdateFrame adds the given time to
 * each timer and spawns when the interval is reached. StopBornItem shuts off only the item timer.
 * Every spawn goes through BornDebriBehaviour, which gives the new object's DebriBehaviour this
 * same gc. Pause and Resume pass on to each object tagged Debri, and SetCoin lays out still coin
 * copies in rows of five.
 */
using UnityEngine;

public class DebrisBorner : GameBehaviour {

    Color debriColor;

    float debriElapsed;
    [SerializeField]
    GameObject debriOrigin;

    float meteoElapsed;
    [SerializeField]
    GameObject meteoOrigin;

    float coinElapsed;
    [SerializeField]
    GameObject coinOrigin;

    float itemElapsed;
    [SerializeField]
    GameObject eneryOrigin;
    [SerializeField]
    GameObject attackOrigin;
    bool isItemBorn = true;

    void Awake()
    {
        // gc is taken from the GameController on this GameObject in Awake, so it is set before
        // UpdateFrame can spawn anything.
        gc = GetComponent<GameController>();
    }


    void Start()
    {

    }

    public void UpdateFrame(float time)
    {
        debriElapsed += time;
        if (debriElapsed >= gc.Data.DebriTime)
        {
            // Subtracting keeps the overshoot, so 0.3 s past the interval carries into the next
            // one. Still, at most one piece spawns per call.
            debriElapsed -= gc.Data.DebriTime;
            BornDebri();
        }

        meteoElapsed += time;
        if (meteoElapsed >= gc.Data.MeteoTime)
        {
            // The meteor timer is reduced inside BornMeteo, not here.
            BornMeteo();
        }

        coinElapsed += time;
        if (coinElapsed >= gc.Data.CoinTime)
        {
            coinElapsed -= gc.Data.CoinTime;
            BornCoin();
        }

        if( ! isItemBorn) return;

        itemElapsed += time;
        // Uses a strict comparison, unlike the other timers.
        if (itemElapsed > gc.Data.EnergyTime)
        {
            itemElapsed -= gc.Data.EnergyTime;
            BornItem();
        }
    }

    public void UpdateDebriColor(Color color)
    {
        this.debriColor = color;
    }

    public void Pause(){
        // Every object tagged Debri must carry a RigidBodyBehaviour, or GetComponent returns null
        // and the call fails.
        var debries = GameObject.FindGameObjectsWithTag("Debri");

        foreach (var debri in debries)
        {
            debri.GetComponent<RigidBodyBehaviour>().OnPauseGame();
        }
    }

    public void Resume()
    {
        var debries = GameObject.FindGameObjectsWithTag("Debri");

        foreach (var debri in debries)
        {
            debri.GetComponent<RigidBodyBehaviour>().OnResumeGame();
        }
    }

    void BornDebri()
    {
        float scale = 1f;
        // About one piece in five is large, with a scale from 2 to 5 and a mass equal to that
        // scale.
        if (Random.value > 0.8f)
        {
            scale = Random.Range(2f, 5f);
        }

        // Spawning at Top plus the scale starts bigger pieces further up.
        float y = ScreenData.Top + scale;
        var debri = BornDebriBehaviour(debriOrigin, GetScreenRandX(), y);
        if (scale != 1f) {
            debri.transform.localScale = new Vector3(scale, scale, scale);
            debri.GetComponent<Rigidbody>().mass = scale;
        }
        debri.GetComponent<Debri>().color = debriColor;
    }

    void BornMeteo()
    {
        var x = 0f;
        // Above level 8, about one meteor in five aims at the rocket's current x.
        if (Random.value > 0.8f &&  gc.Data.LV > 8)
        {
            x = gc.RocketPos.x;
        }
        else
        {
            x = GetScreenRandX();
        }

        var meteoInstance = BornDebriBehaviour(meteoOrigin, x, ScreenData.OverTop + 10);
        // The alert gets the spawn point, which is 10 units above OverTop.
        gc.AlertMeteo(meteoInstance.transform.position);

		// Above level 14, about 35% of meteors cut only 0 to 2 seconds from the timer. The timer
		// can then stay past MeteoTime, so another meteor follows on the next call.
		if (Random.value > 0.65f &&  gc.Data.LV > 14) {
			meteoElapsed -= Random.value * 2;
		} else {
			meteoElapsed -= gc.Data.MeteoTime;	
		}
    }

    public void StopBornItem(){
        isItemBorn = false;
    }
    public void BornCoin()
    {

        BornDebriBehaviour(coinOrigin, GetScreenRandX(), ScreenData.OverTop);

    }

    public GameObject SetCoin(int count, int total)
    {

        // count arrives 1-based and becomes a 0-based index here.
        count--;

        var coin = Instantiate(coinOrigin);
        // The Rigidbody is removed so the copy stays where it is placed.
        Destroy( coin.GetComponent<Rigidbody>());
        float posx;

        // Integer division already floors, so CeilToInt does nothing here. Full rows put coins at
        // x -10, -5, 0, 5 and 10.
        if (Mathf.CeilToInt(count / 5) < Mathf.CeilToInt(total / 5))
        {
            posx = -10 + (count % 5) * 5;
        }else{
            // Centers the last, partial row. With total 7, indexes 5 and 6 sit at -2.5 and 2.5.
            posx = -((total - 1 - Mathf.FloorToInt(count / 5) * 5) / 2.0f * 5) + (count % 5) * 5;
        }

        var step = Mathf.CeilToInt(count / 5);
        // Rows step down 5 units from y 18.
        var posy = 18 - step * 5;
        
        coin.transform.position = new Vector3(posx, posy, 0);


        return coin;
    }

    void BornItem()
    {

        GameObject origin;
        // Below attack level 2 an item is always an attack item. After that, about 65% are attack
        // items and 35% are energy.
        if(gc.RocketAttackLv < 2){
            origin = attackOrigin;
        }else{
            origin = Random.value > 0.35f ? attackOrigin : eneryOrigin;
        }
        BornDebriBehaviour(origin, GetScreenRandX(), ScreenData.OverTop);
        
    }

    GameObject BornDebriBehaviour(GameObject origin, float x, float y)
    {
        GameObject instance = Instantiate(origin);
        instance.transform.position = new Vector3(x, y);

        var debriB = instance.GetComponent<DebriBehaviour>();
        debriB.GameController = gc;

        return instance;
    }

    float GetScreenRandX()
    {
        // x is drawn uniformly from SafeLeft across a width of twice SafeRight.
        return ScreenData.SafeLeft + Random.value * (ScreenData.SafeRight * 2f);
    }
}
