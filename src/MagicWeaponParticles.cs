/*
 * Moves one scene-wide particle effect onto the current weapon, found lazily by scene search.
 * Emission follows the weapon's enchanted flag. For enchanted weapons, the emitter shape takes the
 * weapon's mesh and the effect is parented to the weapon model.
 */
using UnityEngine;

public class MagicWeaponParticles : MonoBehaviour
{

    private static MagicWeaponParticles _instance;
    public static MagicWeaponParticles Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MagicWeaponParticles>();
            }

            return _instance;
        }
    }

    private ParticleSystem ps;

    public void ChangeWeaponTo(Weapon w)
    {
        // The particle system is fetched on first use, so this works even if the component was
        // never started.
        if (!ps) ps = GetComponent<ParticleSystem>();
        var em = ps.emission;
        em.enabled = w.isEnchanted;

        if (w.isEnchanted == true)
        {
            var mf = w.weaponModelObject.GetComponentInChildren<MeshFilter>();

            Mesh weaponMesh;

            // A model without a MeshFilter is assumed to use a skinned renderer, whose shared mesh
            // becomes the emitter shape.
            if(!mf)
            {
                weaponMesh = w.weaponModelObject.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
            }
            else
            {
                weaponMesh = mf.mesh;
            }

            var shape = ps.shape;
            shape.mesh = weaponMesh;

            // ACCELERATING TIME
            ps.Simulate(100);

            transform.SetParent(w.weaponModelObject.transform);
            // Resetting the local transform lines the emitter mesh up exactly with the weapon
            // model.
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;

        }
        // Deactivating and reactivating happens for every weapon, enchanted or not.
        gameObject.SetActive(false);
        gameObject.SetActive(true);


    }

}
