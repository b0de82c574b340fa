/*
 * When the object stops touching a collider, it spawns a copy of particleProto at its position
 * under the "logic" object. Each frame it then waits for that particle system to finish and
 * destroys both the copy and itself.
 */
using UnityEngine;

public class ExploParticleFactor : MonoBehaviour
{
    public GameObject particleProto;
    public GameObject logicRoot;
    GameObject exploParticles;

    void Start()
    {
        exploParticles = null;
        logicRoot = GameObject.Find("logic");
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        exploParticles = Instantiate(particleProto);
        exploParticles.transform.position = gameObject.transform.position;
        exploParticles.transform.parent = logicRoot.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (exploParticles != null && !exploParticles.GetComponent<ParticleSystem>().IsAlive())
        {
            Destroy(exploParticles);
            Destroy(gameObject);

        }
    }
}
