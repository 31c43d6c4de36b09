/*
 * Keeps its game object alive across scene loads.
 */
using UnityEngine;

public class Preserver : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
