/*
 * Shows the cloud when the intro starts, moves it along z for five real-time seconds while it
 * accelerates to a random top speed, then hides it.
 */
#region

using System.Collections;
using UnityEngine;

#endregion

public class CloudBehaviour : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private Orientation orientation;

    private float acceleration;
    private float maxSpeed;
    private float speed;

    #endregion

    #region Methods

    private void Start()
    {
        // Rolled once per cloud. Speed starts at zero, so at 20 units/s² a cloud reaches a top
        // speed of 50 after 2.5 seconds.
        this.acceleration = Random.Range(20.0f, 32.0f);
        this.maxSpeed = Random.Range(50.0f, 80.0f);

        GameSunIntro.OnIntroStarted += this.IntroStarted;
    }

    private void IntroStarted()
    {
        this.renderer.enabled = true;
        this.StartCoroutine("MoveCloud");
    }

    private IEnumerator MoveCloud()
    {
        var duration = 0.0f;
        var lastTime = Time.realtimeSinceStartup;

        while (duration < 5.0f)
        {
            // Uses the real-time clock, so Time.timeScale does not slow or stop the drift.
            var deltaTime = Time.realtimeSinceStartup - lastTime;
            duration += deltaTime;
            this.speed = Mathf.Min(this.maxSpeed, this.speed + this.acceleration * deltaTime);

            // RIGHT moves the cloud toward negative z; any other orientation moves it toward
            // positive z.
            var moveToPosition = this.gameObject.transform.position + new Vector3(0, 0, this.orientation == Orientation.RIGHT ? -1 : +1) * this.speed * deltaTime;
            this.gameObject.transform.position = moveToPosition;

            lastTime = Time.realtimeSinceStartup;
            yield return null;
        }

        this.renderer.enabled = false;
    }

    private void OnDestroy()
    {
        GameSunIntro.OnIntroStarted -= this.IntroStarted;
    }

    #endregion
}
