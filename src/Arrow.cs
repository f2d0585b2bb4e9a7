/*
 * Drives an arrow held under a holder object: Shoot aims the holder at whatever the main camera
 * looks at, detaches the arrow, destroys the holder and hands the arrow to physics. On its first
 * counted collision the arrow sticks to what it hit by reparenting and freezing its rigidbody. If
 * the object is tagged Animal, it also damages that object's BotController. Update then counts
 * destroyTimer down and destroys the arrow when it runs out.
 */
using UnityEngine;
using System.Linq;

public class Arrow : MonoBehaviour
{
    public int damage = 20;
    public float destroyTimer = 10;

    public Collider coll;
    public Rigidbody rbody;
    public ConstantForce force;

    public GameObject parentObject;

    public bool hasHit = false;

    public Vector3 targetPosition;


    /// <summary>
    /// Arming timer that starts at Awake and keeps falling below zero; collisions are ignored while
    /// it is still zero or above.
    /// </summary>
    float tdestr;
    // Use this for initialization
    void Awake()
    {
        tdestr = 0.3f;
        coll = GetComponent<Collider>();
        rbody = GetComponent<Rigidbody>();
        force = GetComponent<ConstantForce>();
        // Awake needs a parent; it is cached so Shoot can destroy the holder after the arrow has
        // left it.
        parentObject = transform.parent.gameObject;
    }

    void Update()
    {
        tdestr -= Time.deltaTime;
        if (hasHit)
        {
            destroyTimer -= Time.deltaTime;
            if (destroyTimer <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    public void Shoot()
    {
        var trCamMain = Camera.main.transform;
        var hits = Physics.RaycastAll(trCamMain.position, trCamMain.forward, 500.0F);
        // Takes the nearest hit not on the FirstPersonController, so the player's own collider
        // never becomes the aim point; with no such hit within 500 units, the default RaycastHit
        // has a null collider and aiming is skipped.
        var hit = hits
            .Where(h => h.collider.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>() == false)
            .OrderBy(h => h.distance)
            .FirstOrDefault();
        if (hit.collider != null)
        {
            transform.parent.LookAt(hit.point); // стреляю по той точке куда смотрит камера
            Debug.DrawLine(trCamMain.position, hit.point, Color.red, 2); // говорю всем, что стреляю туда
        }
        // Detaching must come before destroying the holder, or the arrow would be destroyed with
        // it.
        transform.parent = null;
        transform.position += Vector3.forward * 0.1f; // переношу стрелу туда куда она должна полететь

        Destroy(parentObject);
        coll.enabled = true;
        force.enabled = true;
        rbody.isKinematic = false;
        rbody.interpolation = RigidbodyInterpolation.Interpolate;
    }

    public void OnCollisionEnter(Collision other)
    {
        print(other.gameObject.name);
        if (tdestr < 0 && other.collider.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>() == false)
        {
            if (other.gameObject.tag == "Animal")
            {
                BotController targetBot
                    = other.gameObject.GetComponent<BotController>();
                if(targetBot != null)
                {
                    // The float Range spans 80 to 100 percent of damage, e.g. 16 to 20 for the
                    // default 20.
                    targetBot.GetHit(UnityEngine.Random.Range(damage * 0.8f,damage));

					if (targetBot.gameObject != null) {
						transform.parent = targetBot.transform;
					} else {
						transform.parent = other.transform;
					}
                }
            }
            else
            {
                transform.parent = other.transform;

            }

            hasHit = true;
            // Disabling the collider stops further hits, and making the body kinematic lets it
            // follow its new parent.
            coll.enabled = false;
            force.enabled = false;
            rbody.velocity = Vector3.zero;
            rbody.isKinematic = true;
        }
	}
}
