/*
 * Spawns one effect on Start, rotating through _particleSystems with an index saved in
 * PlayerPrefs.
 */
using UnityEngine;

public class ParticleSpawner : MonoBehaviour {
    public GameObject[] _particleSystems;
    public GameObject spawnedParticle;

    static int _pindex { 
        get {
            return PlayerPrefs.GetInt("pindex", 0);
        }
        
        set {
            PlayerPrefs.SetInt("pindex", value);
            PlayerPrefs.Save();
        }
    }

    void Start() {
        SpawnEffect();
    }

    void SpawnEffect() {
        spawnedParticle = Instantiate(_particleSystems[_pindex]);
        // Repeat wraps the index: with three effects, 2 becomes 0. The saved index must stay below
        // the array length.
        _pindex = (int)Mathf.Repeat((_pindex + 1), _particleSystems.Length);
    }
}
