/*
 * An explosion effect that returns itself to the EXPLOSION pool 1.2 seconds after it is enabled or
 * reset; pooling disables it, which stops Update.
 */
using UnityEngine;

public class explode : Projectile {

	private float currentTime = 0;
	private Animator thisAnimation ;

	void Start ()
	{
		currentTime = Time.time + 1.2f;
		thisAnimation = transform.FindChild("shock_wave_anim").GetComponent<Animator>();

	}
	void OnEnable ()
	{
		currentTime = Time.time + 1.2f;
	}
	public void reset()
	{
		thisAnimation.SetTrigger ("Reset");
		currentTime = Time.time + 1.2f;
	}
	void Update () {
		if (Time.time > currentTime)
		{
			projectileManager.addToPool(gameObject,Enumerators.ProjectileTypes.EXPLOSION);
		}
	}
}
